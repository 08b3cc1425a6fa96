/*
 * A popup page that can prefill the email address on its view model and passes each text change of
 * its entry on to whoever subscribed to EmailAddressChanged.
 */
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;
using Jalvifen.ViewModels.Authentication;

namespace Jalvifen.Views.Authentication
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ResendPasswordPage : PopupPage
    {
        public EventHandler<TextChangedEventArgs> EmailAddressChanged;

        void OnEmailAddressChanged(TextChangedEventArgs args)
            => EmailAddressChanged?.Invoke(null, args);

        public ResendPasswordPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chains to the parameterless constructor so the XAML sets the BindingContext first; that
        /// context must be a LostPasswordViewModel, or the cast yields null and the assignment
        /// throws.
        /// </summary>
        public ResendPasswordPage(string emailAddress) : this()
        {
            (BindingContext as LostPasswordViewModel).EmailAddress = emailAddress;
        }

        void Entry_TextChanged(object sender, TextChangedEventArgs e) => OnEmailAddressChanged(e);
    }
}
