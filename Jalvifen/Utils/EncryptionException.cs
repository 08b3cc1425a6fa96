/*
 * Reports an encryption or decryption failure: Handle logs it silently, alerts a logged-in user
 * with text chosen by the exception's runtime type, and logs them out if they choose the logout
 * button.
 */
using Jalvifen.Services;
using Jalvifen.ViewModels;
using System.Threading.Tasks;

namespace Jalvifen.Utils
{
    public abstract class EncryptionException : System.Exception
    {
        public EncryptionException(string msg, System.Exception ex) :
            base(msg, ex)
        {
        }

        /// <summary>
        /// Handle exception.
        /// </summary>
        public async Task Handle()
        {
            // Without a logged-in user nothing happens, not even logging.
            if (!Settings.IsLoggedIn)
            {
                return;
            }
            App.HandleException(this, showMessage: false);

            string msg = string.Empty;

            // Any other runtime type gets the encryption-failure text.
            if (this is DecryptFailureEncryption)
            {
                msg = TextResources.ErrCannotDecryptAccountData;
            }
            else
            {
                msg = TextResources.ErrCannotEncryptAccountData;
            }

            // DisplayAlert returns true only for the accept button, which is labelled logout here.
            if (await App.Instance.MainPage.DisplayAlert(TextResources.LblError, msg, TextResources.LblLogout, TextResources.BtnCancel))
            {
                UserMenuViewModel.Logout(false);
            }
        }
    }
}
