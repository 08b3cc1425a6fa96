/*
 * Fills a list cell from a menu item: Setup builds the XAML layout, then BindCell copies the
 * item's image and title into it.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Jalvifen.Controls;
using Jalvifen.Services.Service;
using Jalvifen.Utils;

namespace Jalvifen.Views.ViewCells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListItemViewCell : HighPerformanceViewCell
    {
        protected override void Setup()
        {
            this.InitializeComponent();
            this.StyleId = "none";
        }

        public override void BindCell()
        {
            var item = this.GetViewModel<IMenuItem>();
            if (item != null)
            {
                // A thumbnail takes priority over the icon, which is used only when Thumbnail is
                // null.
                this.icon.Source = item.Thumbnail != null ? BaseService.GetImageSource(item.Thumbnail) : (ImageSource)item.Icon;
                this.Title.Text = item.Title;
            }
        }
    }
}
