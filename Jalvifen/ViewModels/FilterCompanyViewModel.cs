/*
 * Popup view model for filtering companies: it sets the filter title and exposes the selected
 * product-group text and a result count as change-notifying properties.
 */
using Jalvifen;
using Jalvifen.Database.Repository;
using Jalvifen.Model;
using Jalvifen.Model.Sync;
using Jalvifen.Utils;
using Xamarin.Forms;

namespace Jalvifen.ViewModels
{
    public class FilterCompanyViewModel : BasePopupViewModel
    {
        public string SelectedProductGroups
        {
            get => GetValue<string>();
            set => SetValue(value);
        }


        public int ResultCount
        {
            get => GetValue<int>();
            set => SetValue(value);
        }

        public FilterCompanyViewModel()
        {
            Title = TextResources.LblFilter;
        }
    }
}
