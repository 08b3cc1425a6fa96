/*
 * Downloads product, company, asset and homepage tables from the server into the local database
 * behind a refresh popup, with progress, cancelling and retries. Sync picks the tables for a
 * SyncMode and, in full mode only, first fetches per-table update times so unchanged tables can be
 * skipped. It downloads each table through DoSync, or through the paged SyncProducten loop for
 * products, then hands every list to SyncRepository.InsertData in one call. Progress is one shared
 * 0-to-1 value that rises once per table step, and a full sync only inserts once all its steps
 * have run. The static IsSyncing flag keeps two syncs from overlapping, the per-instance cancel
 * flag set by CancelCommand is checked between steps, and Sync's finally block disposes the
 * client, clears both flags, closes popups and resets the app.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Jalvifen.Database.Repository;
using Jalvifen.Database;
using Jalvifen.Model;
using Acr.UserDialogs;
using System.Collections.Generic;
using System.Net.Http;
using System.Linq;
using Jalvifen.Services;
using Jalvifen.Model.Sync;
using Jalvifen.Services.Service;
using Jalvifen.Services.Utils;
using Jalvifen.Utils;

namespace Jalvifen.ViewModels
{
    /// <summary>
    /// One instance backs one refresh popup; the sync flag is static and shared by all instances,
    /// while the cancel flag belongs to the instance.
    /// </summary>
    public class RefreshViewModel : BasePopupViewModel
    {
        /// <summary>
        /// Number of failures that ends a download: the failure that brings the count to this value
        /// throws SyncRetryFailedException. So a DoSync step makes at most five calls, and the
        /// product download stops after five failures in total across all of its pages.
        /// </summary>
        public const int MaxRetrySyncUntilFailure = 5;
        /// <summary>
        /// Products asked for per request in SyncProducten; each next request starts at the number
        /// of products already collected.
        /// </summary>
        private const int ApiPageSize = 1000;

        /// <summary>
        /// Fraction of the product download done, 0 to 1. Setting it always shows the product
        /// progress bar, so code that hides the bar must set this first.
        /// </summary>
        public double ProductSyncProgress
        {
            get => GetValue<double>();
            set
            {
                SetValue(value);

                ProductSyncProgressVisible = true;
            }
        }

        /// <summary>
        /// Text form of ProductSyncProgress, such as "40%" for 0.4; SyncProducten empties it when
        /// the product download ends.
        /// </summary>
        public string SyncProgressPercentage
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        public bool ProductSyncProgressVisible
        {
            get => GetValue<bool>();
            set => SetValue(value);
        }

        public RefreshViewModel()
        {
            Title = TextResources.LblNewData;
        }

        /// <summary>
        /// Downloads the tables chosen by syncMode and stores them. All covers every table and also
        /// fetches update times and the id list. Campaign adds the homepage tables, Product adds
        /// the product tables and Company the company table, with two tables shared by Product and
        /// Company, and the three asset tables run in every mode.
        /// </summary>
        public async Task Sync(SyncMode syncMode)
        {
            // Returns without touching the flag or the popups, so the sync already running stays
            // the only one whose finally resets them.
            if (IsSyncing)
            {
                return;
            }

            IsSyncing = true;

            // Created before the try block, passed to every download and disposed once in finally.
            var httpClient = await BaseService.GetAuthenticatedHttpClient();

            try
            {
                // _cancelRequested is a plain flag set by CancelCommand. It is checked only
                // between steps, so a request that is already running finishes first and its
                // result is then dropped.
                if (_cancelRequested)
                {
                    return;
                }

                // Each table step then adds 0.04 through IncrementSyncProgress.
                SyncProgress = 0;

                SymetecHelper.TrackEvent("dataSync.started");

                // Two-letter language of the current thread's culture in upper case, such as "EN"
                // for an English culture, passed to the services that take a language code.
                var languageCode = Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName.ToUpper();
                // Without a stored time a fixed early date is used, so any table time later than
                // it counts as changed and the services receive it as the since-time.
                var lastSyncDateTime = Settings.User.LastSyncDateTime ?? new DateTime(1800, 1, 1);
                // Captured before any download starts; it becomes the stored sync time only at the
                // end of an uncancelled full sync.
                var newLastSyncDateTime = DateTime.Now;

                List<UpdateModel> updateModels;

                // Only a full sync fetches per-table update times. Other modes use an empty list,
                // so every SingleOrDefault below yields null and every table step of that mode
                // downloads.
                if (syncMode == SyncMode.All)
                {
                    updateModels = await SyncService.GetMutationList(httpClient);
                }
                else
                {
                    updateModels = new List<UpdateModel>();
                }

                if (updateModels == null)
                {
                    // Unexpected situation, log error
                    App.HandleException(new Exception("updateModels was null on RefreshModel line 86"), false);
                    // The return still runs the finally block, which clears the flags, closes
                    // popups and resets the app.
                    return;
                }

                if (_cancelRequested)
                {
                    return;
                }

                // One list per table, all handed to InsertData at the end; a table whose step is
                // skipped or that lies outside the mode stays an empty list.
                List<ProductModel> products = new List<ProductModel>();
                var productAttributes = new List<ProductAttributeModel>();
                var productkeywords = new List<ProductKeywordModel>();
                var keywords = new List<KeywordModel>();
                var productgroups = new List<ProductGroupModel>();
                var productgroupproducts = new List<ProductGroupProductModel>();
                var productcolors = new List<ProductColorModel>();
                var assets = new List<AssetModel>();
                var assetlabels = new List<AssetLabelModel>();
                var assettypes = new List<AssetTypeModel>();
                var availabilitytypes = new List<AvailabilityTypeModel>();
                var countries = new List<CountryModel>();
                var flowercare = new List<FlowerCareModel>();
                var productflowercare = new List<ProductFlowerCareModel>();
                var companies = new List<CompanyModel>();
                var companyassets = new List<CompanyAssetModel>();
                var productassets = new List<ProductAssetModel>();
                var flowercareassets = new List<FlowerCareAssetModel>();
                var companyproducts = new List<CompanyProductModel>();
                var trendingcolors = new List<TrendingColorsModel>();
                var homepageitems = new List<HomepageItemModel>();
                var homepageitemtypes = new List<HomepageItemTypeModel>();
                var homepagesets = new List<HomepageSetModel>();
                var homepagesetitems = new List<HomepageItemHomepageSetModel>();

                List<UpdateModel> primaryKeys = new List<UpdateModel>();

                // Afbeeldingen
                var assetUpdate = updateModels.SingleOrDefault(a => a.UpdatedTable == nameof(AssetModel));

                // Each step follows the same pattern: find the table's update entry, run DoSync,
                // which skips the download when that entry's time is not after lastSyncDateTime,
                // then stop if a cancel was requested.
                assets = await DoSync(
                    async () => await SyncService.SyncAssetModels(lastSyncDateTime, languageCode, httpClient),
                    TextResources.LblSyncingAssets,
                    assetUpdate,
                    lastSyncDateTime
                );

                if (_cancelRequested)
                {
                    return;
                }

                // SingleOrDefault throws if the mutation list holds two entries for the same
                // table; that exception ends in the general catch below.
                var assetLabelUpdate = updateModels.SingleOrDefault(a => a.UpdatedTable == nameof(AssetLabelModel));
                assetlabels = await DoSync(
                    async () => await SyncService.SyncAssetLabelModels(lastSyncDateTime, languageCode, httpClient),
                    TextResources.LblSyncingAssets,
                    assetLabelUpdate,
                    lastSyncDateTime
                );

                if (_cancelRequested)
                {
                    return;
                }

                var assetTypeUpdate = updateModels.SingleOrDefault(a => a.UpdatedTable == nameof(AssetTypeModel));
                assettypes = await DoSync(
                    async () => await SyncService.SyncAssetTypeModels(lastSyncDateTime, languageCode, httpClient),
                    TextResources.LblSyncingAssets,
                    assetTypeUpdate,
                    lastSyncDateTime
                );

                if (_cancelRequested)
                {
                    return;
                }

                // Homepage tables run only in All and Campaign modes, as four steps adding 0.16 of
                // progress.
                if (syncMode == SyncMode.All || syncMode == SyncMode.Campaign)
                {
                    var homepageItemTypeUpdate = updateModels.SingleOrDefault(a => a.UpdatedTable == nameof(HomepageItemTypeModel));
                    homepageitemtypes = await DoSync(
                        async () => await SyncService.SyncHomepageItemTypeModels(lastSyncDateTime, httpClient),
                        TextResources.LblSyncingHomePage,
                        homepageItemTypeUpdate,
                        lastSyncDateTime
                    );

                    if (_cancelRequested)
                    {
                        return;
                    }

                    var homepageItemHomepageSetUpdate = updateModels.SingleOrDefault(a => a.UpdatedTable == nameof(HomepageItemHomepageSetModel));
                    homepagesetitems = await DoSync(
                        async () => await SyncService.SyncHomepageItemHomepageSets(lastSyncDateTime, httpClient),
                        TextResources.LblSyncingHomePage,
                        homepageItemHomepageSetUpdate,
                        lastSyncDateTime
                    );

                    if (_cancelRequested)
                    {
                        return;
                    }

                    var homepageSetUpdate = updateModels.SingleOrDefault(a => a.UpdatedTable == nameof(HomepageSetModel));
                    homepagesets = await DoSync(
                        async () => await SyncService.SyncHomepageSets(lastSyncDateTime, httpClient),
                        TextResources.LblSyncingHomePage,
                        homepageSetUpdate,
                        lastSyncDateTime
                    );

                    if (_cancelRequested)
                    {
                        return;
                    }

                    var homepageItemUpdate = updateModels.SingleOrDefault(a => a.UpdatedTable == nameof(HomepageItemModel));
                    homepageitems = await DoSync(
                        async () => await SyncService.SyncHomepageItemModels(lastSyncDateTime, languageCode, httpClient),
                        TextResources.LblSyncingHomePage,
                        homepageItemUpdate,
                        lastSyncDateTime
                    );
                }

                if (_cancelRequested)
                {
                    return;
                }

                if (syncMode == SyncMode.All || syncMode == SyncMode.Product)
                {
                    UpdateModel productUpdate = updateModels.SingleOrDefault(a => a.UpdatedTable == nameof(ProductModel));
                    // Same skip rule as DoSync: download when there is no entry, no time, or a
                    // time after the last sync. Both branches add one step, so a full sync's
                    // progress still reaches 1.
                    if (productUpdate?.UpdatedOn == null || productUpdate.UpdatedOn > lastSyncDateTime)
                    {
                        // products is filled in place by SyncProducten and later passed to
                        // InsertData.
                        await SyncProducten(products, lastSyncDateTime, languageCode, httpClient);
                        IncrementSyncProgress();
                    }
                    else
                    {
                        IncrementSyncProgress();
                    }

                    if (_cancelRequested)
                    {
                        return;
                    }

                    var productAttributeUpdate = updateModels.SingleOrDefault(a => a.UpdatedTable == nameof(ProductAttributeModel));

                    productAttributes = await DoSync(
                        async () => await SyncService.SyncProductAttributes(lastSyncDateTime, languageCode, httpClient),
                        TextResources.LblSyncingProductAttributes,
                        productAttributeUpdate,
                        lastSyncDateTime
                    );

                    if (_cancelRequested)
                    {
                        return;
                    }

                    var flowerCareUpdate = updateModels.SingleOrDefault(a => a.UpdatedTable == nameof(FlowerCareModel));

                    flowercare = await DoSync(
                        async () => await SyncService.SyncFlowercareModels(lastSyncDateTime, languageCode, httpClient),
                        TextResources.LblSyncingFlowercare,
                        flowerCareUpdate,
                        lastSyncDateTime
                    );

                    if (_cancelRequested)
                    {
                        return;
                    }

                    var productFlowerCareUpdate = updateModels.SingleOrDefault(a => a.UpdatedTable == nameof(ProductFlowerCareModel));

                    productflowercare = await DoSync(
                        async () => await SyncService.SyncProductFlowerCareModels(lastSyncDateTime, httpClient),
                        TextResources.LblSyncingFlowercare,
                        productFlowerCareUpdate,
                        lastSyncDateTime
                    );

                    if (_cancelRequested)
                    {
                        return;
                    }

                    var productAssetUpdate = updateModels.SingleOrDefault(a => a.UpdatedTable == nameof(ProductAssetModel));

                    productassets = await DoSync(
                        async () => await SyncService.SyncProductAssetsModels(lastSyncDateTime, httpClient),
                        TextResources.LblSyncingProducts,
                        productAssetUpdate,
                        lastSyncDateTime
                    );
                }

                if (_cancelRequested)
                {
                    return;
                }

                // These two tables are shared by the Product and Company modes as well as All.
                if (syncMode == SyncMode.All || syncMode == SyncMode.Product || syncMode == SyncMode.Company)
                {
                    var flowerCareAssetUpdate = updateModels.SingleOrDefault(a => a.UpdatedTable == nameof(FlowerCareAssetModel));

                    flowercareassets = await DoSync(
                        async () => await SyncService.SyncFlowerCareAssetModels(lastSyncDateTime, httpClient),
                        TextResources.LblSyncingBreeders,
                        flowerCareAssetUpdate,
                        lastSyncDateTime
                    );

                    if (_cancelRequested)
                    {
                        return;
                    }

                    var companyProductUpdate = updateModels.SingleOrDefault(a => a.UpdatedTable == nameof(CompanyProductModel));

                    companyproducts = await DoSync(
                        async () => await SyncService.SyncCompanyProductModels(lastSyncDateTime, httpClient),
                        TextResources.LblSyncingProducts,
                        companyProductUpdate,
                        lastSyncDateTime
                    );
                }

                if (_cancelRequested)
                {
                    return;
                }

                if (syncMode == SyncMode.All || syncMode == SyncMode.Company)
                {
                    var companyUpdate = updateModels.SingleOrDefault(a => a.UpdatedTable == nameof(CompanyModel));
                    companies = await DoSync(
                        async () => await SyncService.SyncCompanyModels(lastSyncDateTime, httpClient),
                        TextResources.LblSyncingBreeders,
                        companyUpdate,
                        lastSyncDateTime
                    );
                }

                if (_cancelRequested)
                {
                    return;
                }

                if (syncMode == SyncMode.All)
                {
                    // Single, unlike the SingleOrDefault calls above, throws when the full-sync
                    // mutation list has no entry or several entries for the table; the exception
                    // reaches the general catch, which removes the local database.
                    var productKeywordUpdate = updateModels.Single(a => a.UpdatedTable == nameof(ProductKeywordModel));

                    productkeywords = await DoSync(
                        async () => await SyncService.SyncProductKeywordModels(lastSyncDateTime, httpClient),
                        TextResources.LblSyncingProducts,
                        productKeywordUpdate,
                        lastSyncDateTime
                    );

                    if (_cancelRequested)
                    {
                        return;
                    }

                    var keywordUpdate = updateModels.Single(a => a.UpdatedTable == nameof(KeywordModel));

                    keywords = await DoSync(
                        async () => await SyncService.SyncKeywordModels(lastSyncDateTime, languageCode, httpClient),
                        TextResources.LblSyncingProducts,
                        keywordUpdate,
                        lastSyncDateTime
                    );

                    if (_cancelRequested)
                    {
                        return;
                    }

                    var productGroupUpdate = updateModels.Single(a => a.UpdatedTable == nameof(ProductGroupModel));

                    productgroups = await DoSync(
                        async () => await SyncService.SyncProductGroupModels(lastSyncDateTime, languageCode, httpClient),
                        TextResources.LblSyncingProductgroups,
                        productGroupUpdate,
                        lastSyncDateTime
                    );

                    if (_cancelRequested)
                    {
                        return;
                    }

                    var productGroupProductUpdate = updateModels.Single(a => a.UpdatedTable == nameof(ProductGroupProductModel));

                    productgroupproducts = await DoSync(
                        async () => await SyncService.SyncProductGroupProductsModels(lastSyncDateTime, languageCode, httpClient),
                        TextResources.LblSyncingProductgroups,
                        productGroupProductUpdate,
                        lastSyncDateTime
                    );

                    if (_cancelRequested)
                    {
                        return;
                    }

                    var productColorUpdate = updateModels.Single(a => a.UpdatedTable == nameof(ProductColorModel));

                    productcolors = await DoSync(
                        async () => await SyncService.SyncProductColorModels(lastSyncDateTime, languageCode, httpClient),
                        TextResources.LblSyncingProductColors,
                        productColorUpdate,
                        lastSyncDateTime
                    );

                    if (_cancelRequested)
                    {
                        return;
                    }

                    var availabilityTypeUpdate = updateModels.Single(a => a.UpdatedTable == nameof(AvailabilityTypeModel));

                    availabilitytypes = await DoSync(
                        async () => await SyncService.SyncAvailabilityTypeModels(lastSyncDateTime, languageCode, httpClient),
                        TextResources.LblSyncingAvailability,
                        availabilityTypeUpdate,
                        lastSyncDateTime
                    );

                    if (_cancelRequested)
                    {
                        return;
                    }

                    var countryUpdate = updateModels.Single(a => a.UpdatedTable == nameof(CountryModel));
                    countries = await DoSync(
                        async () => await SyncService.SyncCountryModels(lastSyncDateTime, languageCode, httpClient),
                        TextResources.LblSyncingCountries,
                        countryUpdate,
                        lastSyncDateTime
                    );

                    if (_cancelRequested)
                    {
                        return;
                    }

                    var companyAssetUpdate = updateModels.Single(a => a.UpdatedTable == nameof(CompanyAssetModel));
                    companyassets = await DoSync(
                        async () => await SyncService.SyncCompanyAssetModels(lastSyncDateTime, httpClient),
                        TextResources.LblSyncingBreeders,
                        companyAssetUpdate,
                        lastSyncDateTime
                    );

                    if (_cancelRequested)
                    {
                        return;
                    }

                    var trendingColorsUpdate = updateModels.Single(a => a.UpdatedTable == nameof(TrendingColorsModel));
                    trendingcolors = await DoSync(
                        async () => await SyncService.SyncTrendingColorsModels(lastSyncDateTime, httpClient),
                        TextResources.LblSyncingProducts,
                        trendingColorsUpdate,
                        lastSyncDateTime
                    );
                }

                // No update entry is passed, so DoSync always downloads the id list, and this step
                // makes the 25th increment of a full sync.
                if (syncMode == SyncMode.All)
                {
                    // Ververs lijst met id's
                    primaryKeys = await DoSync(
                        async () => await SyncService.GetIdsList(),
                        TextResources.LblSyncingDeletedItems
                    );
                }

                // Runs in every mode before the final cancel check.
                await SyncRepository.CleanUpCachedImages();

                if (_cancelRequested)
                {
                    return;
                }

                // A full sync has 25 steps of 0.04: 3 asset, 4 homepage, 5 product, 2 shared, 1
                // company, 9 full-only and the id list. Convert.ToInt32 rounds, so a sum slightly
                // off 1.0 from floating error still gives 1. Other modes run fewer steps (Product:
                // 3 + 5 + 2 = 10, giving 0.4), so they pass on the mode test instead.
                if (Convert.ToInt32(SyncProgress) == 1 || syncMode != SyncMode.All)
                {
                    SyncProgressText = TextResources.LblInsertingData;

                    if (_cancelRequested == false)
                    {
                        await SyncRepository.InsertData(
                            products,
                            productAttributes,
                            productkeywords,
                            keywords,
                            productgroups,
                            productgroupproducts,
                            productcolors,
                            assets,
                            assetlabels,
                            assettypes,
                            availabilitytypes,
                            countries,
                            flowercare,
                            productflowercare,
                            homepagesetitems,
                            homepagesets,
                            homepageitems,
                            homepageitemtypes,
                            companies,
                            companyassets,
                            flowercareassets,
                            companyproducts,
                            productassets,
                            trendingcolors,
                            primaryKeys
                        );
                    }

                    // Set to 1 so the bar shows complete in every mode, not only after a full
                    // sync.
                    SyncProgress = 1;

                    var userSettings = Settings.User;

                    // Only an uncancelled full sync moves the stored time. Partial modes skip
                    // tables, so moving it then would let a later full sync treat changes to those
                    // tables as already fetched.
                    if (syncMode == SyncMode.All && !_cancelRequested)
                    {
                        userSettings.LastSyncDateTime = newLastSyncDateTime;
                    }

                    // Saved in every mode that reaches this point, with or without a new time.
                    Settings.Save(userSettings);

                    SymetecHelper.TrackEvent("dataSync.completed");

                    UserDialogs.Instance.Toast(TextResources.LblSyncComplete, TimeSpan.FromSeconds(1));
                }
            }
            catch (StoragePermissionNotAcceptedException exception)
            {
                // A refused storage permission is reported and shown but, unlike the general
                // catch, keeps the local database.
                App.HandleException(new Exception(TextResources.ErrStorageDenied), false);
                // A sync started without the popup (an opened notification's) has no Page, so the
                // main page shows the alert.
                await (Page ?? Application.Current.MainPage).DisplayAlert(TextResources.LblError, TextResources.ErrStorageDenied, TextResources.BtnOk);
            }
            catch (EncryptionException encryptionException)
            {
                // Encryption failures are left to the exception's own Handle method; this block
                // keeps the database and shows no alert itself.
                await encryptionException.Handle();
            }
            catch (Exception exception)
            {
                // Every other failure lands here, including SyncRetryFailedException from a step,
                // the exceptions of Single and SingleOrDefault, and errors from InsertData.
                SymetecHelper.TrackEvent("dataSync.failed");

                // Remove local storage
                await BaseRepository.RemoveDatabase();

                App.HandleException(exception, false);
                await (Page ?? Application.Current.MainPage).DisplayAlert(TextResources.LblError, ErrorHandler.GetErrorMessage(exception), TextResources.BtnOk);
            }
            finally
            {
                // The same client served every step, so it is disposed only once the whole run is
                // over.
                httpClient.Dispose();

                // Clearing the flag here limits a cancel to the run it stopped. A cancel pressed
                // while no sync runs stays set until the next Sync, which then stops at its first
                // check.
                _cancelRequested = false;

                // Make sure to always reset when the process is terminated. Otherwise the app might break.
                try
                {
                    IsSyncing = false;
                    await NavigationService.PopAllPopupAsync();
                }
                catch
                {
                    // ignored
                }

                // Runs after every sync that got past the client creation, including early returns
                // and failures.
                App.Instance.Reset();
            }
        }

        /// <summary>
        /// Downloads products page by page into products, asking for ApiPageSize from skip =
        /// products.Count each time, until a page comes back empty. With 2500 records, requests at
        /// skip 0, 1000 and 2000 return 1000, 1000 and 500, the request at skip 2500 returns none,
        /// and the loop ends.
        /// </summary>
        private async Task SyncProducten(List<ProductModel> products, DateTime lastSyncDateTime, string languageCode, HttpClient httpClient = null)
        {
            SyncProgressText = TextResources.LblSyncingProducts;

            // Total record count, used only as the denominator of the progress fraction.
            var productCount = await SyncService.SyncProductModelCount(lastSyncDateTime);
            // Counts failures over the whole product download and is never reset, so five failures
            // end it whether they hit one page or several.
            int productenRetryCount = 0;
            List<ProductModel> resultProducten = new List<ProductModel>();
            // When a page fails, this forces another pass through the loop so the request is
            // retried there.
            bool enterLoopAnyway = false;

            // The first page is fetched outside the loop; a failure here counts toward the retry
            // limit and forces one loop pass that asks for the same page again.
            try
            {
                ProductSyncProgress = 0;
                SyncProgressPercentage = $"0%";
                SyncProgressText = TextResources.LblSyncingProducts ?? "";
                resultProducten = await SyncService.SyncProductModels(
                            skip: products.Count,
                            take: ApiPageSize,
                            lastSyncDateTime,
                            languageCode: languageCode,
                            httpClient: httpClient);

            }
            catch (Exception)
            {
                productenRetryCount++;
                enterLoopAnyway = true;
            }

            // Continues while the last page had items or a failed request must be repeated; an
            // empty page with no failure ends the download.
            while (resultProducten.Any() || enterLoopAnyway)
            {
                // Do not enter loop next time
                enterLoopAnyway = false;

                // Adding the page before the next request makes products.Count the skip for that
                // request.
                products.AddRange(resultProducten);

                try
                {
                    // Products collected over the reported total: 1000 of 2500 gives 0.4 and
                    // "40%".
                    ProductSyncProgress = products.Count.Get<double>() / productCount.AmountOfRecords.Get<double>();
                    SyncProgressPercentage = $"{Convert.ToInt32(ProductSyncProgress * 100)}%";
                    SyncProgressText = TextResources.LblSyncingProducts ?? "";

                    resultProducten = await SyncService.SyncProductModels(
                        skip: products.Count,
                        take: ApiPageSize,
                        lastSyncDateTime,
                        languageCode: languageCode,
                        httpClient: httpClient);
                }
                catch (Exception exception)
                {
                    productenRetryCount++;

                    // The count rises by one per failure, so the first four failures retry and the
                    // fifth throws, counting a failure of the first request too.
                    if (productenRetryCount == MaxRetrySyncUntilFailure)
                    {
                        throw new SyncRetryFailedException(typeof(ProductModel), exception);
                    }

                    // The failed page is asked for again, and the page before it is not added twice.
                    resultProducten = new List<ProductModel>();
                    enterLoopAnyway = true;
                }
            }

            // The fraction must be reset before the bar is hidden, because its setter shows the
            // bar again.
            ProductSyncProgress = 0;
            ProductSyncProgressVisible = false;
            SyncProgressPercentage = string.Empty;
        }

        /// <summary>
        /// Runs one table download with retries and returns its list. The call is skipped (break,
        /// empty list) when updateModel has a time not after lastSyncDateTime. Otherwise it repeats
        /// until it gets a list, a cancel is requested, or the fifth exception throws
        /// SyncRetryFailedException; three failures then a list returns that list after four calls.
        /// A skipped or cancelled step yields an empty list.
        /// </summary>
        private async Task<List<T>> DoSync<T>(Func<Task<List<T>>> function, string syncProgressText, UpdateModel updateModel = null, DateTime? lastSyncDateTime = null)
        {
            SyncProgressText = syncProgressText;
            int retryCount = 0;
            List<T> result = null;

            while (result == null && !_cancelRequested)
            {
                // Comparing with a null lastSyncDateTime gives false; only the id-list call passes
                // no time, and it passes no updateModel either, so it always downloads.
                if (updateModel == null || updateModel.UpdatedOn == null || updateModel.UpdatedOn > lastSyncDateTime)
                {
                    try
                    {
                        result = await function();
                    }
                    catch (Exception exception)
                    {
                        retryCount++;

                        if (retryCount == MaxRetrySyncUntilFailure)
                        {
                            throw new SyncRetryFailedException(typeof(T), exception);
                        }
                    }
                }
                else
                {
                    break;
                }
            }

            // Incremented once per DoSync call whether the step downloaded, skipped or was
            // cancelled, so the number of steps per mode stays fixed.
            IncrementSyncProgress();
            return result ?? new List<T>();
        }

        /// <summary>
        /// Each step adds 0.04, one twenty-fifth, matching the 25 steps of a full sync.
        /// </summary>
        private void IncrementSyncProgress()
        {
            SyncProgress += 0.04;
        }

        private ICommand _updateCommand;

        /// <summary>
        /// Created on first read and cached, so every binding gets the same command.
        /// </summary>
        public ICommand UpdateCommand => _updateCommand ?? (_updateCommand = new Command(async () => await Update()));

        /// <summary>
        /// Static, so it is shared by every instance. Update's finally resets it too after a sync
        /// that Update started, covering a throw before Sync's own finally runs.
        /// </summary>
        public static bool IsSyncing { get; internal set; }

        /// <summary>
        /// Updates the data available in the database
        /// </summary>
        public async Task Update()
        {
            // Set once this call starts a sync, so an early return leaves a running sync's flag alone.
            var syncStarted = false;
            try
            {
                // Without a connection nothing starts and no message is shown.
                if (Connections.InternetAvailable == false)
                {
                    return;
                }

                // Sync would return on its own, but returning here keeps syncStarted false, so
                // finally leaves IsSyncing set for the sync already running.
                if (IsSyncing)
                {
                    return;
                }

                IsBusy = true;
                syncStarted = true;
                await Sync(SyncMode.All);
            }
            catch (Exception exception)
            {
                App.HandleException(exception, false);
                // Sync handles its own failures, so this catch sees errors that escape it, such as
                // one from getting the authenticated client before Sync's try block.
                await Page.DisplayAlert(TextResources.LblError, ErrorHandler.GetErrorMessage(exception), TextResources.BtnOk);
            }
            finally
            {
                IsBusy = false;
                if (syncStarted)
                {
                    IsSyncing = false;
                }
            }
        }

        private ICommand _cancelCommand;

        /// <summary>
        /// Per instance, unlike IsSyncing: set by CancelCommand, read between Sync's steps and in
        /// DoSync's retry loop, cleared in Sync's finally.
        /// </summary>
        private bool _cancelRequested;

        /// <summary>
        /// Sets the flag, then closes only the top popup; the sync itself stops at its next check,
        /// and any request already running completes first.
        /// </summary>
        public ICommand CancelCommand => _cancelCommand ?? (_cancelCommand = new Command(async () =>
        {
            _cancelRequested = true;

            SymetecHelper.TrackEvent("dataSync.cancelled");

            await NavigationService.PopPopupAsync();
        }));

        /// <summary>
        /// Overall progress from 0 to 1, set to 0 when Sync starts its steps and to 1 before the
        /// final save.
        /// </summary>
        public double SyncProgress
        {
            get => GetValue<double>();
            set => SetValue(value);
        }

        /// <summary>
        /// Label of the current stage, set by DoSync, SyncProducten and the insert stage.
        /// </summary>
        public string SyncProgressText
        {
            get => GetValue<string>();
            set => SetValue(value);
        }
    }
}
