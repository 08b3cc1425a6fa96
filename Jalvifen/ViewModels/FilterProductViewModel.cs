/*
 * Popup view model for filtering products, holding the selected months, color and product-group
 * text and the result count as change-notifying properties for the page to bind.
 */
using System.Windows.Input;
using Jalvifen;
using Jalvifen.Database.Repository;
using Jalvifen.Model;
using Jalvifen.Model.Sync;
using Jalvifen.Utils;
using Jalvifen.Views.PopupPages;
using Xamarin.Forms;

namespace Jalvifen.ViewModels
{
    public class FilterProductViewModel : BasePopupViewModel
    {
        public string SelectedMonths
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        public string SelectedColor
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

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

        public FilterProductViewModel()
        {
            Title = TextResources.LblFilter;
        }

        /// <summary>
        /// Each read builds a new Command that calls the page's tap handler with a null sender and
        /// null args, so Page must be a FilterProductPage when the command runs. The other two
        /// commands work the same way.
        /// </summary>
        public ICommand ProductGroupSearchCommand => new Command(() => (Page as FilterProductPage).ProductGroup_Search_Tapped(null, null));
        public ICommand AvailabilitySearchCommand => new Command(() => (Page as FilterProductPage).Availability_Search_Tapped(null, null));
        public ICommand ColorSearchCommand => new Command(() => (Page as FilterProductPage).Color_Search_Tapped(null, null));
    }
}
