/*
 * Popup state for a new list: a localized title and its Description.
 */
using Jalvifen.Utils;

namespace Jalvifen.ViewModels
{
    public class NewListViewModel : BasePopupViewModel
    {
        public string Description { get; set; }

        public NewListViewModel()
        {
            Title = TextResources.LblAddListItem;
        }

    }
}
