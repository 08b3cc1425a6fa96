/*
 * Login page that hides the navigation bar, prepares an authentication count on its view model,
 * and keeps portrait orientation; tapping a list item navigates only when a connection is
 * available and alerts otherwise.
 */
using System;
using Xamarin.Forms;

namespace Jalvifen.Views.Authentication {
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class LoginPage : global::Xamarin.Forms.ContentPage {
        protected override void OnSizeAllocated(double width, double height) {
            base.OnSizeAllocated(width, height);
            // Runs after every size allocation, such as a rotation, so portrait is enforced again
            // each time.
            DependencyService.Get<Jalvifen.Utils.Interfaces.IOrientationHelper>().ForcePortrait();
        }
        public Jalvifen.ViewModels.Authentication.LoginViewModel ViewModel => BindingContext as Jalvifen.ViewModels.Authentication.LoginViewModel;
        
        public LoginPage() {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // ViewModel is an as-cast of BindingContext, so this needs InitializeComponent to have
            // set a LoginViewModel; otherwise the call throws.
            ViewModel.SetupAuthenticationCount();
        }
        
        
        void ListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (!App.CheckConnection())
                {
                    DisplayAlert(TextResources.LblInternet, TextResources.ErrNoInternet, TextResources.BtnOk);
                }
                else
                {
                    (e.Item as Jalvifen.Utils.ITypedMenuItem)?.Navigate();
                }
            }
            catch(Exception ex)
            {
                // Errors from the connection check or navigation go to the app-wide handler
                // instead of escaping the event.
                App.HandleException(ex, true);
            }
        }
    }
}
