/*
 * Shows a user list's products and reloads them from the view model each time the page appears. A
 * tapped item navigates through its own ITypedMenuItem Navigate method, and the add button sends
 * the user to the search tab.
 */
using System;
using Jalvifen.Utils;
using Jalvifen.ViewModels;
using Jalvifen.Views.RootPages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvifen.Views.DetailPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserListProductsPage : ContentPage
    {
        public UserListProductsViewModel ViewModel;

        public UserListProductsPage()
        {
            InitializeComponent();
            // Takes the view model from the BindingContext set in XAML; the cast gives null if
            // that context is another type.
            ViewModel = BindingContext as UserListProductsViewModel;
        }

        public UserListProductsPage(UserListProductsViewModel viewModel)
        {
            InitializeComponent();
            ViewModel = viewModel;
            BindingContext = ViewModel;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, so coming back to this page refreshes the list.
            ViewModel.LoadData();
        }

        private async void ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                (e.Item as ITypedMenuItem).Navigate();
            }
            catch (Exception ex)
            {
                App.HandleException(ex, true);
            }
        }

        private async void AddNew_Clicked(object sender, EventArgs e)
        {
            // Switches to the search tab first, then pops the navigation stack back to its root
            // page.
            App.Mainpage.SelectTab<SearchPage>();
            await NavigationService.PopToRootAsync();
        }
    }
}
