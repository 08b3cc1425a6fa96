using System.Collections.Generic;
using Jalvifen.Model;
using Jalvifen.Model.Sync;
using Xunit;

namespace Jalvifen.Tests
{
    public class ModelTests
    {
        [Fact]
        public void SettingAPropertyNotifiesOnlyWhenTheValueChanges()
        {
            var month = new Month("March", false);
            var changed = new List<string>();
            month.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            month.IsSelected = true;
            month.IsSelected = true;
            month.Description = "March";

            Assert.Equal(new[] { nameof(Month.IsSelected) }, changed);
            Assert.True(month.IsSelected);
        }

        [Fact]
        public void ArrivingImageBytesAlsoNotifyTheImageSource()
        {
            var item = new CompanyCollectionItemModel { Name = "'Avalanche'" };
            var changed = new List<string>();
            item.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            Assert.Null(item.ImageSource);
            item.ImageBytes = new byte[] { 1 };

            Assert.Contains(nameof(CompanyCollectionItemModel.ImageSource), changed);
            Assert.NotNull(item.ImageSource);
            Assert.Equal("Avalanche", item.NameWithoutQuotes);
        }
    }
}
