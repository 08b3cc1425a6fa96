/*
 * Drives a search screen from the text in SearchFilter. RefreshCommand waits 500 ms after the last
 * keystroke before calling Refresh. Refresh queries the product and company repositories, keeps
 * each full result list, and keeps the first five of each kind. It turns those five into MenuItem
 * entries whose tap pushes a detail page, and derives the show-more and empty flags and the
 * section heights from the counts. ProductModels and GrowerModels hold the latest limited lists,
 * so LoadDetails and LoadCompanyDetails build detail view models from whatever the last Refresh or
 * fill call set.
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
using Jalvifen.Model.Sync;
using Jalvifen.Services.Utils;
using Jalvifen.Utils;
using Jalvifen.Views;
using MenuItem = Jalvifen.Utils.MenuItem;
using Jalvifen.Views.DetailPages;
using Stormlion.PhotoBrowser;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SearchFilter = Jalvifen.Model.SearchFilter;

namespace Jalvifen.ViewModels
{
    public class SearchViewModel : BaseViewModel, IProductViewModel, ICompanyViewModel
    {
        public SearchFilter SearchFilter
        {
            get => GetValue<SearchFilter>();
            set => SetValue(value);
        }


        public int SelectedIndex { get; set; }
        public int SelectedCompanyIndex { get; set; }

        public bool ShowSearchResults
        {
            get => GetValue<bool>();
            set => SetValue(value);
        }

        public bool ShowMoreProducts
        {
            get => GetValue<bool>();
            set => SetValue(value);
        }

        public bool NoProducts
        {
            get => GetValue<bool>();
            set => SetValue(value);
        }

        public bool ShowMoreGrowers
        {
            get => GetValue<bool>();
            set => SetValue(value);
        }

        public bool NoGrowers
        {
            get => GetValue<bool>();
            set => SetValue(value);
        }

        public bool ShowMoreBreeders
        {
            get => GetValue<bool>();
            set => SetValue(value);
        }

        public bool NoBreeders
        {
            get => GetValue<bool>();
            set => SetValue(value);
        }

        public int ProductSearchResultsHeight
        {
            get => GetValue<int>();
            set => SetValue(value);
        }

        public int GrowerSearchResultsHeight
        {
            get => GetValue<int>();
            set => SetValue(value);
        }

        public int BreederSearchResultsHeight
        {
            get => GetValue<int>();
            set => SetValue(value);
        }

        public List<ProductModel> ProductSearchResultsLimited
        {
            get => GetValue<List<ProductModel>>();
            set => SetValue(value);
        }

        public List<CompanyModel> BreederSearchResultsLimited
        {
            get => GetValue<List<CompanyModel>>();
            set => SetValue(value);
        }

        public List<CompanyModel> GrowerSearchResultsLimited
        {
            get => GetValue<List<CompanyModel>>();
            set => SetValue(value);
        }

        /// <summary>
        /// Each kind keeps three things: menu items for at most five results, the models behind
        /// those items (the Models list), and every match from the query (the All list), which
        /// feeds the counts and can be replaced by LoadAllGrowers or LoadAllBreeders.
        /// </summary>
        public ObservableCollection<IMenuItem> ProductSearchResults { get; } = new ObservableCollection<IMenuItem>();
        public List<ProductModel> ProductModels = new List<ProductModel>();
        public List<ProductModel> AllProductModels = new List<ProductModel>();

        public ObservableCollection<IMenuItem> BreederSearchResults { get; } = new ObservableCollection<IMenuItem>();
        public List<CompanyModel> BreederModels = new List<CompanyModel>();
        public List<CompanyModel> AllBreederModels = new List<CompanyModel>();

        public ObservableCollection<IMenuItem> GrowerSearchResults { get; } = new ObservableCollection<IMenuItem>();
        public List<CompanyModel> GrowerModels = new List<CompanyModel>();
        public List<CompanyModel> AllGrowerModels = new List<CompanyModel>();

        public List<ProductModel> ColorProducts { get; set; }

        /// <summary>
        /// A new Command is built on each read, and every execution goes through the debounce
        /// instead of calling Refresh directly.
        /// </summary>
        public ICommand RefreshCommand => new Command(async () => await DelayedQueryForKeyboardTypingSearches().ConfigureAwait(false));

        /// <summary>
        /// Holds the token source of the one pending delayed refresh; it is replaced on every
        /// trigger, so only the latest delay can complete.
        /// </summary>
        private CancellationTokenSource throttleCts = new CancellationTokenSource();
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
        public ObservableCollection<ProductDetailViewModel> DetailViewModels { get; } = new ObservableCollection<ProductDetailViewModel>();
        public ObservableCollection<CompanyDetailViewModel> DetailCompanyViewModels { get; } = new ObservableCollection<CompanyDetailViewModel>();

        public SearchViewModel()
        {
            ShowSearchResults = false;
            ColorProducts = new List<ProductModel>();
            Title = TextResources.LblSearch;
        }

        private async Task DelayedQueryForKeyboardTypingSearches()
        {
            try
            {
                // Installs a fresh source and cancels the previous one in one step, so an earlier
                // pending delay ends cancelled and its Refresh never runs; typing "ros" within 500
                // ms cancels the waits for "r" and "ro" and refreshes once, for "ros".
                Interlocked.Exchange(
                    ref throttleCts, new CancellationTokenSource()).Cancel();

                // A cancelled delay skips the continuation (OnlyOnRanToCompletion) and the awaited
                // cancellation exception is swallowed below; Refresh runs on the captured UI
                // context because it updates bound collections, and its failure is reported.
                await Task.Delay(TimeSpan.FromMilliseconds(500), throttleCts.Token) // THROTTLE TIME IN MS
                    .ContinueWith(
                        async task => await Refresh(),
                        CancellationToken.None,
                        TaskContinuationOptions.OnlyOnRanToCompletion,
                        TaskScheduler.FromCurrentSynchronizationContext()).Unwrap();
            }
            catch (TaskCanceledException)
            {
                // ignored
            }
            catch (Exception ex)
            {
                App.HandleException(ex);
            }
        }

        /// <summary>
        /// Reads SearchFilter.TextSearch.Length directly, so SearchFilter and its TextSearch must
        /// be set before this runs.
        /// </summary>
        public async Task Refresh()
        {
            // The results area is shown for any non-empty text even though queries start at three
            // characters; "ro" shows the area with emptied lists.
            ShowSearchResults = SearchFilter.TextSearch.Length > 0;
            // For one or two characters only the three menu collections are cleared; the limited
            // and All lists, flags and heights keep their previous values.
            if (SearchFilter.TextSearch.Length <= 2)
            {
                ProductSearchResults.Clear();
                BreederSearchResults.Clear();
                GrowerSearchResults.Clear();
               
                return;
            }

            // Load Products
            AllProductModels = await ProductRepository.SearchName(SearchFilter.TextSearch);
           
            // Only the first five products become menu items; the full count still decides
            // ShowMoreProducts and NoProducts.
            ProductSearchResultsLimited = AllProductModels.Take(5).ToList();
            FillProductSearchResults(ProductSearchResultsLimited);
            
            ShowMoreProducts = AllProductModels.Count > 5;
            NoProducts = AllProductModels.Count == 0;
            // 64 per shown row plus 35, e.g. three products give 64*3+35 = 227 and no products
            // give 35.
            ProductSearchResultsHeight = 64 * ProductSearchResultsLimited.Count + 35;
            
            // Load Breeders & Growers
            var companySearchResults = await CompanyRepository.SearchName(SearchFilter.TextSearch);
            
            // Breeders and growers come from a single company query split by IsBreeder and
            // IsGrower, so a company with both flags appears in both sections.
            BreederSearchResultsLimited = companySearchResults.Where(c => c.IsBreeder).Take(5).ToList();
            BreederModels = BreederSearchResultsLimited;
            AllBreederModels = companySearchResults.Where(c => c.IsBreeder).ToList();
            // Awaited because a logo URI is fetched for each company before its item is added.
            await FillCompanySearchResults(BreederSearchResultsLimited, BreederSearchResults);
            ShowMoreBreeders = companySearchResults.Where(c => c.IsBreeder).Count() > 5;
            NoBreeders = companySearchResults.Where(c => c.IsBreeder).Count() == 0;
            // The same row formula with 30 added instead of 35: five breeders give 64*5+30 = 350.
            BreederSearchResultsHeight = 64 * BreederSearchResultsLimited.Count + 30;
            ShowMoreBreeders = true;
            
            GrowerSearchResultsLimited = companySearchResults.Where(c => c.IsGrower).Take(5).ToList();
            // LoadCompanyDetails builds from this list, so company detail pages cover only the at
            // most five shown growers.
            GrowerModels = GrowerSearchResultsLimited;
            AllGrowerModels = companySearchResults.Where(c => c.IsGrower).ToList();
            await FillCompanySearchResults(GrowerSearchResultsLimited, GrowerSearchResults);
            ShowMoreGrowers = companySearchResults.Where(c => c.IsGrower).Count() > 5;
            NoGrowers = companySearchResults.Where(c => c.IsGrower).Count() == 0;
            GrowerSearchResultsHeight = 64 * GrowerSearchResultsLimited.Count + 30;
            ShowMoreGrowers = true;

            // The event reports the full match counts, not the at most five items shown.
            SymetecHelper.TrackEvent("searchEvent.searchbar",
                new Dictionary<string, object>
                {
                    { "searchquery", SearchFilter.TextSearch },
                    { "page", "SearchPage" },
                    { "resultCountProducts", AllProductModels.Count },
                    { "resultCountBreeders", companySearchResults.Count(c => c.IsBreeder) },
                    { "resultCountGrowers", companySearchResults.Count(c => c.IsGrower) }
                });

            
        }

        /// <summary>
        /// Replaces the grower list with every grower regardless of the search text; the next
        /// Refresh overwrites it with search matches again.
        /// </summary>
        public async Task LoadAllGrowers()
        {
            AllGrowerModels = await CompanyRepository.GetAllGrowers();
        }
        
        public async Task LoadAllBreeders()
        {
            AllBreederModels = await CompanyRepository.GetAllBreeders();
        }

        /// <summary>
        /// Clears the target first, so it holds only the given companies; items are added in input
        /// order because each logo lookup is awaited before the next company.
        /// </summary>
        public async Task FillCompanySearchResults(List<CompanyModel> companies, ObservableCollection<IMenuItem> resultItems)
        {
            resultItems.Clear();
            foreach (var item in companies)
            {
                // A company without a LogoAssetId is looked up with 0.
                var thumbnail = await AssetRepository.GetCompanyLogoUri(item.LogoAssetId.GetValueOrDefault());
                resultItems.Add(new MenuItem(item.Name, thumbnail, async () =>
                {
                    // The loading dialog stays up until the push finishes and is disposed when the
                    // using block ends, including on the early return.
                    using (UserDialogs.Instance.Loading(TextResources.LblLoading))
                    {
                        // Ignores the tap if a company detail page is already anywhere on the
                        // stack, so repeated taps cannot stack a second one.
                        if (NavigationService.NavigationStack.Any(P => P is CompanyDetailPageNoSwipe))

                            return;
                        // The company is fetched again by Id at tap time rather than opened from
                        // the search result model.
                        await NavigationService.PushAsync(new CompanyDetailPageNoSwipe(
                            new CompanyDetailViewModel(await CompanyRepository.GetOneById(item.Id))));
                    }
                })
                {
                    // Keeps the model on the item so the view can reach it alongside the name and
                    // thumbnail.
                    DataItem = item
                });
            }
        }

        public void SetSelectedCompanyIndex(int index)
        {
            SelectedCompanyIndex = index;
        }

        /// <summary>
        /// Also sets ProductModels, the list the tap handlers search, so it must stay in step with
        /// the items built here.
        /// </summary>
        public void FillProductSearchResults(List<ProductModel> products)
        {
            ProductSearchResults.Clear();
            ProductModels = products;
            products.ForEach(p =>
            {
                ProductSearchResults.Add(new MenuItem(
                    p.Name,
                    p.Thumbnail,
                    async () =>
                    {
                        using (UserDialogs.Instance.Loading(TextResources.LblLoading))
                        {
                            // As with companies, a tap does nothing while a product detail page is
                            // on the stack.
                            if (NavigationService.NavigationStack.Any(P => P is ProductDetailPageNoSwipe))
                                return;
                            // The product is looked up in ProductModels at tap time, which is the
                            // list from the latest fill; Single needs exactly one entry with that
                            // Id.
                            await NavigationService.PushAsync(new ProductDetailPageNoSwipe(
                                new ProductDetailViewModel(
                                    ProductModels.Single(
                                        d => d.Id == p.Id))));
                        }
                    })
                {
                    DataItem = p
                });
            });
        }


        /// <summary>
        /// Appends one detail view model per entry of ProductModels without clearing
        /// DetailViewModels, so each call adds another set.
        /// </summary>
        public void LoadDetails(bool clearPassedModels)
        {
            DetailViewModels.AddRange(ProductModels
                .Select(s => new ProductDetailViewModel(s)));
        }

        public void SetSelectedIndex(int index)
        {
            SelectedIndex = index;
        }

        /// <summary>
        /// Appends from GrowerModels only; breeders get no detail view models here.
        /// </summary>
        public void LoadCompanyDetails()
        {
            DetailCompanyViewModels.AddRange(GrowerModels
                .Select(s => new CompanyDetailViewModel(s)));
        }
    }
}
