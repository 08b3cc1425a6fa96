/*
 * Sign-up popup page that fills its occupation picker from a shared list and passes entry events
 * to the view model set as its binding context.
 */
using Jalvifen.Utils;
using Jalvifen.ViewModels.Authentication;
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvifen.Views.Authentication
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignUpPage : PopupPage
    {
        private SignUpViewModel ViewModel
        {
            get { return BindingContext as SignUpViewModel; }
        }

        public SignUpPage()
        {
            InitializeComponent();
            this.occupationpicker.ItemsSource = OccupationHelper.Occupations;
        }

        private async void Emailaddress_Unfocused(object sender, FocusEventArgs e)
        {
            // The server check runs only when the email entry loses focus, not on each keystroke.
            await ViewModel.ServerValidateEmailAddress((sender as Entry).Text);
        }

        private void Occupationpicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The selected occupation is stored on the view model as its string form.
            ViewModel.Occupation = (sender as Picker).SelectedItem.ToString();
        }
    }
}
