/*
 * Backs the email sign-up popup. Each setter of the five text fields recomputes IsValid, which
 * also depends on UsernameIsValid. ServerValidateEmailAddress sets that flag by asking UserService
 * whether the address is already taken, and updates ValidationIcon to match. SignUpCommand checks
 * storage permission, prepares the local database and sends the details to UserService.Signup.
 * When an account comes back, it shows a confirmation and signs the user in through
 * AuthenticationViewModel.OnAuthSuccess. IsValid is forced false while the command runs and
 * recomputed afterwards.
 */
using System;
using System.Windows.Input;
using Acr.UserDialogs;
using Jalvifen.Database.Repository;
using Jalvifen.Model;
using Jalvifen.Services.Service;
using Jalvifen.Utils;
using Jalvifen.Utils.Behaviors;
using Jalvifen.Utils.Enums;
using Xamarin.Forms;

namespace Jalvifen.ViewModels.Authentication
{
    public class SignUpViewModel : BasePopupViewModel
    {
        /// <summary>
        /// Lazily filled by SignUpCommand on first read.
        /// </summary>
        ICommand _signUpCommand;
        public string Name
        {
            get => GetValue<string>(nameof(Name));
            set
            {
                SetValue(nameof(Name), value);
                SetIsValid();
            }
        }

        public string Password
        {
            get => GetValue<string>(nameof(Password));
            set
            {
                SetValue(nameof(Password), value);
                SetIsValid();
            } 
        }

        public string PasswordRepeat
        {
            get => GetValue<string>(nameof(PasswordRepeat));
            set
            {
                SetValue(nameof(PasswordRepeat), value);
                SetIsValid();
            } 
        }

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

        public string ValidationIcon
        {
            get => GetValue<string>(nameof(ValidationIcon));
            set => SetValue(nameof(ValidationIcon), value);
        }

        public SignUpViewModel()
        {
            Title = TextResources.LblSignUp;
        }

        public void SetIsValid()
        {
            IsValid = !string.IsNullOrEmpty(Occupation) &&
                      !string.IsNullOrEmpty(Name) &&
                      !string.IsNullOrEmpty(Password) &&
                      !string.IsNullOrEmpty(PasswordRepeat) &&
                      !string.IsNullOrEmpty(EmailAddress) &&
                      !EmailAddress.ToLower().StartsWith("facebook_") &&
                      !EmailAddress.ToLower().StartsWith("instagrame_") &&
                      !EmailAddress.ToLower().StartsWith("linkedin_") &&
                      UsernameIsValid &&
                      EmailValidatorBehavior.ValidateEmailAddress(EmailAddress) &&
                      Password == PasswordRepeat;
        }

        /// <summary>
        /// Created once on first read and cached in _signUpCommand.
        /// </summary>
        public ICommand SignUpCommand => _signUpCommand ??
                                         (_signUpCommand = new Command(async () =>
                                         {
                                             try
                                             {
                                                 // IsValid reads false for the whole run. The finally
                                                 // block rebuilds it from the current fields via
                                                 // SetIsValid, whether sign-up succeeds, returns
                                                 // early or throws.
                                                 IsValid = false;

                                                 // When the storage permission check returns false,
                                                 // nothing is created or sent. Only a one-second
                                                 // toast is shown.
                                                 if (await BaseRepository.CheckPermissionStatus())
                                                 {
                                                     SymetecHelper.TrackEvent("signup.email.submitted", null);
                                                     // The local database and its tables are set up
                                                     // before the server call, so they already exist even
                                                     // if Signup then fails or throws.
                                                     BaseRepository.CreateDatabase();
                                                     await BaseRepository.CreateTables();
                                                     // The email address fills both Username and
                                                     // EmailAddress. The same model object is later
                                                     // handed to OnAuthSuccess as the sign-in
                                                     // credentials.
                                                     var authenticationModel = new AuthenticationModel
                                                     {
                                                         Name = this.Name,
                                                         Username = this.EmailAddress,
                                                         Password = this.Password,
                                                         EmailAddress = this.EmailAddress,
                                                         Occupation = this.Occupation
                                                     };
                                                     var authorizedUser = await UserService.Signup(authenticationModel);
                                                     // A null result shows the social-media-exists alert
                                                     // and returns without reporting, tracking or signing
                                                     // in.
                                                     if (authorizedUser == null)
                                                     {
                                                         await DialogService.DisplayAlert(TextResources.LblAccount,
                                                            TextResources.LblMsgSocialMediaExists, TextResources.BtnOk);
                                                         return;
                                                     }
                                                     else
                                                     {
                                                         ReportSignupType(authenticationModel);

                                                         SymetecHelper.TrackEvent("signup.accountCreated", null);
                                                         // The confirmation names authorizedUser.Username,
                                                         // the value returned by Signup, rather than the
                                                         // local field.
                                                         await DialogService.DisplayAlert(TextResources.LblAccountCreated,
                                                             string.Format(TextResources.LblMsgAccountCreated, authorizedUser.Username),
                                                             TextResources.BtnOk);
                                                     } 
                                                     // Only a created account is signed in.
                                                     await AuthenticationViewModel.OnAuthSuccess(() =>
                                                                                                     System.Threading.Tasks.Task.FromResult(
                                                                                                         authenticationModel),
                                                                                                  AuthenticationAction.SignIn);
                                                 }
                                                 else
                                                 {
                                                     UserDialogs.Instance.Toast(TextResources.ErrStorageDenied,
                                                         TimeSpan.FromSeconds(1));
                                                 }
                                             }
                                             catch (Exception ex)
                                             {
                                                 // Here the handler is called directly, not queued on
                                                 // the main thread as in the lost-password command.
                                                 App.HandleException(ex, true);
                                             }
                                             finally
                                             {
                                                 SetIsValid();
                                             }
                                         }));

        private void ReportSignupType(AuthenticationModel authenticationModel)
        {
            
        }

        /// <summary>
        /// Checks the address passed in, not the EmailAddress property, while SetIsValid afterwards
        /// judges the property. Example: a well-formed address that UserService reports as free
        /// sets UsernameIsValid true and ValidationIcon "check.png". A taken one sets it false,
        /// shows "warning.png" and raises a two-second toast.
        /// </summary>
        public async System.Threading.Tasks.Task ServerValidateEmailAddress(string emailaddress)
        {
            try
            {
                // Without a connection, the throw goes straight to the catch. The finally block
                // still clears ServerValidating and recomputes IsValid.
                if (!Connections.InternetAvailable)
                    throw new NoConnectionException();
                ServerValidating = true;
                ValidationIcon = string.Empty;

                // A malformed address leaves with the icon cleared and UsernameIsValid unchanged
                // from the previous check. The finally block still runs.
                if (!EmailValidatorBehavior.ValidateEmailAddress(emailaddress))
                    return;

                var exists = await UserService.UsernameExists(emailaddress);

                // The flag is stored before SetIsValid runs in finally, so IsValid reflects this
                // server answer.
                UsernameIsValid = !exists;
                if (!EmailValidatorBehavior.ValidateEmailAddress(emailaddress))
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
