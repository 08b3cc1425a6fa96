/*
 * Drives the sign-in screen. The e-mail prompt and the Facebook button each run PrepareDatabase
 * first, and continue only when it returns true. E-mail sign-in then goes to
 * AuthenticationViewModel.OnAuthSuccess, and Facebook sign-in goes to a new
 * LoginFacebookViewModel. SetupAuthenticationCount wires a shared callback so that repeated
 * failures set ShowAuthFailedMessage. The other three commands just push a page or a popup.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using Jalvifen.Database.Repository;
using Jalvifen.Model;
using Jalvifen.Utils;
using Jalvifen.Utils.Enums;
using Jalvifen.Views.Authentication;
using Jalvifen.Views.DetailPages;
using Xamarin.Forms;

namespace Jalvifen.ViewModels.Authentication
{
    /// <summary>
    /// Login screen: e-mail and password or Facebook sign-in, the privacy statement, a lost
    /// password and sign-up.
    /// </summary>
    public class LoginViewModel : BaseViewModel
    {
        public bool ShowAuthFailedMessage
        {
            get => GetValue<bool>();
            set => SetValue(value);
        }

        /// <summary>
        /// Shows the warning once the failures reported by AuthenticationViewModel reach its limit.
        /// </summary>
        public void SetupAuthenticationCount()
        {
            // Plain assignment replaces any handler set earlier, so only the most recent caller
            // reacts to the count. With a limit of 3, for example, counts 1 and 2 keep the message
            // hidden, and 3 or more show it.
            AuthenticationViewModel.AuthenticationFailed = (sender, count) =>
                ShowAuthFailedMessage = count >= AuthenticationViewModel.FailedRetryLimit;
        }

        public ICommand PromptUsernamePasswordLogin => new Command(async () =>
        {
            var result = await UserDialogs.Instance.LoginAsync(new LoginConfig
            {
                Title = TextResources.LblSignin,
                LoginPlaceholder = TextResources.LblEmailAddress,
                PasswordPlaceholder = TextResources.LblPassword,
                OkText = TextResources.BtnOk,
                CancelText = TextResources.BtnCancel
            });
            // A cancelled dialog or a database that is not ready ends the command quietly, because
            // PrepareDatabase has already shown a toast or handed the error to
            // App.HandleException.
            if (!result.Ok || !await PrepareDatabase())
            {
                return;
            }
            SymetecHelper.TrackEvent("signin.email.submitted", null);
            // The typed text fills both Username and EmailAddress. Task.FromResult wraps the model
            // to fit the factory that OnAuthSuccess expects, and the action is fixed to SignIn.
            await AuthenticationViewModel.OnAuthSuccess(() => Task.FromResult(new AuthenticationModel
            {
                Username = result.LoginText,
                EmailAddress = result.LoginText,
                Password = result.Password
            }), AuthenticationAction.SignIn);
        });

        public ICommand PromptFacebookLogin => new Command(async () =>
        {
            SymetecHelper.TrackEvent("signin.facebook.selected", null);
            if (await PrepareDatabase())
            {
                // A fresh LoginFacebookViewModel runs the Facebook flow, and this view model keeps
                // no reference to it.
                new LoginFacebookViewModel().InvokeLogin();
            }
        });

        public ICommand PrivacyStatementCommand => new Command(async () =>
        {
            await NavigationService.PushAsync(new PrivacyPolicyPage());
        });

        public ICommand SignUpCommand => new Command(async () =>
        {
            await NavigationService.PushPopupAsync(new SignupChoicePage());
        });

        public ICommand LostPasswordCommand => new Command(async () =>
        {
            await NavigationService.PushPopupAsync(new ResendPasswordPage());
        });

        /// <summary>
        /// As for sign-up: the local database needs storage permission and must exist before a
        /// user signs in.
        /// </summary>
        static async Task<bool> PrepareDatabase()
        {
            try
            {
                // When permission is denied, a one-second toast appears and the method returns
                // false before any database or table is created.
                if (!await BaseRepository.CheckPermissionStatus())
                {
                    UserDialogs.Instance.Toast(TextResources.ErrStorageDenied, TimeSpan.FromSeconds(1));
                    return false;
                }
                // The database is created before its tables. Both steps run on every sign-in
                // attempt that passes the permission check.
                BaseRepository.CreateDatabase();
                await BaseRepository.CreateTables();
                return true;
            }
            catch (Exception ex)
            {
                // An exception from the check or from creation is reported through
                // App.HandleException and counts as not ready, so the calling command stops.
                App.HandleException(ex, true);
                return false;
            }
        }

        public LoginViewModel()
        {
            Title = TextResources.LblSignin;
        }
    }
}
