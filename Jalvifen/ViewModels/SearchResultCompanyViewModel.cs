/*
 * Builds a list of menu items for companies found by name and company type, optionally narrowed to
 * companies linked to chosen product groups. Each item carries a logo URL and an action that opens
 * a company detail page. Refresh queries both repositories, rebuilds CompanyModels and, through
 * BuildPage, SearchResults. RefreshCommand waits 500 ms before refreshing, so rapid repeated calls
 * run only the last query. The constructor taking a company list builds items directly without
 * searching. Sort, LoadCompanyDetails and SetSelectedCompanyIndex work on lists that are already
 * loaded.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using Jalvifen.Database;
using Jalvifen.Database.Repository;
using Jalvifen.Model.Sync;
using Jalvifen.Services.Service;
using Jalvifen.Services.Utils;
using Jalvifen.Utils;
using Jalvifen.Views;
using Jalvifen.Views.DetailPages;
using Xamarin.Auth;
using Xamarin.Forms;
using MenuItem = Jalvifen.Utils.MenuItem;

namespace Jalvifen.ViewModels
{
    public class SearchResultCompanyViewModel : BaseViewModel, ICompanyViewModel
    {

        public ObservableCollection<IMenuItem> SearchResults { get => GetValue<ObservableCollection<IMenuItem>>(); set => SetValue(value); }
        public SearchViewModel SearchViewModel { get; set; }
        public int SelectedCompanyIndex { get; set; }
        public bool IsFiltered { get => GetValue<bool>();
            set => SetValue(value); }
        public int SelectedSort { get => GetValue<int>();
            set => SetValue(value); }
        public List<CompanyModel> CompanyModels { get; set; } = new List<CompanyModel>();
        public ObservableCollection<CompanyDetailViewModel> DetailCompanyViewModels { get; } = new ObservableCollection<CompanyDetailViewModel>();

        private CancellationTokenSource throttleCts = new CancellationTokenSource();

        public SearchResultCompanyViewModel()
        {
            Title = TextResources.LblSearchResult;
        }

        public SearchResultCompanyViewModel(SearchViewModel searchViewModel, List<CompanyModel> companies) : this()
        {
            SearchViewModel = searchViewModel;

            SearchResults = new ObservableCollection<IMenuItem>();

            CompanyModels = companies;

            foreach (var item in companies)
            {
                var url = "";

                // Blocks on one logo lookup per company in turn, so construction lasts as long as
                // all lookups together; a missing LogoAssetId is passed as 0.
                Task.WaitAll(
                        Task.Run(async () =>
                        {
                            url = await AssetRepository.GetCompanyLogoUri(item.LogoAssetId.GetValueOrDefault());
                        })
                    );

                var result = new MenuItem(
                    item.Name,
                     url,
                    async () =>
                    {
                        using (UserDialogs.Instance.Loading(TextResources.LblLoading))
                        {
                            // A tap while a detail page is already on the navigation stack does
                            // nothing, so repeated taps push no duplicate pages.
                            if (NavigationService.NavigationStack.Any(P => P is CompanyDetailPageNoSwipe))
                            {
                                return;
                            }

                            await NavigationService.PushAsync(new CompanyDetailPageNoSwipe(new CompanyDetailViewModel(await CompanyRepository.GetOneById(item.Id))));
                        }
                    })
                {
                    DataItem = item
                };

                SearchResults.Add(result);

            }
        }

        public SearchResultCompanyViewModel(SearchViewModel searchViewModel) : this()
        {
            SearchResults = new ObservableCollection<IMenuItem>();
            SearchViewModel = searchViewModel;
            // The returned task is not awaited: the constructor returns before the search ends,
            // and Refresh handles its own exceptions.
            Refresh(true);
        }

        /// <summary>
        /// Creates one detail view model per company, in CompanyModels order; call it after Refresh
        /// so it reflects the current results.
        /// </summary>
        public void LoadCompanyDetails()
        {
            DetailCompanyViewModels.Clear();

            DetailCompanyViewModels.AddRange(CompanyModels.Select(s => new CompanyDetailViewModel(s)));
        }

        public void Sort()
        {
            // A SelectedSort of 0 sorts titles ascending and any other value sorts them
            // descending; a new collection is assigned rather than reordered in place.
            if (SelectedSort == 0)
            {
                SearchResults = new ObservableCollection<IMenuItem>(SearchResults.OrderBy(x => x.Title).ToList());
            }
            else
            {
                SearchResults = new ObservableCollection<IMenuItem>(SearchResults.OrderByDescending(x => x.Title).ToList());
            }
        }

        public void SetSelectedCompanyIndex(int index)
        {
            SelectedCompanyIndex = index;
        }

        public ICommand RefreshCommand => new Command(async () => await DelayedQueryForKeyboardTypingSearches().ConfigureAwait(false));

        async Task DelayedQueryForKeyboardTypingSearches()
        {
            try
            {
                // Swaps in a fresh token source and cancels the old one, which cancels a pending
                // delay. Its continuation runs only on completion, so awaiting a cancelled call
                // throws and the empty catch swallows it. Calls at 0 ms and 300 ms give one
                // refresh, at about 800 ms.
                Interlocked.Exchange(ref throttleCts, new CancellationTokenSource()).Cancel();
                await Task.Delay(TimeSpan.FromMilliseconds(500), throttleCts.Token) // wait!
                    .ContinueWith(async task => {
                        // Runs on the synchronization context captured here, so the collections
                        // change on that context.
                        return await Refresh(fillMenuItems: true);
                    }, CancellationToken.None, TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.FromCurrentSynchronizationContext());
            }
            catch
            {

            }
        }

        public async Task<int> Refresh(bool fillMenuItems)
        {
            try
            {
                // Evaluated before an empty product-group list is reset to null below, so an empty
                // but non-null list still sets IsFiltered for this refresh.
                IsFiltered = SearchViewModel.SearchFilter.ProductGroupSearch != null;
                UserDialogs.Instance.ShowLoading();

                CompanyModels.Clear();
                SearchResults.Clear();

                var companyModels = await CompanyRepository.SearchCompanyByName(SearchViewModel.SearchFilter.TextSearch, SearchViewModel.SearchFilter.CompanyType);

                // Any TextSearch other than the empty string, null included, with no name matches
                // ends the search with an empty list.
                if (SearchViewModel.SearchFilter.TextSearch != "")
                {
                    if (!companyModels.Any())
                    {
                        return ReturnEmptyList();
                    }
                }

                // CompanyModels was cleared above, so here it takes all the name matches.
                if (CompanyModels.Count == 0)
                {
                    CompanyModels.AddRange(companyModels);
                }

                if (SearchViewModel.SearchFilter.ProductGroupSearch != null)
                {
                    // An empty selection counts as no filter, and null is written back into the
                    // shared search filter.
                    if (SearchViewModel.SearchFilter.ProductGroupSearch.Count == 0)
                    {
                        SearchViewModel.SearchFilter.ProductGroupSearch = null;
                    }
                }

                var prodGroupCompanyModels = await ProductGroupProductRepository.GetCompanies(SearchViewModel.SearchFilter?.CompanyType, SearchViewModel.SearchFilter.ProductGroupSearch);

                // With a product-group filter, finding no companies in those groups gives an empty
                // result.
                if (SearchViewModel.SearchFilter.ProductGroupSearch != null)
                {
                    if (!prodGroupCompanyModels.Any())
                    {
                        return ReturnEmptyList();
                    }
                }

                if (prodGroupCompanyModels.Any())
                {
                    // Name matches {A,B,C} and group companies {B,C,D} give {B,C}. With no name
                    // matches, the group companies are used only when TextSearch is null or empty.
                    // With no group companies, the name matches stay as they are.
                    if (!CompanyModels.Any())
                    {
                        if (SearchViewModel.SearchFilter.TextSearch == null || SearchViewModel.SearchFilter.TextSearch == string.Empty)
                        {
                            CompanyModels.AddRange(prodGroupCompanyModels);
                        }
                    }
                    else
                    {
                        // A new list is assigned, so references to the previous CompanyModels list
                        // keep the unintersected companies.
                        CompanyModels = CompanyModels.Intersect(prodGroupCompanyModels, new CompanyModelEqualityComparer()).ToList();
                    }
                }

                if (fillMenuItems)
                {
                    BuildPage();
                }

                // Returns the number of companies found; SearchResults is rebuilt only when
                // fillMenuItems is true.
                return CompanyModels.Count;
            }
            catch (Exception ex)
            {
                // The handler is posted to the main thread and the method returns 0 with both
                // lists cleared.
                Device.BeginInvokeOnMainThread(() => {
                    App.HandleException(ex);

                });

                return ReturnEmptyList();
            }
            finally
            {
                UserDialogs.Instance.HideLoading();
            }
        }

        /// <summary>
        /// Clears both lists and returns 0; BuildPage adds nothing to the empty list. Loading is
        /// hidden here and again in Refresh's finally block.
        /// </summary>
        private int ReturnEmptyList()
        {
            CompanyModels.Clear();
            SearchResults.Clear();

            BuildPage();

            UserDialogs.Instance.HideLoading();
            return CompanyModels.Count;
        }

        /// <summary>
        /// Appends to SearchResults without clearing it, so callers clear it first. Each company
        /// blocks on its own logo lookup.
        /// </summary>
        private void BuildPage()
        {
            foreach (var item in CompanyModels)
            {
                var url = "";

                Task.WaitAll(
                                Task.Run(async () =>
                                {
                                    url = await AssetRepository.GetCompanyLogoUri(item.LogoAssetId.GetValueOrDefault());
                                })
                            );

                SearchResults.Add(new MenuItem(
                        item.Name,
                         url,
                        async () =>
                        {
                            using (UserDialogs.Instance.Loading(TextResources.LblLoading))
                            {
                                if (NavigationService.NavigationStack.Any(P => P is CompanyDetailPageNoSwipe))
                                {
                                    return;
                                }

                                await NavigationService.PushAsync(new CompanyDetailPageNoSwipe(new CompanyDetailViewModel(await CompanyRepository.GetOneById(item.Id))));
                            }
                        })
                {
                    DataItem = item
                });

            }
        }
    }
}
