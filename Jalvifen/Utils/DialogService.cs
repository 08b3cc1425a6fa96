/*
 * Shows alerts on whatever page is Application.Current.MainPage when it is called, so callers need
 * no page reference.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Jalvifen.Utils
{
    /// <summary>
    /// Shows alerts on the app's main page.
    /// </summary>
    public static class DialogService
    {
        public static Task DisplayAlert(string title, string message, string cancel) =>
            Application.Current.MainPage.DisplayAlert(title, message, cancel);

        /// <summary>
        /// The task yields true when the accept button is tapped and false for cancel.
        /// </summary>
        public static Task<bool> DisplayAlert(string title, string message, string accept, string cancel) =>
            Application.Current.MainPage.DisplayAlert(title, message, accept, cancel);
    }
}
