/*
 * A popup signup page that collects an occupation and an email address. The picker writes the
 * chosen occupation into the bound view model. The button runs server-side email validation and
 * raises EmailEntered with the address only when the view model reports both its username and its
 * overall state as valid.
 */
using System;

using Jalvifen.Utils;
using Jalvifen.Utils.Args;

using Jalvifen.ViewModels.Authentication;

using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvifen.Views.Authentication
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignupDetailsInstagramPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        public EventHandler<EmailEnteredEventArgs> EmailEntered;

        /// <summary>
        /// Null unless BindingContext holds this view model type, which every handler here relies
        /// on.
        /// </summary>
        public SignupDetailInstagramViewModel ViewModel =>
            BindingContext as SignupDetailInstagramViewModel;

        public string Occupation => ViewModel.Occupation;

        void OnEmailEntered(EmailEnteredEventArgs args)
        {
            // This is a second gate after UsernameIsValid in Button_Clicked, so listeners hear
            // nothing unless both checks pass.
            if (ViewModel.IsValid)
                EmailEntered?.Invoke(this, args);
        }

        public SignupDetailsInstagramPage()
        {
            InitializeComponent();

            occupationpicker.ItemsSource = OccupationHelper.Occupations;
        }

        void Occupationpicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            ViewModel.Occupation = ((Picker)sender).SelectedItem.ToString();
        }

        async void Button_Clicked(object sender, EventArgs e)
        {
            await ViewModel.ServerValidateEmailAddress();

            if (ViewModel.UsernameIsValid)
                OnEmailEntered(new EmailEnteredEventArgs(ViewModel.EmailAddress));
        }
    }
}
