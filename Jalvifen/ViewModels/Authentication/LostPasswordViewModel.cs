/*
 * Backs the lost-password popup. Every time EmailAddress is set, IsValid is recomputed. The
 * ResendPassword command runs the reset for that address while a loading indicator is shown. It
 * first asks UserService whether the address exists and whether password reset is enabled for it,
 * and stops with an error alert at the first check that fails. Only when both pass does it call
 * ResendPassword, close the popup and show a one-second toast. Exceptions go to
 * App.HandleException, queued on the main thread.
 */
using System;
using System.Windows.Input;
using Acr.UserDialogs;
using Jalvifen.Services.Service;
using Jalvifen.Utils;
using Jalvifen.Utils.Behaviors;
using Xamarin.Forms;

namespace Jalvifen.ViewModels.Authentication
{
    public class LostPasswordViewModel : BasePopupViewModel
    {
        public string EmailAddress
        {
            get => GetValue<string>(nameof(EmailAddress));
            set
            {
                SetValue(nameof(EmailAddress), value);
                SetIsValid();
            }
        }

        /// <summary>
        /// The null-or-empty test comes first, so the validator only ever receives text. The result
        /// is pushed into IsValid on each EmailAddress set.
        /// </summary>
        void SetIsValid()
        {
            IsValid = !string.IsNullOrEmpty(EmailAddress) &&
                      EmailValidatorBehavior.ValidateEmailAddress(EmailAddress);
        }

        public bool IsValid
        {
            get => GetValue<bool>(nameof(IsValid));
            set => SetValue(nameof(IsValid), value);
        }

        ICommand _resendPassword;

        /// <summary>
        /// Built on first read and cached in _resendPassword, so every read returns the same
        /// Command instance.
        /// </summary>
        public ICommand ResendPassword => _resendPassword ??
                                          (_resendPassword = new Command(async () =>
                                          {
                                              using (UserDialogs.Instance.Loading())
                                              {
                                                  try
                                                  {
                                                      // Copies the address once so all three service calls
                                                      // use the same value, even if EmailAddress changes
                                                      // during an await.
                                                      var address = EmailAddress;
                                                      if (!await UserService.EmailExists(address))
                                                      {
                                                          await DialogService.DisplayAlert(TextResources.LblError,
                                                              TextResources.ErrUserNotExists, TextResources.BtnOk);
                                                          return;
                                                      }

                                                      // An existing account can still be refused here.
                                                      // That case shows the social-sign-in-only message
                                                      // instead of the user-not-exists error.
                                                      if (!await UserService.ResetPasswordEnabled(address))
                                                      {
                                                          await DialogService.DisplayAlert(TextResources.LblError,
                                                              TextResources.LblSignInSocialMediaOnly,
                                                              TextResources.BtnOk);
                                                          return;
                                                      }

                                                      await UserService.ResendPassword(address);

                                                      // The popup closes only after ResendPassword
                                                      // completes without throwing. A throw skips both the
                                                      // pop and the toast.
                                                      await NavigationService.PopPopupAsync();
                                                      UserDialogs.Instance.Toast(TextResources.LblPasswordSent,
                                                          TimeSpan.FromSeconds(1));
                                                  }
                                                  catch (Exception ex)
                                                  {
                                                      // The handler is queued on the main thread. The
                                                      // loading indicator is disposed when the using block
                                                      // ends, whether the command succeeds, returns early
                                                      // or throws.
                                                      Device.BeginInvokeOnMainThread(() => { App.HandleException(ex, true); });
                                                  }
                                              }
                                          }));


        public LostPasswordViewModel()
        {
            Title = TextResources.LblLostPassword;
        }
    }
}
