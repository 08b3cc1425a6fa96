/*
 * Builds the link-account popup's list once: a single Facebook row whose tap starts the Facebook
 * flow from the popup through AuthenticationViewModel.InvokeAuthFromPopup.
 */
using System.Collections.ObjectModel;
using Jalvifen.Utils;
using MenuItem = Jalvifen.Utils.MenuItem;

namespace Jalvifen.ViewModels.Authentication
{
    /// <summary>
    /// Popup listing the social accounts that can be linked to the signed-in account.
    /// </summary>
    public class LinkSocialViewModel : BasePopupViewModel
    {
        public ObservableCollection<IMenuItem> Items { get; }

        public LinkSocialViewModel()
        {
            Title = TextResources.LblLinkSocialAccount;
            Items = new ObservableCollection<IMenuItem>
            {
                new MenuItem(TextResources.LblFacebook, async () => await AuthenticationViewModel.InvokeAuthFromPopup<LoginFacebookViewModel>())
                {
                    // The initializer sets the icon after the constructor runs, so the row has it
                    // before the collection receives the row.
                    Icon = "logo_facebook.png"
                }
            };
        }
    }
}
