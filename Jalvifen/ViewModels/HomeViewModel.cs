/*
 * Drives the home screen by building the Items rows from stored homepage items, holding the
 * recently added flowers, and wrapping each flower in a detail view model. A refresh first pulls
 * changed homepage data from SyncService into the local database, but only when rows already
 * exist, a last sync time is set and the internet is available. It then rebuilds Items from the
 * database whether or not the sync ran or failed. Rows take turns between one-item vertical rows
 * and two-item horizontal rows, and their images are fetched in a background task after the rows
 * are built. The search command refills NewFlowers, which then runs LoadDetails.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using Jalvifen.Database.Images;
using Jalvifen.Database.Repository;
using Jalvifen.Model.Sync;
using Jalvifen.Services.Service;
using Jalvifen.Services;
using Jalvifen.Services.Utils;
using Jalvifen.Utils;
using Jalvifen.ViewModels.Home;
using Jalvifen.Views.RootPages;
using Xamarin.Forms;

namespace Jalvifen.ViewModels
{
    public class HomeViewModel : BaseViewModel, IProductViewModel
    {
        public HomeViewModel()
        {
            Title = TextResources.LblHome;
            // Both collections start empty, so Loaded reads false and LoadHomepageItems can clear
            // Items before any load has run.
            Items = new ObservableCollection<HomePageListModel>();
            NewFlowers = new ObservableCollection<RecentlyAddedModel>();
        }

        public ObservableCollection<HomePageListModel> Items
        {
            get => GetValue<ObservableCollection<HomePageListModel>>();
            set => SetValue(value);
        }


        public int SelectedIndex
        {
            get => GetValue<int>();
            set => SetValue(value);
        }

        public ObservableCollection<RecentlyAddedModel> NewFlowers
        {
            get => GetValue<ObservableCollection<RecentlyAddedModel>>();
            set => SetValue(value);
        }

        /// <summary>
        /// Filled only once from NewFlowers, because LoadDetails does nothing while this collection
        /// already has entries; later changes to NewFlowers are not reflected here.
        /// </summary>
        public ObservableCollection<ProductDetailViewModel> DetailViewModels { get; } =
            new ObservableCollection<ProductDetailViewModel>();


        /// <summary>
        /// The command is created on first read and cached in _searchCommand; the search text is
        /// handed to LoadNewFlowers, which ignores it.
        /// </summary>
        public ICommand SearchCommand => _searchCommand ?? (_searchCommand = new Command<string>(async text =>
        {
            await LoadNewFlowers(text);
        }));


        /// <summary>
        /// Adds one ProductDetailViewModel per flower in NewFlowers, but only while
        /// DetailViewModels is empty; clearPassedModels is not read. A loading indicator shows
        /// until the using block ends, and callers cannot await this method.
        /// </summary>
        public async void LoadDetails(bool clearPassedModels = true)
        {
            using (UserDialogs.Instance.Loading())
            {
                if (!DetailViewModels.Any())
                {
                    DetailViewModels.AddRange(NewFlowers.Select(s => new ProductDetailViewModel(s)));
                }
            }
        }

        public bool Loaded
        {
            get => NewFlowers.Any();
        }

        public bool IsRefreshing
        {
            get => GetValue<bool>();
            set => SetValue(value);
        }

        /// <summary>
        /// Cached in _refreshHomePageItemsCommand in the same way as the search command.
        /// </summary>
        public ICommand RefreshHomePageItemsCommand => _refreshHomePageItemsCommand ?? (_refreshHomePageItemsCommand = new Command(async () =>
        {
            await ServerRefreshHomePageItems();
        }));


        public async Task ServerRefreshHomePageItems()
        {
            try
            {
                IsRefreshing = true;
                // Syncing is an incremental update only: with no rows yet, no last sync time or no
                // connection, nothing is fetched and the method just reloads from the database, so
                // on a first launch with Items empty no sync happens.
                if (Items.Any() && Settings.User.LastSyncDateTime != null && Connections.InternetAvailable)
                {
                    var homepageitemhomepagesets =
                        await SyncService.SyncHomepageItemHomepageSets(Settings.User.LastSyncDateTime);
                    // The language is sent as an upper-case two-letter code, for example "EN" when
                    // the current culture is English.
                    var homepageitems = await SyncService.SyncHomepageItemModels(Settings.User.LastSyncDateTime,
                        Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName.ToUpper());
                    var homepageitemtypes =
                        await SyncService.SyncHomepageItemTypeModels(Settings.User.LastSyncDateTime);
                    var homepagesets = await SyncService.SyncHomepageSets(Settings.User.LastSyncDateTime);
                    var assets = await SyncService.SyncAssetModels(Settings.User.LastSyncDateTime,
                        Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName.ToUpper());
                    var assetlabels =
                        await SyncService.SyncAssetLabelModels(Settings.User.LastSyncDateTime,
                            Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName.ToUpper());
                    var assettypes = await SyncService.SyncAssetTypeModels(Settings.User.LastSyncDateTime,
                        Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName.ToUpper());
                    // Of all updated IDs, only those whose UpdatedTable is HomepageItemModel are
                    // passed on to the repository.
                    var ids = (await SyncService.GetIdsList()).Where(i => i.UpdatedTable == nameof(HomepageItemModel));

                    await SyncRepository.InsertHomePageData(homepageitemhomepagesets, homepageitems, homepageitemtypes,
                        homepagesets, assets, assetlabels, assettypes, ids.ToList());
                }
            }
            catch (Exception ex)
            {
                // A sync error is reported on the main thread, and the finally block still reloads
                // the rows.
                Device.BeginInvokeOnMainThread(() => { App.HandleException(ex, true); });
            }
            finally
            {
                // Rows are rebuilt even after a skipped or failed sync, and IsRefreshing stays
                // true until they are.
                await LoadHomepageItems();
                IsRefreshing = false;
            }
        }

        /// <summary>
        /// The ordered homepage items that the rows are built from, with campaign items first.
        /// </summary>
        private List<HomepageItemModel> _homepageItems;
        private ICommand _searchCommand;
        private ICommand _refreshHomePageItemsCommand;

        public async Task LoadHomepageItems()
        {
            Items.Clear();
            try
            {
                _homepageItems = new List<HomepageItemModel>();

                var activeCampaigns = (await NotificationRepository.GetActiveCampaigns()).Select(c => c.CampaignId)
                    .ToList();
                // A campaign may appear in more than one active entry, so Distinct makes each
                // campaign's items get fetched once.
                var activeCampaignsUnique = activeCampaigns.Distinct();

                foreach (var campaignId in activeCampaignsUnique)
                {
                    _homepageItems.AddRange(await HomepageItemRepository.GetCampaignHomepageItems(campaignId));
                }

                var campaignPageNoCampaign = await HomepageItemRepository.GetWithoutCampaign();

                var homePageItems = await HomepageItemRepository.GetAll();
                // Items without a campaign join the full list, and any overlap is dropped by the
                // Id check below.
                homePageItems.AddRange(campaignPageNoCampaign);

                // Non-campaign items follow the campaign items, highest SequenceNumber first and
                // the most recently published first on ties; for example, sequences 5, 5 and 3
                // give the later of the two 5s first, then the other 5, then 3.
                foreach (var homePageItem in homePageItems.OrderByDescending(a => a.SequenceNumber)
                    .ThenByDescending(a => a.PublishedOn).ToList())
                {
                    // Skips items already added from a campaign or listed twice in the combined
                    // list.
                    if (!_homepageItems.Select(g => g.Id).Contains(homePageItem.Id))
                    {
                        _homepageItems.Add(homePageItem);
                    }
                }

                // Drops items with no publish date or one after today; ordering is kept because
                // filtering runs after it.
                _homepageItems = _homepageItems.Where(a => a.PublishedOn != null && a.PublishedOn <= DateTime.Today)
                    .ToList(); // Hide upcoming dates

                // Packing trace for items A to E: vertical [A], horizontal [B, C], vertical [D],
                // horizontal [E]; the last horizontal row may hold one item.
                foreach (var pageItem in _homepageItems)
                {
                    if (Items.Any())
                    {
                        HomePageListModel last = Items.Last();

                        if (last is HorizontalHomePageModel)
                        {
                            if (last.Models.Count == 1)
                            {
                                await PopulateHomePageListModel(last, pageItem);
                            }
                            else
                            {
                                var model = new VerticalHomePageModel();
                                await PopulateHomePageListModel(model, pageItem);
                                Items.Add(model);
                            }
                        }
                        else
                        {
                            HorizontalHomePageModel model = new HorizontalHomePageModel();
                            await PopulateHomePageListModel(model, pageItem);
                            Items.Add(model);
                        }
                    }
                    else
                    {
                        var model = new VerticalHomePageModel();
                        await PopulateHomePageListModel(model, pageItem);
                        Items.Add(model);
                    }
                }

                // Images load in the background without being awaited, so Items is returned before
                // image sources are set. The loop reads a copy of the rows, as a refresh may
                // rebuild Items meanwhile.
                var rows = Items.ToList();
                // The task is not awaited, and its errors are handled inside it.
                _ = Task.Run(async () =>
                {
                    try
                    {
                        foreach (HomePageListModel item in rows)
                        {
                            // ElementAtOrDefault lets one-item rows (vertical rows and a final
                            // short horizontal row) skip the right image.
                            if (item.Models.ElementAtOrDefault(0) != null)
                            {
                                item.ImageSourceLeft = await ImageViewHelper.GetImageSource(item.Models[0].Image);
                            }
                            if (item.Models.ElementAtOrDefault(1) != null)
                            {
                                item.ImageSourceRight = await ImageViewHelper.GetImageSource(item.Models[1].Image);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        await App.HandleExceptionAsync(ex, false);
                    }

                });
            }
            catch (Exception e)
            {
                App.HandleException(e);
            }
            finally
            {
                (Page as HomePage).RebindList();
            }
        }

        /// <summary>
        /// Chooses the horizontal or vertical asset ID by the row's type, looks up its URL, and
        /// appends one model to the row. Lookup errors are swallowed and leave the URL empty.
        /// </summary>
        public async Task PopulateHomePageListModel(HomePageListModel homePageListModel,
            HomepageItemModel homepageItem)
        {
            string url = string.Empty;
            try
            {
                int? assetId = (homePageListModel is HorizontalHomePageModel)
                    ? homepageItem?.HorizontalAssetId
                    : homepageItem?.VerticalAssetId;
                if (assetId.HasValue)
                {
                    url = await AssetRepository.GetHomePageUriById(assetId.Value);
                }
            }
            catch (Exception)
            {
            }

            // Every ".jpg" in the URL becomes ".S.jpg", so "a/b.jpg" becomes "a/b.S.jpg"; an empty
            // URL stays empty.
            homePageListModel.Models.Add(new HomePageDataModel
            {
                Id = homepageItem.HeaderTitle,
                Image = url.Replace(".jpg", ".S.jpg"),
                DataItem = homepageItem
            });
        }

        /// <summary>
        /// text is not used; every call replaces NewFlowers with all recently added flowers.
        /// </summary>
        public virtual async Task LoadNewFlowers(string text = null)
        {
            try
            {
                List<RecentlyAddedModel> recentlyAdded = await RecentlyAddedRepository.Get();

                // Cleared before refilling so repeated searches do not duplicate flowers.
                NewFlowers.Clear();
                recentlyAdded.ForEach(NewFlowers.Add);
                // Runs after the new flowers are added, so the first call fills DetailViewModels
                // from them.
                LoadDetails();
            }
            catch (Exception e)
            {
                App.HandleException(e);
            }
        }

        public void SetSelectedIndex(int index)
        {
            SelectedIndex = index;
        }

    }
}
