using Jalvifen.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace Jalvifen.Views.DetailPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrivacyPolicyPage : ContentPage
    {
        private bool _pageLoaded = false;
        
        public PrivacyPolicyPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Fires on each appearance, so returning here counts another view.
            SymetecHelper.TrackEvent("screenViewed.privacyPolicyPage", null);
        }

        private void Webview_Navigating(object sender, WebNavigatingEventArgs e)
        {
            // When privacy statement opens, it is initially the only page loaded. When user presses
            // a link inside the privacy statement, a navigation event gets triggered.
            if (_pageLoaded)
            {
                e.Cancel = true;                
            }

            // Set after the check so only the first navigation, the statement's own load,
            // proceeds; every later one is cancelled.
            _pageLoaded = true;
        }
    }
}
