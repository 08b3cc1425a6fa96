/*
 * Shows a popup that starts a RefreshViewModel update when no sync has happened yet, and blocks
 * closing by back button or background tap until Settings.User.LastSyncDateTime is set.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Jalvifen.ViewModels;
using Jalvifen.Services;
using Jalvifen.Utils;

namespace Jalvifen.Views.PopupPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RefreshPage : PopupPage
    {
        public RefreshViewModel ViewModel => BindingContext as RefreshViewModel;

        public RefreshPage()
        {
            InitializeComponent();

            // ViewModel casts BindingContext, so it is used only after InitializeComponent.
            ViewModel.Page = this;
            ViewModel.CanClosePopup = false;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Check if data has already been synchronized
            if (Settings.User.LastSyncDateTime is null)
                ViewModel.Update();
        }

        protected override bool OnBackButtonPressed()
        {
            if (Settings.User.LastSyncDateTime is null)
            {
                // Returning true consumes the back press, so the popup stays open.
                return true;
            }

            return base.OnBackButtonPressed();
        }

        protected override bool OnBackgroundClicked()
        {
            if (Settings.User.LastSyncDateTime is null)
            {
                // Returning false keeps the popup open when the background is tapped.
                return false;
            }

            return base.OnBackgroundClicked();
        }
    }
}
