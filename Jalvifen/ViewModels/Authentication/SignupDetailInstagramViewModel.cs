/*
 * Backs a details popup that asks for an occupation and an email address. Both setters recompute
 * IsValid, which needs both fields filled and an address that is well-formed and free of the three
 * listed lower-cased prefixes. ServerValidateEmailAddress checks the EmailAddress property with
 * UserService and sets UsernameIsValid and ValidationIcon. It shows a toast when the address is
 * taken and recomputes IsValid when done.
 */
using System;
using Acr.UserDialogs;
using Jalvifen.Services.Service;
using Jalvifen.Utils;
using Jalvifen.Utils.Behaviors;

namespace Jalvifen.ViewModels.Authentication
{
    public class SignupDetailInstagramViewModel : BasePopupViewModel
    {
        public string Occupation
        {
            get => GetValue<string>(nameof(Occupation));
            set
            {
                SetValue(nameof(Occupation), value);
                SetIsValid();
            }
        }

        public string EmailAddress
        {
            get => GetValue<string>(nameof(EmailAddress));
            set
            {
                SetValue(nameof(EmailAddress), value);
                SetIsValid();
            }
        }

        public bool IsValid
        {
            get => GetValue<bool>(nameof(IsValid));
            set => SetValue(nameof(IsValid), value);
        }

        public string ValidationIcon
        {
            get => GetValue<string>(nameof(ValidationIcon));
            set => SetValue(nameof(ValidationIcon), value);
        }

        public bool ServerValidating
        {
            get => GetValue<bool>(nameof(ServerValidating));
            set => SetValue(nameof(ServerValidating), value);
        }

        public bool UsernameIsValid
        {
            get => GetValue<bool>(nameof(UsernameIsValid));
            set => SetValue(nameof(UsernameIsValid), value);
        }

        public SignupDetailInstagramViewModel()
        {
            Title = TextResources.LblDetails;
        }


        /// <summary>
        /// IsValid does not read UsernameIsValid here, so a taken address changes the icon and
        /// shows a toast but leaves the form valid. Emptiness is tested before the prefix checks so
        /// ToLower is never called on null.
        /// </summary>
        void SetIsValid()
        {
            IsValid = !string.IsNullOrEmpty(Occupation) &&
                      !string.IsNullOrEmpty(EmailAddress) &&
                      EmailValidatorBehavior.ValidateEmailAddress(EmailAddress) &&
                      !EmailAddress.ToLower().StartsWith("facebook_") &&
                      !EmailAddress.ToLower().StartsWith("instagrame_") &&
                      !EmailAddress.ToLower().StartsWith("linkedin_");
        }

        /// <summary>
        /// Without a connection, the throw goes to the catch. A malformed address returns with the
        /// icon cleared. In every case, finally resets ServerValidating and recomputes IsValid.
        /// Example: a free, well-formed address ends with UsernameIsValid true and "check.png".
        /// </summary>
        public async System.Threading.Tasks.Task ServerValidateEmailAddress()
        {
            try
            {
                if (!Connections.InternetAvailable)
                    throw new NoConnectionException();
                ServerValidating = true;
                ValidationIcon = string.Empty;

                if (!EmailValidatorBehavior.ValidateEmailAddress(EmailAddress))
                    return;

                var exists = await UserService.UsernameExists(EmailAddress);

                UsernameIsValid = !exists;
                if (!EmailValidatorBehavior.ValidateEmailAddress(EmailAddress))
                    ValidationIcon = string.Empty;
                else if (UsernameIsValid)
                    ValidationIcon = "check.png";
                else
                    ValidationIcon = "warning.png";

                if (!UsernameIsValid)
                    UserDialogs.Instance.Toast(TextResources.ErrEmailAddressExists, TimeSpan.FromSeconds(2));
            }
            catch (Exception exc)
            {
                App.HandleException(exc, true);
            }
            finally
            {
                ServerValidating = false;
                SetIsValid();
            }
        }
    }
}
