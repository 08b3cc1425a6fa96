using Jalvifen.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvifen.Views.DetailPages
{
    /// <summary>
    /// The About page: the logo and the app's version and build, from AboutViewModel; its showing
    /// is tracked as "screenViewed.about".
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AboutPage : ContentPage
    {
        public AboutPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            SymetecHelper.TrackEvent("screenViewed.about", null);
        }
    }
}
