/*
 * Runs a product search from the filters in SearchViewModel.SearchFilter and shows the matches as
 * a sortable list of menu items. Refresh starts from the name matches and narrows them in a fixed
 * order: color, then availability, then product group. Each active filter is intersected with the
 * set so far, and the search stops with an empty list as soon as a filter finds nothing. BuildPage
 * then turns ProductModels into SearchResults and applies Sort. RefreshCommand debounces repeated
 * triggers so that only the last one within 500 ms runs Refresh, and tapping an item opens a
 * detail page for its product.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using Jalvifen.Database.Repository;
using Jalvifen.Model;
using Jalvifen.Model.Sync;
using Jalvifen.Utils;
using Jalvifen.Views.DetailPages;
using Xamarin.Forms;
using MenuItem = Jalvifen.Utils.MenuItem;
using ProductGroupProductRepository = Jalvifen.Database.ProductGroupProductRepository;

namespace Jalvifen.ViewModels
{
    public class SearchResultViewModel : BaseViewModel, IProductViewModel
    {

        #region Properties

        public ObservableCollection<IMenuItem> SearchResults
        {
            get { return GetValue<ObservableCollection<IMenuItem>>(); }
            set { SetValue(value); }
        }

        public SearchViewModel SearchViewModel { get; set; }

        /// <summary>
        /// Only written through SetSelectedIndex; nothing in this class reads it.
        /// </summary>
        public int SelectedIndex { get; set; }
        
         /// <summary>
         /// Set only by Refresh(false): true when there is search text or any of the color,
         /// availability or product group filters is non-null.
         /// </summary>
         public bool IsFiltered
         {
             get { return GetValue<bool>(); }
             set { SetValue(value); }

         }

        public int SelectedSort
        {
            get { return GetValue<int>(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Refresh may replace this list with a new one when it intersects results, so don't keep a
        /// reference to an earlier instance.
        /// </summary>
        public List<ProductModel> ProductModels { get; set; } = new List<ProductModel>();

        public ObservableCollection<ProductDetailViewModel> DetailViewModels { get; } = new ObservableCollection<ProductDetailViewModel>();

        /// <summary>
        /// The pending debounce delay; each RefreshCommand run swaps in a fresh source and cancels
        /// the previous one.
        /// </summary>
        private CancellationTokenSource throttleCts = new CancellationTokenSource();

        #endregion

        #region Constructor

        public SearchResultViewModel()
        {
            Title = TextResources.LblSearchResult;
        }

        /// <summary>
        /// Wraps an already-known product list. SearchResults stays empty here because LoadDetails
        /// does nothing and no Refresh is started.
        /// </summary>
        public SearchResultViewModel(List<ProductModel> products) : this()
        {
            SearchResults = new ObservableCollection<IMenuItem>();
            SearchViewModel = new SearchViewModel();
            ProductModels = products;
            LoadDetails();
        }

        public SearchResultViewModel(SearchViewModel searchViewModel) : this()
        {
            SearchResults = new ObservableCollection<IMenuItem>();
            SearchViewModel = searchViewModel;
            // The returned task is not awaited, so construction finishes before the search
            // completes; a search that fails is reported when it ends.
            Refresh(true).ContinueWith(task => App.HandleException(task.Exception.InnerException), CancellationToken.None,
                TaskContinuationOptions.OnlyOnFaulted, TaskScheduler.FromCurrentSynchronizationContext());
        }

        #endregion

        #region Methods

        /// <summary>
        /// The meaning of SelectedSort depends on whether a color search is active. With a color
        /// search, 0 sorts by color distance, 1 by title ascending and 2 by title descending;
        /// without one, 0 is ascending and 1 descending. For example, SelectedSort = 1 sorts A to Z
        /// with a color filter but Z to A without one.
        /// </summary>
        public void Sort()
        {
            var titleAscendingIndex = 0;
            var titleDescendingIndex = 1;
            if (SearchViewModel.SearchFilter.ColorSearch != null)
            {
                titleAscendingIndex = 1;
                titleDescendingIndex = 2;
            }

            // Each branch assigns a new collection rather than reordering the existing one; an
            // unmatched index leaves the order unchanged.
            if (SearchViewModel.SearchFilter.ColorSearch != null && SelectedSort == 0)
                SearchResults = new ObservableCollection<IMenuItem>(SearchResults.OrderBy(x => x.Distance).ToList());
            else if (SelectedSort == titleAscendingIndex)
                SearchResults = new ObservableCollection<IMenuItem>(SearchResults.OrderBy(x => x.Title).ToList());
            else if (SelectedSort == titleDescendingIndex)
                SearchResults = new ObservableCollection<IMenuItem>(SearchResults.OrderByDescending(x => x.Title).ToList());
        }

        public void LoadDetails(bool clearPassedModels = true)
        {
            // we are not using details in this viewModel yet.
        }

        public void SetSelectedIndex(int index)
        {
            SelectedIndex = index;
        }

        /// <summary>
        /// A new Command is created each time the property is read; all instances share
        /// throttleCts, so the debounce still spans them.
        /// </summary>
        public ICommand RefreshCommand => new Command(async () => await DelayedQueryForKeyboardTypingSearches().ConfigureAwait(false));

        private async Task DelayedQueryForKeyboardTypingSearches()
        {
            try
            {
                // Installing the new source and cancelling the old one in one exchange means a
                // trigger that arrives during an earlier 500 ms wait cancels that wait. Typing "r"
                // then "o" 200 ms apart runs Refresh once, 500 ms after the "o".
                Interlocked.Exchange(ref throttleCts, new CancellationTokenSource()).Cancel();
                // The continuation runs only if the delay completed and does so on the caller's
                // synchronization context. A cancelled delay leaves the unwrapped task cancelled,
                // so the await throws TaskCanceledException, which is caught below.
                await Task.Delay(TimeSpan.FromMilliseconds(500), throttleCts.Token).ContinueWith(async (task) => { await Refresh(true); },
                    CancellationToken.None,
                    TaskContinuationOptions.OnlyOnRanToCompletion,
                    TaskScheduler.FromCurrentSynchronizationContext()
                ).Unwrap();
            }
            catch (TaskCanceledException)       // So we don't show task cancelled error exception every time.
            {
            }
            catch (Exception ex)
            {
                App.HandleException(ex);
            }
        }

        /// <summary>
        /// Returns the number of matching products. With fillMenuItems false, SearchResults is
        /// cleared but not rebuilt, so only the count and IsFiltered are produced.
        /// </summary>
        public async Task<int> Refresh(bool fillMenuItems)
        {
            if (!fillMenuItems)
            {
                if (SearchViewModel.SearchFilter.TextSearch != string.Empty || SearchViewModel.SearchFilter.ProductGroupSearch != null || SearchViewModel.SearchFilter.ColorSearch != null || SearchViewModel.SearchFilter.AvailabilitySearch != null)
                    IsFiltered = true;
                else
                    IsFiltered = false;
            }

            UserDialogs.Instance.ShowLoading();
            // Both lists are emptied before any query, so the name matches always become the
            // starting set below.
            ProductModels.Clear();
            SearchResults.Clear();

            var nameMatches = await ProductRepository.SearchName(SearchViewModel.SearchFilter.TextSearch);

            // Non-empty text with no name match ends the search at once; the other filters are not
            // consulted.
            if (SearchViewModel.SearchFilter.TextSearch != "")
            {
                if (!nameMatches.Any())
                    return ReturnEmptyList();
            }

            // The color query runs even when ColorSearch is null; its result is only used inside
            // the color block.
            var colorList = await ColorMatchRepository.GetMatches(SearchViewModel.SearchFilter.ColorSearch, 100);
            if (ProductModels.Count == 0)
                ProductModels.AddRange(nameMatches);

            if (SearchViewModel.SearchFilter.ColorSearch != null)
            {
                if (!colorList.Any())
                {
                    SymetecHelper.TrackEvent("searchEvent.color", new Dictionary<string, object>() { { "RGB", $"{SearchViewModel.SearchFilter.ColorSearch.Red}, {SearchViewModel.SearchFilter.ColorSearch.Green}, {SearchViewModel.SearchFilter.ColorSearch.Blue}" }, { "resultsCount", 0 } });
                    return ReturnEmptyList();
                }

                if (colorList.Any())
                {
                    // If nothing is in the set yet and no text was typed, the color matches become
                    // the set. With typed text, an empty set means earlier steps ruled everything
                    // out, so it is not refilled. Otherwise Intersect keeps the items of
                    // ProductModels, in their order, that the comparer finds in the color matches.
                    if (!ProductModels.Any())
                    {
                        if (SearchViewModel.SearchFilter.TextSearch == null || SearchViewModel.SearchFilter.TextSearch == string.Empty)
                            ProductModels.AddRange(colorList);
                    }
                    else
                        ProductModels = ProductModels.Intersect(colorList, new ProductModelEqualityComparer()).ToList();

                    SymetecHelper.TrackEvent("searchEvent.color", new Dictionary<string, object>() { { "RGB", $"{SearchViewModel.SearchFilter.ColorSearch.Red}, {SearchViewModel.SearchFilter.ColorSearch.Green}, {SearchViewModel.SearchFilter.ColorSearch.Blue}" }, { "resultsCount", ProductModels.Count } });
                }
            }


            // An empty month selection is turned into null so it counts as no filter rather than
            // as a filter that matches nothing.
            if (SearchViewModel.SearchFilter.AvailabilitySearch != null)
                if (SearchViewModel.SearchFilter.AvailabilitySearch.Count == 0)
                    SearchViewModel.SearchFilter.AvailabilitySearch = null;

            var availabilityProducts =  await ProductRepository.SearchByAvailability(SearchViewModel.SearchFilter.AvailabilitySearch);
            if (SearchViewModel.SearchFilter.AvailabilitySearch != null)
            {
                if (!availabilityProducts.Any())
                {
                    SymetecHelper.TrackEvent("searchEvent.availability", new Dictionary<string, object>() { { "selectedMonthCount", SearchViewModel.SearchFilter.AvailabilitySearch.Count }, { "months", string.Join(",", SearchViewModel.SearchFilter.AvailabilitySearch.Select(p => p.Description)) }, { "resultsCount", 0 } });
                    return ReturnEmptyList();
                }

                if (availabilityProducts.Any())
                {
                    // Same narrowing rule as for color. For example, 5 name matches of which 2 are
                    // available in the chosen months leave 2 products.
                    if (!ProductModels.Any())
                    {
                        if (SearchViewModel.SearchFilter.TextSearch == null || SearchViewModel.SearchFilter.TextSearch == string.Empty)
                            ProductModels.AddRange(availabilityProducts);
                    }
                    else
                        ProductModels = ProductModels.Intersect(availabilityProducts, new ProductModelEqualityComparer()).ToList();

                    SymetecHelper.TrackEvent("searchEvent.availability", new Dictionary<string, object>() { { "selectedMonthCount", SearchViewModel.SearchFilter.AvailabilitySearch.Count }, { "months", string.Join(",", SearchViewModel.SearchFilter.AvailabilitySearch.Select(p => p.Description)) }, { "resultsCount", ProductModels.Count } });

                }
            }

            // An empty group selection is normalized to null, as for availability.
            if (SearchViewModel.SearchFilter.ProductGroupSearch != null)
                if (SearchViewModel.SearchFilter.ProductGroupSearch.Count == 0)
                    SearchViewModel.SearchFilter.ProductGroupSearch = null;

            var productGroupProducts = await ProductGroupProductRepository.GetProducts(SearchViewModel.SearchFilter.ProductGroupSearch);
            if (SearchViewModel.SearchFilter.ProductGroupSearch != null)
            {
                if (!productGroupProducts.Any())
                {
                    SymetecHelper.TrackEvent("searchEvent.productGroup", new Dictionary<string, object>() { { "selectedProductGroupCount", SearchViewModel.SearchFilter.ProductGroupSearch.Count }, { "productGroups", string.Join(",", SearchViewModel.SearchFilter.ProductGroupSearch.Select(p => p.Name)) }, { "resultsCount", 0 } });
                    return ReturnEmptyList();
                }

                if (productGroupProducts.Any())
                {
                    if (!ProductModels.Any())
                    {
                        if (SearchViewModel.SearchFilter.TextSearch == null || SearchViewModel.SearchFilter.TextSearch == string.Empty)
                            ProductModels.AddRange(productGroupProducts);
                    }
                    else
                        ProductModels = ProductModels.Intersect(productGroupProducts, new ProductModelEqualityComparer()).ToList();

                    SymetecHelper.TrackEvent("searchEvent.productGroup", new Dictionary<string, object>() { { "selectedProductGroupCount", SearchViewModel?.SearchFilter?.ProductGroupSearch?.Count }, { "productGroups", string.Join(",", SearchViewModel?.SearchFilter?.ProductGroupSearch?.Select(p => p.Name)) }, { "resultsCount", ProductModels.Count } });
                }
            }

            // The page is rebuilt only when requested; the loading indicator is hidden on both
            // paths.
            if (fillMenuItems)
                BuildPage();

            UserDialogs.Instance.HideLoading();

            return ProductModels.Count;
        }

        /// <summary>
        /// Every early return in Refresh goes through here, so the loading indicator shown at the
        /// start is hidden and the page shows an empty list. It always returns 0.
        /// </summary>
        private int ReturnEmptyList()
        {
            ProductModels.Clear();
            SearchResults.Clear();
            BuildPage();
            UserDialogs.Instance.HideLoading();
            return ProductModels.Count;
        }

        /// <summary>
        /// Builds one menu item per product in ProductModels order, then applies the current sort.
        /// </summary>
        private void BuildPage()
        {
            var menuElements = new List<IMenuItem>();

            foreach (var productmodel in ProductModels)
            {
                var name = productmodel.Name;
                var thumbnailbytes = productmodel.Thumbnail;

                // Availability results carry their display name and image in ProductName and
                // ProductThumbnail, so those replace Name and Thumbnail.
                var availabilityProduct = productmodel as Database.DerivedModels.VAvailabilityProductModel;
                if (availabilityProduct != null)
                {
                    name = availabilityProduct.ProductName;
                    thumbnailbytes = availabilityProduct.ProductThumbnail;
                }
                
                var productListItem = GetProductListItem(name, thumbnailbytes, productmodel);
                menuElements.Add(productListItem);
            }

            // SearchResults is replaced, not refilled, so Sort works on the freshly built items.
            SearchResults = new ObservableCollection<IMenuItem>(menuElements);
            Sort();
        }

        /// <summary>
        /// DataItem keeps the product on the item, and Distance supplies the key for the
        /// color-distance sort.
        /// </summary>
        private MenuItem GetProductListItem(string name, byte[] thumbnail, ProductModel productmodel)
        {
            return new MenuItem(name, thumbnail, async () =>
            {
                // The loading dialog is disposed at the end of the using block, including on the
                // early return.
                using (UserDialogs.Instance.Loading(TextResources.LblLoading, null, null, true))
                {
                    // A detail page already on the stack blocks another push, so a repeated tap
                    // does not open a second page.
                    if (NavigationService.NavigationStack.Any(P => P is ProductDetailPageNoSwipe))
                        return;

                    // The product is looked up again by Id in ProductModels at tap time. Single
                    // throws unless exactly one entry has that Id.
                    await NavigationService.PushAsync(new ProductDetailPageNoSwipe(new ProductDetailViewModel(ProductModels.Single(s => s.Id == productmodel.Id))));
                }
            }) { DataItem = productmodel, Distance = productmodel.ColorDistance };
        }

        #endregion
    }
}
