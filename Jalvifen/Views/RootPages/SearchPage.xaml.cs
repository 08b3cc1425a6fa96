/*
 * Search tab page that gathers filter choices (color, availability months, product groups, company
 * type) into the bound SearchViewModel's SearchFilter and opens result pages that share that view
 * model. The color, availability and product group choices are made in popups whose confirm and
 * cancel events write back into the filter or into view models held by this page. OnTabAppeared
 * creates those view models, and this must happen before the availability or product group popup
 * opens, because they are passed into it. OnAppearing resets the filter to the text search alone
 * and refreshes.
 */
using Acr.UserDialogs;
using System;
using System.Linq;
using Jalvifen.Model;
using Jalvifen.ViewModels;
using Jalvifen.Views.DetailPages;
using Jalvifen.Views.Interfaces;
using Jalvifen.Views.PopupPages;
using Xamarin.Forms;
using Rg.Plugins.Popup.Extensions;
using Jalvifen.Utils;
using System.Threading.Tasks;

namespace Jalvifen.Views.RootPages
{
    public partial class SearchPage : ContentPage, IDataPage
    {
        /// <summary>
        /// Created once and reused, so month selections persist between popup openings.
        /// </summary>
        private AvailabilityViewModel availabilityViewModel;
        private ProductGroupViewModel productGroupViewModel;
        /// <summary>
        /// Replaced by a new popup on each availability tap.
        /// </summary>
        private AvailabilityPage pagina;

        /// <summary>
        /// Null when the BindingContext is not a SearchViewModel; most handlers dereference it
        /// without a check.
        /// </summary>
        private SearchViewModel ViewModel => BindingContext as SearchViewModel;

        public SearchPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The title is set only when a root navigation page exists; the view models are created
        /// only when null, so later calls keep the user's earlier selections.
        /// </summary>
        public void OnTabAppeared()
        {
            if (App.RootNavigationPage != null)
            {
                App.Mainpage.Title = TextResources.LblSearch;
            }
            if (availabilityViewModel == null)
            {
                availabilityViewModel = new AvailabilityViewModel();
            }
            if (productGroupViewModel == null)
            {
                productGroupViewModel = new ProductGroupViewModel();
            }
        }

        /// <summary>
        /// Each appearance swaps in a fresh filter that keeps only the text search. For example, a
        /// filter with text "rose" and a picked color becomes one with just "rose", so color,
        /// availability, product group and company type choices are dropped before Refresh reloads.
        /// </summary>
        protected override async void OnAppearing()
        {
            string textSearch = string.Empty;
            if(ViewModel?.SearchFilter!=null)
            {
                textSearch = ViewModel.SearchFilter.TextSearch;
            }
            ViewModel.SearchFilter = new SearchFilter { TextSearch = textSearch };
            await ViewModel.Refresh();
        }

        #region Page stuff (tapping, selecting etc)

        /// <summary>
        /// The ColorSelect handler is attached after the popup has been pushed.
        /// </summary>
        private async void Color_Search_Tapped(object sender, EventArgs e)
        {
            var colorPage = new ColorsPage();
            await NavigationService.PushPopupAsync(colorPage);
            colorPage.ColorSelect += SetSelectedColor;
        }

        private async void Availability_Search_Tapped(object sender, EventArgs e)
        {
            pagina = new AvailabilityPage(availabilityViewModel);
            await NavigationService.PushPopupAsync(pagina);
            pagina.CancelCallBackEvent += CancelCallBack;
            pagina.ConfirmCallBackEvent += ConfirmCallBack;
        }

        /// <summary>
        /// Builds the RGB filter from the picked components, opens the results, then closes every
        /// open popup, including the color popup.
        /// </summary>
        private async void SetSelectedColor(object sender, ColorPickedEventsArgs e)
        {
            ViewModel.SearchFilter.ColorSearch = new ColorSearchRGB { Red = e.R, Green = e.G, Blue = e.B };

            await NavigationService.PushAsync(new SearchResultPage(ViewModel));
            await NavigationService.PopAllPopupAsync();
        }

        /// <summary>
        /// Copies IsSelected flags by index from the popup's model into the page's model. The count
        /// of e.Months bounds the loop, so both lists must line up by position; for example, 12
        /// months copy indices 0 to 11.
        /// </summary>
        private void CancelCallBack(object sender, AvailabilityViewModel e)
        {
            for (var i = 0; i < e.Months.Count; i++)
            {
                availabilityViewModel.Months[i].IsSelected = e.Months[i].IsSelected;
            }
        }

        /// <summary>
        /// Same positional copy as for months, applied to product groups.
        /// </summary>
        private void CancelProductGroupCallBack(object sender, ProductGroupViewModel e)
        {
            for (var i = 0; i < e.ProductGroups.Count; i++)
            {
                productGroupViewModel.ProductGroups[i].IsSelected = e.ProductGroups[i].IsSelected;
            }
        }

        private async void ConfirmCallBack(object sender, EventArgs e)
        {
            // All twelve months go in order, as the search reads them by position; an empty
            // selection still opens the result page.
            ViewModel.SearchFilter.AvailabilitySearch = availabilityViewModel.Months.ToList();

            await NavigationService.PushAsync(new SearchResultPage(ViewModel));
        }

        private async void ConfirmProductGroupCallBack(object sender, EventArgs e)
        {
            ViewModel.SelectedProductGroups = productGroupViewModel.GetSelectedProductGroups();
            // The filter takes the view model's selectedProductGroups field, not the value
            // returned on the previous line.
            ViewModel.SearchFilter.ProductGroupSearch = productGroupViewModel.selectedProductGroups;
            await NavigationService.PushAsync(new SearchResultPage(ViewModel));
        }

        /// <summary>
        /// Nothing to reload here; the completed task satisfies IDataPage.
        /// </summary>
        public Task Reload()
        {
            return Task.CompletedTask;
        }

        #endregion

        private async void ProductGroup_Search_Tapped(object sender, EventArgs e)
        {
            ProductGroupPage productGroupPage = new ProductGroupPage(productGroupViewModel);
            // Pushed through the page's own Navigation, while the other popups go through
            // NavigationService.
            await Navigation.PushPopupAsync(productGroupPage);
            productGroupPage.CancelCallBackEvent += CancelProductGroupCallBack;
            productGroupPage.ConfirmCallBackEvent += ConfirmProductGroupCallBack;
        }

        private void btnSearchResult_Clicked(object sender, EventArgs e)
        {
            // The view model is passed only when color products exist. Otherwise a result page
            // without it is opened.
            if (ViewModel.ColorProducts.Any())
            {
                NavigationService.PushAsync(new SearchResultPage(ViewModel));
            } else { 
                NavigationService.PushAsync(new SearchResultPage());
                }            
        }

        private void LvProducts_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // If the item is not an ITypedMenuItem, the as-cast yields null and Navigate throws.
            // That exception, like any other, goes to App.HandleException with true.
            try
            {
                (e.Item as ITypedMenuItem).Navigate();
            }
            catch (Exception ex)
            {
                App.HandleException(ex, true);
            }
        }

        private void company_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Same handling as the product list taps.
            try
            {
                (e.Item as ITypedMenuItem).Navigate();
            }
            catch (Exception ex)
            {
                App.HandleException(ex, true);
            }
        }

        private async void ShowMoreProducts_Clicked(object sender, EventArgs e)
        {
            await NavigationService.PushAsync(new SearchResultPage(ViewModel));
        }

        private async void ShowMoreGrowers_Clicked(object sender, EventArgs e)
        {
            // Growers are loaded behind a loading dialog only when GrowerModels is empty. The page
            // is then given AllGrowerModels.
            if (!ViewModel.GrowerModels.Any())
            {
                using (UserDialogs.Instance.Loading())
                {
                    await ViewModel.LoadAllGrowers();
                }
            }
            ViewModel.SearchFilter.CompanyType = CompanyType.Grower;
            await NavigationService.PushAsync(new SearchResultCompanyPage(ViewModel, ViewModel.AllGrowerModels));
        }

        private async void ShowMoreBreeders_Clicked(object sender, EventArgs e)
        {
            // Mirrors the grower flow: load only when BreederModels is empty, then pass
            // AllBreederModels.
            if (!ViewModel.BreederModels.Any())
            {
                using (UserDialogs.Instance.Loading())
                {
                    await ViewModel.LoadAllBreeders();
                }
            }
            ViewModel.SearchFilter.CompanyType = CompanyType.Breeder;
            await NavigationService.PushAsync(new SearchResultCompanyPage(ViewModel, ViewModel.AllBreederModels));
        }

        private async void Grower_Search_Tapped(object sender, EventArgs e)
        {
            // The company type must be set before the push so the company page searches for
            // growers.
            ViewModel.SearchFilter.CompanyType = CompanyType.Grower;
            await NavigationService.PushAsync(new SearchResultCompanyPage(ViewModel));
        }

        private async void Breeder_Search_Tapped(object sender, EventArgs e)
        {
            // The company type must be set before the push so the company page searches for
            // breeders.
            ViewModel.SearchFilter.CompanyType = CompanyType.Breeder;
            await NavigationService.PushAsync(new SearchResultCompanyPage(ViewModel));
        }
    }
}
