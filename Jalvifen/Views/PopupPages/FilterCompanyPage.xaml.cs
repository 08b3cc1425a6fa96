/*
 * Popup page that lets the user narrow a company search by product group and shows how many
 * companies match. The constructor shows the filter's current product groups and result count.
 * Tapping opens a product-group popup seeded from the filter; confirming there writes the choice
 * back into the filter and refreshes the company results. OK raises ConfirmFilterEvent and closes
 * the popup.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Pages;
using Jalvifen.Model;
using System.Linq;
using Jalvifen.Model.Sync;
using Jalvifen.ViewModels;
using Jalvifen.Views.ViewCells;
using Jalvifen.Utils;

namespace Jalvifen.Views.PopupPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FilterCompanyPage : PopupPage
    {
        ProductGroupViewModel productGroupViewModel;
        SearchResultCompanyViewModel _searchResultCompanyViewModel;
        public event EventHandler ConfirmFilterEvent;
        SearchFilter _searchFilter;

        /// <summary>
        /// Null unless BindingContext is a FilterCompanyViewModel; the constructor reads it right
        /// after InitializeComponent, so a missing view model throws there.
        /// </summary>
        FilterCompanyViewModel ViewModel => BindingContext as FilterCompanyViewModel;
        public FilterCompanyPage(SearchResultCompanyViewModel searchResultCompanyViewModel, SearchFilter searchFilter)
        {
            InitializeComponent();
            SymetecHelper.TrackEvent("screenViewed.filterCompanyPopup", null);
            productGroupViewModel = new ProductGroupViewModel();
            // When no product groups are filtered, SelectedProductGroups keeps its initial value.
            if (searchFilter.ProductGroupSearch != null)
            {
            ViewModel.SelectedProductGroups = searchFilter.GetSelectedProductGroups(TextResources.LblGroupsSelected);
            }
            _searchResultCompanyViewModel = searchResultCompanyViewModel;
            _searchFilter = searchFilter;
            ViewModel.ResultCount = searchResultCompanyViewModel.CompanyModels.Count;
        }

        async void Tapped(object sender, EventArgs e)
        {
            if (_searchFilter.ProductGroupSearch != null)
            {
            // Joins on Id, so only groups found in both lists get their IsSelected copied.
            var items = _searchFilter.ProductGroupSearch.Join(productGroupViewModel.ProductGroups, filterGroup => filterGroup.Id, shownGroup => shownGroup.Id, (filterGroup, shownGroup) => new { filterGroup, shownGroup });
            foreach (var item in items)
            {
                item.shownGroup.IsSelected = item.filterGroup.IsSelected;
            }
            }
            var productGroupPage = new ProductGroupPage(productGroupViewModel);

            await NavigationService.PushPopupAsync(productGroupPage);

            // Handlers attach after the push has completed, and each tap attaches them to a new
            // page.
            productGroupPage.CancelCallBackEvent += CancelProductGroupCallBack;
            productGroupPage.ConfirmCallBackEvent += ConfirmProductGroupCallBack;
        }

        void CancelProductGroupCallBack(object sender, ProductGroupViewModel e)
        {
            // Pairs groups by index, so both lists must keep the same order, and e's list must be
            // no longer than the local one.
            for (int i = 0; i < e.ProductGroups.Count; i++)
            {
                productGroupViewModel.ProductGroups[i].IsSelected = e.ProductGroups[i].IsSelected;
            }
        }

        async void ConfirmCallBack(object sender, EventArgs e)
        {
            ViewModel.ResultCount = await _searchResultCompanyViewModel.Refresh(false);
        }

        async void ConfirmProductGroupCallBack(object sender, EventArgs e)
        {
            ViewModel.SelectedProductGroups = productGroupViewModel.GetSelectedProductGroups();
            // _searchFilter is the caller's object, so the new selection applies to the next
            // Refresh.
            _searchFilter.ProductGroupSearch = productGroupViewModel.selectedProductGroups;
            ViewModel.ResultCount = await _searchResultCompanyViewModel.Refresh(false);
        }

        async void OnCancelButtonClicked(object sender, EventArgs e)
        {
            await NavigationService.PopPopupAsync();
        }

        async void OnOKButtonClicked(object sender, EventArgs e)
        {
            // Raised before the pop, so handlers run while this popup is still shown.
            ConfirmFilterEvent?.Invoke(this, EventArgs.Empty);
            await NavigationService.PopPopupAsync();
        }
    }
}
