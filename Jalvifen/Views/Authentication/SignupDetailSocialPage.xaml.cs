/*
 * A signup step that collects an occupation after a social-media login, keeping it in a separate
 * view model for each account type. The constructor that takes the account type stores it and sets
 * the matching view model as BindingContext. The picker handler and the Occupation getter then
 * cast BindingContext by that stored type. Pressing the button records a tracking event for the
 * type and raises DetailEntered so the listener can read Occupation.
 */
using System;
using Jalvifen.Utils;
using Jalvifen.Utils.Args;
using Jalvifen.Utils.Social;
using Jalvifen.ViewModels.Authentication;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms.Xaml;

namespace Jalvifen.Views.Authentication
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignupDetailSocialPage
    {
        /// <summary>
        /// Raised with null event args, so subscribers read the chosen value from Occupation rather
        /// than from the args.
        /// </summary>
        public EventHandler<EmailEnteredEventArgs> DetailEntered;

        public string Occupation
        {
            get
            {
                // Each cast must match the view model the constructor created; a mismatched cast
                // gives null and the property access throws NullReferenceException.
                switch (_socialMediaAccountType)
                {
                    case SocialMediaAccountType.Facebook:
                        return (BindingContext as SignupDetailFacebookViewModel).Occupation;

                    case SocialMediaAccountType.Instagram:
                        return (BindingContext as SignupDetailInstagramViewModel).Occupation;

                    case SocialMediaAccountType.LinkedIn:
                        return (BindingContext as SignupDetailLinkedInViewModel).Occupation;

                    default:
                        // Account types outside the three listed cases throw instead of returning
                        // a value.
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        private SocialMediaAccountType _socialMediaAccountType;

        private void OnDetailEntered()
        {
            DetailEntered?.Invoke(this, null);
        }

        public SignupDetailSocialPage()
        {
            InitializeComponent();

            // The picker lists OccupationHelper.Occupations, and the selected item is stored as
            // its ToString text.
            occupationpicker.ItemsSource = OccupationHelper.Occupations;
        }

        /// <summary>
        /// Copies the picked item into the view model matching the stored account type, which is
        /// where the Occupation getter reads it back.
        /// </summary>
        private void Occupationpicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            switch (_socialMediaAccountType)
            {
                case SocialMediaAccountType.Facebook:
                    (BindingContext as SignupDetailFacebookViewModel).Occupation = ((Xamarin.Forms.Picker) sender).SelectedItem.ToString();
                    break;

                case SocialMediaAccountType.Instagram:
                    (BindingContext as SignupDetailInstagramViewModel).Occupation = ((Xamarin.Forms.Picker)sender).SelectedItem.ToString();
                    break;

                case SocialMediaAccountType.LinkedIn:
                    (BindingContext as SignupDetailLinkedInViewModel).Occupation = ((Xamarin.Forms.Picker)sender).SelectedItem.ToString();
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so the picker is filled before the view
        /// model is set.
        /// </summary>
        public SignupDetailSocialPage(SocialMediaAccountType socialMediaAccountType): this()
        {
            _socialMediaAccountType = socialMediaAccountType;

            switch (socialMediaAccountType)
            {
                case SocialMediaAccountType.Facebook:
                    BindingContext = new SignupDetailFacebookViewModel();
                    break;
                case SocialMediaAccountType.LinkedIn:
                    BindingContext = new SignupDetailLinkedInViewModel();
                    break;
            }
        }

        private void Button_Clicked(object sender, EventArgs e)
        {
            switch (_socialMediaAccountType)
            {
                case SocialMediaAccountType.Facebook:
                    SymetecHelper.TrackEvent("signup.facebook.submitted", null);
                    break;
                case SocialMediaAccountType.LinkedIn:
                    SymetecHelper.TrackEvent("signup.linkedin.submitted", null);
                    break;
            }

            // Runs after the tracking switch whether or not a case matched.
            OnDetailEntered();
        }
    }
}
