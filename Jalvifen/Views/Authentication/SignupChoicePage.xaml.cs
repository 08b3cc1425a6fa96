/*
 * Popup page offering signup choices: tapping an entry checks connectivity first, warns and stops
 * if offline, and otherwise asks the tapped item to navigate itself, passing any exception to the
 * app-wide handler.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Jalvifen.Utils;

namespace Jalvifen.Views.Authentication
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignupChoicePage :
        Rg.Plugins.Popup.Pages.PopupPage
    {
        #region - - - - - - Constructors - - - - - -

        public SignupChoicePage()
        {
            this.InitializeComponent();
        }

        #endregion


        #region - - - - - - Event Handlers - - - - - -

        /// <summary>
        /// Items that are not ITypedMenuItem are ignored, since the as-cast yields null and the
        /// null-conditional call is skipped.
        /// </summary>
        void ListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // Returning here means no navigation happens offline.
                if (!App.CheckConnection())
                {
                    this.DisplayAlert(TextResources.LblInternet, TextResources.ErrNoInternet, TextResources.BtnOk);

                    return;
                }
                (e.Item as ITypedMenuItem)?.Navigate();
            }
            catch (Exception exception)
            {
                // Exceptions from the connectivity check or navigation end here.
                App.HandleException(exception, true);
            }
        }

        #endregion
    }
}
