/*
 * Edits the signed-in user's email, occupation and password and reflects the current User in icon,
 * picture and password-change flags. Property setters keep EmailIsValid and IsValid current as
 * fields change. Save sends an AuthenticationModel to UserService, then persists the returned user
 * through Settings. Two commands share Save: UpdateAccountCommand sends the edited email with the
 * stored password, and SaveCommand sends the edited password with the stored email. DeleteCommand
 * asks for confirmation, deletes the account and logs out, and SocialCommand opens the social-link
 * popup after confirmation.
 */
using System.Windows.Input;
using Acr.UserDialogs;
using Jalvifen.Model;
using Jalvifen.Services;
using Jalvifen.Services.Service;
using Jalvifen.Services.Service.Error;
using Jalvifen.Services.Utils;
using Jalvifen.Utils;
using Jalvifen.Utils.Behaviors;
using Jalvifen.Views.PopupPages;
using Xamarin.Forms;

namespace Jalvifen.ViewModels
{
    public class AccountViewModel : BaseViewModel
    {
        private ICommand _updateAccountCommand;
        private ICommand _saveCommand;
        private ICommand _deleteCommand;
        private ICommand _socialCommand;

        /// <summary>
        /// Checks the flags in a fixed order, so Facebook wins over Instagram and Instagram over
        /// LinkedIn; empty when none is set.
        /// </summary>
        public string AccountIcon
        {
            get
            {
                if (User.FacebookProfile)
                    return "logo_facebook.png";
                if (User.InstagramProfile)
                    return "logo_instagram.png";
                if (User.LinkedinProfile)
                    return "logo_linkedin.png";
                return string.Empty;
            }

        }

        public string Email 
        { 
            get => GetValue<string>(); 
            // Revalidates on every assignment, including the one in the constructor.
            set
            {
                SetValue(value);
                EmailIsValid = EmailValidatorBehavior.ValidateEmailAddress(value);
            }
        }

        public bool EmailIsValid
        {
            get => GetValue<bool>();
            set => SetValue(value);
        }

        public string Occupation 
        { 
            get => GetValue<string>(); 
            set => SetValue(value); 
        }

        public string Password 
        { 
            get => GetValue<string>();
            // Both password setters recompute IsValid, so either field changing re-checks that the
            // two still match.
            set
            {
                SetValue(value);
                SetIsValid();
            }
        }

        public string PasswordRepeat 
        { 
            get => GetValue<string>();
            set
            {
                SetValue(value);
                SetIsValid();
            }
        }

        public bool IsValid
        {
            get => GetValue<bool>();
            set => SetValue(value);
        }

        /// <summary>
        /// Social media logins cannot change the password, which also keeps IsValid false for them.
        /// </summary>
        public bool AllowPasswordChange
        {
            get => !User.IsSocialMediaLoggedIn;
        }

        /// <summary>
        /// Falls back to the bundled user icon when no picture bytes are stored; otherwise decodes
        /// the stored string into an image.
        /// </summary>
        public ImageSource ProfilePicture
        {
            get
            {
                return string.IsNullOrEmpty(User.PictureBytes) ? 
                       (ImageSource)"icon_user_large.png" : 
                        BaseService.GetImageSource(User.PictureBytes.GetBytes());
            }
        }

        public bool HasSocialPicture
        {
            get => !string.IsNullOrEmpty(User.PictureBytes);
        }

        public ICommand UpdateAccountCommand => _updateAccountCommand ?? (_updateAccountCommand = new Command(async () => await Save(false)));

        public ICommand SaveCommand => _saveCommand ?? (_saveCommand = new Command(async () => await Save(true)));

        /// <summary>
        /// Logout(false) runs only after the service reports success; a false result leaves the
        /// user signed in and shows a failure toast.
        /// </summary>
        public ICommand DeleteCommand => _deleteCommand ?? (_deleteCommand = new Command(async () =>
        {
            try
            {
                if (await DialogService.DisplayAlert(TextResources.LblDeleteAccount, TextResources.LblMsgDeleteAccount, TextResources.BtnOk, TextResources.BtnCancel))
                {
                    if (await UserService.Delete())
                    {
                        UserMenuViewModel.Logout(false);
                        UserDialogs.Instance.Toast(TextResources.LblAccountDeleted, System.TimeSpan.FromSeconds(3));
                        return;
                    }

                    UserDialogs.Instance.Toast(TextResources.LblDeletionFailed, System.TimeSpan.FromSeconds(3));
                }
            }
            catch (System.Exception ex)
            {
                App.HandleException(ex, true);
            }
        }));

        public ICommand SocialCommand => _socialCommand ?? (_socialCommand = new Command(async () =>
        {
            if (await DialogService.DisplayAlert(TextResources.LblLinkSocialAccount, TextResources.MsgLinkSocialMediaAccount, TextResources.BtnOk, TextResources.BtnCancel))
                await NavigationService.PushPopupAsync(new LinkSocialPage());
        }));

        public AccountViewModel()
        {
            Title = TextResources.LblAccount;
            Email = User.Email;
            Occupation = User.Occupation;
            // Assigns PasswordRepeat first and then Password, so for a non-social user IsValid
            // starts true because both hold the stored password.
            Password = PasswordRepeat = User.Password;
        }

        private void SetIsValid()
        {
            // Example: Password "abc" and PasswordRepeat "abd" gives false; matching values give
            // true only when AllowPasswordChange is true.
            IsValid = AllowPasswordChange && (Password == PasswordRepeat);

        }

        private async System.Threading.Tasks.Task Save(bool updatePassword)
        {
            try
            {
                // Returning here still runs the finally block below.
                if (!Connections.InternetAvailable)
                {
                    await DialogService.DisplayAlert(TextResources.LblError, TextResources.ErrAccInternet, TextResources.BtnOk);
                    return;
                }
                // The loading mask is disposed on every exit from this block, including the early
                // return for a duplicate email.
                using (UserDialogs.Instance.Loading(maskType: MaskType.Black))
                {
                    var user = User;
                    // The duplicate check runs for both commands whenever the field differs from
                    // the stored address; a taken address resets the field to the stored one.
                    if (Email != user.Email)
                    {
                        if (await UserService.EmailExists(Email))
                        {
                            UserDialogs.Instance.Toast(TextResources.ErrEmailAddressExists, System.TimeSpan.FromSeconds(1));
                            Email = user.Email;
                            return;
                        }
                    }

                    // The social flags are copied before the update and put back afterwards on the
                    // user that Update returns.
                    var fb = user.FacebookProfile;
                    var insta = user.InstagramProfile;
                    var li = user.LinkedinProfile;
                    // With updatePassword true the stored email and the new password are sent;
                    // with false the edited email and the stored password are sent. The username
                    // becomes the edited email only for a non-password update by a user who did
                    // not log in through social media.
                    user = await UserService.Update(new AuthenticationModel
                    {
                        Occupation = Occupation,
                        EmailAddress = updatePassword ? user.Email : Email,
                        Id = user.Id,
                        Name = user.Name,
                        Password = updatePassword ? Password : user.Password,
                        Username = updatePassword || user.IsSocialMediaLoggedIn ? user.Username : Email
                    });
                    user.FacebookProfile = fb;
                    user.InstagramProfile = insta;
                    user.LinkedinProfile = li;
                    // Persisting here makes the returned user the one the view model reads as
                    // User.
                    Settings.Save(user);
                    UserDialogs.Instance.Toast(TextResources.LblAccountSaved, System.TimeSpan.FromSeconds(1));
                }
            }
            catch (ConflictException)
            {
                UserDialogs.Instance.Toast(TextResources.ErrEmailAddressExists, System.TimeSpan.FromSeconds(1));
            }
            catch (System.Net.Http.HttpRequestException)
            {
                UserDialogs.Instance.Toast(TextResources.ErrUpdateFailed, System.TimeSpan.FromSeconds(1));
            }
            catch (System.Exception ex)
            {
                App.HandleException(ex, true);
                UserDialogs.Instance.Toast(TextResources.LblError, System.TimeSpan.FromSeconds(1));
            }
            finally
            {
                // Runs after every attempt, whether it saved, returned early or failed.
                SymetecHelper.AssociateUserWithInstall();
            }
        }
    }
}
