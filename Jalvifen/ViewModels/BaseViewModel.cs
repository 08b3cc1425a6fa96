/*
 * Holds the state and behaviour that every view model in the app shares, and runs the app's update
 * check. Bindable properties are kept in a dictionary keyed by property name, and any change to
 * them raises PropertyChanged. AutoCheckForUpdates is the entry point: either it syncs the data
 * area named by a tapped notification and opens the matching page through OpenHomePage, or it
 * calls CheckForUpdates. CheckForUpdates compares server mutation times and record counts with the
 * local database and, if they differ, shows the refresh popup. The static IsCheckingForUpdates
 * flag stops checks from overlapping across all view models.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Jalvifen.Database.Repository;
using Jalvifen.Model;
using Jalvifen.Model.Sync;
using Jalvifen.Services;
using Jalvifen.Services.Service;
using Jalvifen.Utils;
using Jalvifen.Views.DetailPages;
using Jalvifen.Views.PopupPages;
using Xamarin.Forms;

namespace Jalvifen.ViewModels
{
    /// <summary>
    /// Derived view models inherit property change notification and the static update-check
    /// helpers; constructing any of them may also start the location service.
    /// </summary>
    public abstract class BaseViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Shared by every view model instance. Only AutoCheckForUpdates sets or clears it;
        /// CheckForUpdates neither reads nor sets it.
        /// </summary>
        public static bool IsCheckingForUpdates;

        /// <summary>
        /// Reads Settings.User on every access, so after a login or logout it returns the current
        /// user without any refresh.
        /// </summary>
        public virtual User User => Settings.User;

        /// <summary>
        /// Backing store for bindable properties, keyed by property name; GetValue and SetValue are
        /// its only readers and writers here.
        /// </summary>
        protected Dictionary<string, object> BoundProperties { get; }

	public Page Page { get; set; }
        /// <summary>
        /// A key that was never set reads as default, so IsBusy is false and Title is null until
        /// first assigned.
        /// </summary>
        public bool IsBusy { get => GetValue<bool>("IsBusy"); set => SetValue("IsBusy", value); }

        public string Title { get => GetValue<string>("Title"); set => SetValue("Title", value); }

        


        /// <summary>
        /// The dictionary is created first because derived constructors may set bound properties as
        /// soon as this returns.
        /// </summary>
        protected BaseViewModel()
        {
            BoundProperties = new Dictionary<string, object>();
            if (Settings.IsLoggedIn)
            {
                // The location service starts only for a logged-in user who has synced at least
                // once; the argument is true when running on iOS.
                if (Settings.User.LastSyncDateTime != null)
                {
                    App.StartLocationService(Device.RuntimePlatform == Device.iOS);
                }
            }
        }

        /// <summary>
        /// A non-null notificationModelId means a notification was tapped; null means a routine
        /// background check.
        /// </summary>
        public static async Task AutoCheckForUpdates(int? notificationModelId = null, bool showUpToDateReport = true)
        {
            // Set only when this call raises the shared flag, so an early return, or a tap while
            // another check runs, leaves the running check's flag alone.
            var raisedFlag = false;
            try
            {
                if (!Connections.InternetAvailable)
                {
                    return;
                }

                // Only background checks are dropped while a check or sync is in progress; a
                // notification tap always goes ahead.
                if (!notificationModelId.HasValue)
                {
                    if (IsCheckingForUpdates || RefreshViewModel.IsSyncing)
                    {
                        return;
                    }
                }

                // If another check already holds the flag, raisedFlag stays false, so the finally
                // block leaves the flag for that check to clear.
                raisedFlag = !IsCheckingForUpdates;
                IsCheckingForUpdates = true;

                if (notificationModelId != null)
                {
                    var notification = await NotificationRepository.GetOneById(notificationModelId.Value);
                    // The loading overlay is disposed, and so closed, when the using block ends,
                    // before OpenHomePage runs.
                    using (UserDialogs.Instance.Loading(maskType: null))
                    {
                        // Connectivity is checked again here because the repository lookup above
                        // was awaited; if the network dropped, no sync runs but the page is still
                        // opened from local data.
                        if (Connections.InternetAvailable)
                        {
                            // A type other than "C", "P" or "B" triggers no sync, and OpenHomePage
                            // then opens nothing; a missing record triggers none either, and
                            // OpenHomePage says to sync first.
                            if (notification?.NotificationType == NotificationType.Campaign)
                            {
                                await new RefreshViewModel().Sync(SyncMode.Campaign);
                            } else if (notification?.NotificationType == NotificationType.Product)
                            {
                                await new RefreshViewModel().Sync(SyncMode.Product);
                            }
                            else if (notification?.NotificationType == NotificationType.Company)
                            {
                                await new RefreshViewModel().Sync(SyncMode.Company);
                            }
                        }
                    }
                    // OpenHomePage is async void and not awaited, so a flag this call raised is
                    // cleared before the page opens, and its exceptions do not reach this try.
                    OpenHomePage(notification);
                }
                else
                {
                    if (Settings.IsLoggedIn)
                    {
                        // Runs when the user has turned update checks on, or has never synced.
                        // Because showLoadingUi is false, CheckForUpdates shows neither its
                        // loading overlay nor its up-to-date toast on this path.
                        if (Settings.User.AppSettings.CheckForUpdates || Settings.User.LastSyncDateTime == null)
                        {                            
                            await CheckForUpdates(false, showUpToDateReport);              
                        }
                    }
                }
            }
            finally
            {
                if (raisedFlag)
                {
                    IsCheckingForUpdates = false;
                }
            }
        }

        /// <summary>
        /// Being async void, callers cannot await it, and exceptions thrown after its first await
        /// are not passed back to them. A null notification and a missing target record both show
        /// the same sync-first alert.
        /// </summary>
        public static async void OpenHomePage(NotificationModel notification)
        {
            if (notification == null)
            {
                await DialogService.DisplayAlert(TextResources.LblHomeCampaignDetails, TextResources.ErrSyncFirst, TextResources.BtnOk);
                return;
            }

            switch (notification.NotificationType)
            {
                case NotificationType.Campaign:
                    // CampaignId is the key for the lookup. Items are sorted ascending by
                    // SequenceNumber, so a lower number is picked first.
                    var allItems = (await HomepageItemRepository.GetCampaignHomepageItems((notification.CampaignId))).OrderBy(g => g.SequenceNumber);
                    //default to the first item with a sequence number
                    var item = allItems.Where(g => g.SequenceNumber != 0).ElementAtOrDefault(0);
                    //fall back
                    if (item == null)
                    {
                        //no sequenced item, select first
                        item = allItems.FirstOrDefault();
                    }

                    //if nothing found
                    if (item == null)
                    {
                        await DialogService.DisplayAlert(TextResources.LblHomeCampaignDetails, TextResources.ErrSyncFirst, TextResources.BtnOk);
                        //not sync'ed or deleted
                        return;
                    }

                    SymetecHelper.TrackEvent("notificationEvent.tapped", new Dictionary<string, object>() { { "notificationType", "C" }, { "sequenceNumber",  item.SequenceNumber }, { "homepageItemTitle", item.HeaderTitle } });

                    await NavigationService.PushAsync(new HomeCampaignDetailPage(new HomeCampaignDetailViewModel(item)));
                    break;
                case NotificationType.Company:
                    // For company notifications the CampaignId field holds the company's
                    // JalvifenId.
                    var company = await CompanyRepository.GetOneByJalvifenId(notification.CampaignId);

                    if (company == null)
                    {
                        await DialogService.DisplayAlert(TextResources.LblHomeCampaignDetails, TextResources.ErrSyncFirst, TextResources.BtnOk);
                        //not sync'ed or deleted
                        return;
                    }

                    SymetecHelper.TrackEvent("notificationEvent.tapped", new Dictionary<string, object>() { { "notificationType", "Company" }, { "Naam", company.Name }, { "jalvifenId", company.JalvifenId } });

                    await NavigationService.PushAsync(new CompanyDetailPageNoSwipe(new CompanyDetailViewModel(company)));


                    break;
                case NotificationType.Product:
                    var productId = notification.CampaignId;
                    // For product notifications CampaignId holds the product's JalvifenId. The
                    // repository takes a list, so the id is wrapped as a one-element list, and
                    // only the first result is used.
                    var productModels = await ProductRepository.GetByJalvifenId(new List<string>() { productId });

                    var product = productModels?.FirstOrDefault();

                    if (product == null)
                    {
                        await DialogService.DisplayAlert(TextResources.LblHomeCampaignDetails, TextResources.ErrSyncFirst, TextResources.BtnOk);
                        //not sync'ed or deleted
                        return;
                    }

                    SymetecHelper.TrackEvent("notificationEvent.tapped", new Dictionary<string, object>() { { "notificationType", "P" }, { "Naam", product.Name }, { "vbnCode", product.VbnCode }, { "jalvifenId", product.JalvifenId } });

                    await NavigationService.PushAsync(new ProductDetailPageNoSwipe(new ProductDetailViewModel(product)));
                    // For any notification type other than the three handled cases, the switch
                    // falls through and opens nothing, with no alert.
                    break;
            }
        }

        /// <summary>
        /// Called with defaults from user actions, and with showLoadingUi false from
        /// AutoCheckForUpdates. It returns without any message when no user is logged in.
        /// </summary>
        public static async Task CheckForUpdates(bool showLoadingUi = true, bool showUpToDateReport = true)
        {
            #region declaration

            if (!Settings.IsLoggedIn)
            {
                return;
            }

            // The authenticated client is fetched before the try block, so an exception here
            // reaches the caller rather than the handlers below.
            var httpClient = await BaseService.GetAuthenticatedHttpClient();

            #endregion

            try
            {
                if (!Connections.InternetAvailable)
                {
                    await DialogService.DisplayAlert(TextResources.LblInternet, TextResources.MsgInternetRequired,
                        TextResources.BtnOk);
                    return;
                }

                // A user who has never synced needs an update, so the mutation list is not fetched
                // and every check below is skipped.
                var updateAvailable = Settings.User.LastSyncDateTime == null;

                var updateModels = new List<UpdateModel>();

                if (!updateAvailable)
                {
                  
                    // The two branches do the same work; the only difference is whether the
                    // black-masked loading overlay is shown while the list downloads.
                    if (showLoadingUi)
                    {
                        using (UserDialogs.Instance.Loading(maskType: MaskType.Black))
                        {
                            updateModels = await SyncService.GetMutationList(httpClient);
                            if (Settings.User.LastSyncDateTime != null)
                            {
                                updateAvailable = await IsUpdateAvailable(updateModels);
                            }
                        }
                    } else
                    {
                        updateModels = await SyncService.GetMutationList(httpClient);
                        if (Settings.User.LastSyncDateTime != null)
                        {
                            updateAvailable = await IsUpdateAvailable(updateModels);
                        }
                    }
                }

                // Each count check runs only while no update has been found, so the first table
                // that reports one ends the chain and later tables are never queried. The checks
                // run in the order written.
                if (!updateAvailable)
                {
                    updateAvailable = await IsCountDiscrepancyPositive<AssetLabelModel>(updateModels);
                    }

                if (!updateAvailable)
                {
                    updateAvailable = await IsCountDiscrepancyPositive<AssetModel>(updateModels);
                }

                if (!updateAvailable)
                {
                    updateAvailable = await IsCountDiscrepancyPositive<AssetTypeModel>(updateModels);
                }

                if (!updateAvailable)
                {
                    updateAvailable = await IsCountDiscrepancyPositive<AvailabilityTypeModel>(updateModels);
                }

                if (!updateAvailable)
                {
                    updateAvailable = await IsCountDiscrepancyPositive<CompanyAssetModel>(updateModels);
                }

                if (!updateAvailable)
                {
                    updateAvailable = await IsCountDiscrepancyPositive<CompanyModel>(updateModels);
                }

                if (!updateAvailable)
                {
                    updateAvailable = await IsCountDiscrepancyPositive<CompanyProductModel>(updateModels);
                }

                if (!updateAvailable)
                {
                    updateAvailable = await IsCountDiscrepancyPositive<CountryModel>(updateModels);
                }

                if (!updateAvailable)
                {
                    updateAvailable = await IsCountDiscrepancyPositive<FlowerCareAssetModel>(updateModels);
                }

                if (!updateAvailable)
                {
                    updateAvailable = await IsCountDiscrepancyPositive<FlowerCareModel>(updateModels);
                }

                if (!updateAvailable)
                {
                    updateAvailable = await IsCountDiscrepancyPositive<HomepageItemHomepageSetModel>(updateModels);
                }

                if (!updateAvailable)
                {
                    updateAvailable = await IsCountDiscrepancyPositive<HomepageItemModel>(updateModels);
                }

                if (!updateAvailable)
                {
                    updateAvailable = await IsCountDiscrepancyPositive<HomepageItemTypeModel>(updateModels);
                }

                if (!updateAvailable)
                {
                    updateAvailable = await IsCountDiscrepancyPositive<HomepageSetModel>(updateModels);
                }

                if (!updateAvailable)
                {
                    updateAvailable = await IsCountDiscrepancyPositive<KeywordModel>(updateModels);
                }

                if (!updateAvailable)
                {
                    updateAvailable = await IsCountDiscrepancyPositive<ProductAssetModel>(updateModels);
                }

                if (!updateAvailable)
                {
                    updateAvailable = await IsCountDiscrepancyPositive<ProductAttributeModel>(updateModels);
                }

                if (!updateAvailable)
                {
                    updateAvailable = await IsCountDiscrepancyPositive<ProductColorModel>(updateModels);
                }

                if (!updateAvailable)
                {
                    updateAvailable = await IsCountDiscrepancyPositive<ProductFlowerCareModel>(updateModels);
                }

                if (!updateAvailable)
                {
                    updateAvailable = await IsCountDiscrepancyPositive<ProductGroupModel>(updateModels);
                }

                if (!updateAvailable)
                {
                    updateAvailable = await IsCountDiscrepancyPositive<ProductGroupProductModel>(updateModels);
                }

                if (!updateAvailable)
                {
                    updateAvailable = await IsCountDiscrepancyPositive<ProductKeywordModel>(updateModels);
                }

                if (!updateAvailable)
                {
                    updateAvailable = await IsCountDiscrepancyPositive<ProductModel>(updateModels);
                }

                if (!updateAvailable)
                {
                    updateAvailable = await IsCountDiscrepancyPositive<TrendingColorsModel>(updateModels);
                }

                if (!updateAvailable)
                {
                    updateAvailable = await IsCountDiscrepancyPositive<TrendingColorsModel>(updateModels);
                }

                // The refresh popup is pushed whenever any check above found an update. The toast
                // below appears only when both flags are true.
                if (updateAvailable)
                {
                    await NavigationService.PushPopupAsync(new RefreshPage());
                }
                else
                {
                    if (showLoadingUi && showUpToDateReport)
                    {
                        UserDialogs.Instance.Toast(TextResources.LblDataUpToDate, TimeSpan.FromSeconds(1));
                    }
                }
            }
            catch (EncryptionException encryptionException)
            {
                await encryptionException.Handle();
            }

            catch (Exception ex)
            {
                    // The general handler is marshalled to the main thread because the awaits
                    // above may resume on another thread, and App.HandleException is called there
                    // with true.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        App.HandleException(ex, true);
                    });
            }
        }

        /// <summary>
        /// Example: 120 local rows against a server count of 118 returns true; 118 local against
        /// 120 returns false. The server row is matched by the model's type name, for example
        /// "ProductModel".
        /// </summary>
        private static async Task<bool> IsCountDiscrepancyPositive<TModel>(List<UpdateModel> updateModels) where TModel : new()
        {

            var localCount = await SyncRepository.RecordCount<TModel>();
            var modelName = typeof(TModel).Name;

            // Single throws when no row, or more than one row, names this table; the exception
            // ends in the general catch of CheckForUpdates.
            var serverCount = updateModels.Single(u => u.UpdatedTable == modelName).AmountOfRecords;


            return localCount > serverCount;
        }

        /// <summary>
        /// Returns true if the user has never synced. Returns false for a null list. Otherwise
        /// returns true when any table was updated after the last sync.
        /// </summary>
        private static async Task<bool> IsUpdateAvailable(List<UpdateModel> updateModels)
        {
	        if (Settings.User.LastSyncDateTime == null)
	        {
		        return true;
	        }

            if (updateModels == null)
            {
                return false;
            }

            // Rows with a null UpdatedOn are ignored. Example: with the last sync at 10:00, a
            // table updated at 10:05 makes this true; one updated at 09:55 does not.
            return updateModels.Any(t => t.UpdatedOn != null && t.UpdatedOn.Value > Settings.User.LastSyncDateTime.Value);
        }

        /// <summary>
        /// CallerMemberName supplies the calling property's name as the key, so a getter can call
        /// GetValue&lt;T&gt;() without naming it.
        /// </summary>
        protected TValue GetValue<TValue>([CallerMemberName] string key = null)
        {
            if (BoundProperties.ContainsKey(key))
            {
                // The stored object is cast back to TValue, so reading a key with a type other
                // than the one stored throws InvalidCastException.
                return (TValue)BoundProperties[key];
            }
            return default;
        }

        /// <summary>
        /// PropertyChanged is raised on every call, even when the new value equals the old one.
        /// </summary>
        protected void SetValue<TValue>(string key, TValue value)
        {
            BoundProperties[key] = value;
            OnPropertyChanged(key);
        }

        /// <summary>
        /// Calls such as SetValue("Title", value) with a string value bind to the generic (key,
        /// value) overload above, because a string-to-string match is a better fit than
        /// string-to-object. This overload is reached by passing only a value from inside a
        /// property setter.
        /// </summary>
        protected void SetValue(object value, [CallerMemberName] string key = null) => SetValue<object>(key, value);

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The handler is copied by the null-conditional call, so a subscriber that removes itself
        /// in another thread between the check and the invocation does not cause a
        /// NullReferenceException.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
