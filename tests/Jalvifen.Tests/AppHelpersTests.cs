using System.Linq;
using Jalvifen.Database.DerivedModels;
using Jalvifen.Model.Constants;
using Jalvifen.Model.Sync;
using Jalvifen.Utils;
using Jalvifen.Utils.Behaviors;
using Jalvifen.Utils.Converters;
using Jalvifen.Utils.Push;
using Xamarin.Forms;
using Xunit;

namespace Jalvifen.Tests
{
    public class AppHelpersTests
    {
        [Theory]
        [InlineData("jan@grower.nl", true)]
        [InlineData("jan@grower", false)]
        [InlineData("jan grower@x.nl", false)]
        [InlineData(null, false)]
        public void EmailAddressesAreValidatedBeforeTheServerIsAsked(string address, bool valid)
        {
            Assert.Equal(valid, EmailValidatorBehavior.ValidateEmailAddress(address));
        }

        [Fact]
        public void TheEmailEntryTurnsRedWhileTheAddressIsInvalid()
        {
            var entry = new Entry();
            entry.Behaviors.Add(new EmailValidatorBehavior());

            entry.Text = "jan@";
            Assert.Equal(Color.Red, entry.TextColor);
            entry.Text = "jan@grower.nl";
            Assert.Equal(Color.Black, entry.TextColor);
        }

        [Fact]
        public void ConvertersDecideWhatTheScreensShow()
        {
            Assert.Equal("Favourites", new FavouritesStringConverter().Convert("", null, null, null));
            Assert.Equal("Roses", new FavouritesStringConverter().Convert("Roses", null, null, null));
            Assert.Equal(false, new EmptyStringToBoolConverter().Convert(null, null, null, null));
            Assert.Equal(true, new NegateBooleanConverter().Convert(false, null, null, null));
            Assert.Equal(Color.FromRgb(0x11, 0x22, 0x33), new ColorConverter().Convert("#FF112233", null, null, null));

            var availability = new AvailabilityToColorConverter();
            var colours = new[] { AvailabilityTypeCode.MonthAvailable, AvailabilityTypeCode.MonthLimitedAvailable, AvailabilityTypeCode.MonthUnavailable }
                .Select(code => availability.Convert(code, null, null, null)).Distinct();
            Assert.Equal(3, colours.Count());

            var truncated = (string)new TruncateTextConverter().Convert(new string('a', 500), null, null, null);
            Assert.True(truncated.Length < 500);
        }

        [Fact]
        public void APushsDataGivesTheCampaignAndItsDates()
        {
            var push = CampaignPushNotification.Get("{\"messageType\":\"C\",\"campaignId\":\"12\",\"startDate\":\"05-03-2020\",\"endDate\":\"31-03-2020\"}");

            Assert.Equal("C", push.MessageType);
            Assert.Equal("12", push.CampaignId);
            Assert.Equal("05-03-2020", push.StartDate);
            Assert.Equal("31-03-2020", push.EndDate);
        }

        [Fact]
        public void SearchFiltersIntersectProductsById()
        {
            var byText = new[] { new ProductModel { Id = 1 }, new ProductModel { Id = 2 } };
            var byMonth = new ProductModel[] { new VAvailabilityProductModel { Id = 2 } };

            Assert.Equal(new[] { 2 }, byText.Intersect(byMonth, new ProductModelEqualityComparer()).Select(p => p.Id));
        }

        [Fact]
        public void TappingAMenuItemRunsItsAction()
        {
            var tapped = false;
            ITypedMenuItem item = new Utils.MenuItem("About", () => tapped = true);

            item.Navigate();

            Assert.True(tapped);
        }

        [Fact]
        public void TextResourcesAreReadAndFormatted()
        {
            Assert.Equal("OK", TextResources.BtnOk);
            Assert.Contains("#FF0000", string.Format(TextResources.LblCopyClipboard, "#FF0000"));
        }
    }
}
