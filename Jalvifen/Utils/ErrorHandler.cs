using System;
using Jalvifen.Services.Service.Error;
using Xamarin.Forms;

namespace Jalvifen.Utils
{
    /// <summary>
    /// Turns an exception into the message the user sees, and shows it on a page when asked.
    /// </summary>
    public static class ErrorHandler
    {
        /// <summary>
        /// Shows the error's message on the page when asked; App reports it.
        /// </summary>
        public static void HandleException(Exception exception, Page page, bool showMessage)
        {
            if (showMessage && page != null)
                page.DisplayAlert(TextResources.LblError, GetErrorMessage(exception), TextResources.BtnOk);
        }

        public static string GetErrorMessage(Exception exception) =>
            exception is UnauthorizedException ? TextResources.LblAuthenticationFailed : exception.Message;
    }
}
