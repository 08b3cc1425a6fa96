/*
 * Fills a reusable list cell from an IMenuItem view model: Setup loads the XAML layout, and
 * BindCell shows the item.
 */
using System;
using System.Threading.Tasks;
using Jalvifen.Database.Images;
using Jalvifen.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvifen.Views.ViewCells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CompanyModelViewCell : Controls.HighPerformanceViewCell
    {
        protected override void Setup()
        {
            InitializeComponent();
            StyleId = "none";
        }
        
        public override void BindCell()
        {
            var item = GetViewModel<IMenuItem>();
            if (item == null) return;
            
            // Not awaited, so the title appears at once; the image is fetched only when the item
            // has a URL and no stored source yet.
            Task.Run(async () =>
            {
                if (item.ImageSource == null && !string.IsNullOrEmpty(item.ImageUrl))
                    item.ImageSource = await ImageViewHelper.GetImageSource(item.ImageUrl);
            });
            
            Title.Text = item.Title;
        }
    }
}
