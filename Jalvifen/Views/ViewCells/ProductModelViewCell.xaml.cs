/*
 * Shows a menu item in a list cell: Setup loads the XAML layout, then BindCell copies the bound
 * item's thumbnail and title into the icon and label.
 */
using Jalvifen.Services.Service;
using Jalvifen.Utils;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvifen.Views.ViewCells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductModelViewCell : Controls.HighPerformanceViewCell
    {
        protected override void Setup()
        {
            this.InitializeComponent();
            StyleId = "none";
        }

        public override void BindCell()
        {
            var item = GetViewModel<Utils.IMenuItem>();

            if (item != null)
            {
                // A null thumbnail sets the icon source to null instead of calling GetImageSource.
                icon.Source = item.Thumbnail != null ? BaseService.GetImageSource(item.Thumbnail) : null;
                Title.Text = item.Title;
            }
        }
    }
}
