/*
 * Sets up the application: the constructor subscribes to unauthorized service responses (local
 * database removed, badge cleared, user logged out), clears the badge when no one is logged in,
 * and builds the first root page through Reset. Reset is the single place that replaces MainPage.
 * It wraps MainPage or LoginPage in a NavigationPage depending on Settings.IsLoggedIn, so
 * RootNavigationPage and Mainpage are recomputed from it on every read. OnStart and OnResume both
 * run Setup, which records the first open, sets the text culture, prepares tables and the badge
 * for a synced user, and on Android starts location tracking. The static error helpers hide the
 * loading dialog, pass the exception to ErrorHandler and always log it.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Jalvifen.Database.Repository;
using Jalvifen.Model;
using Jalvifen.Services;
using Jalvifen.Services.Enums;
using Jalvifen.Services.Service;
using Jalvifen.Services.Service.Error;
using Jalvifen.Services.Utils;
using Jalvifen.Utils;
using Jalvifen.Utils.Interfaces;
using Jalvifen.Utils.Push;
using Jalvifen.ViewModels;
using Jalvifen.Views;
using Jalvifen.Views.Authentication;
using Jalvifen.Views.RootPages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvifen
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App
    {
        #region properties

        public static int ScreenHeight { get; set; }

        public static int ScreenWidth { get; set; }

        public const MaskType LoadingMaskType = MaskType.Black;

        public static Omgeving Omgeving => Omgeving.Production;

        /// <summary>
        /// Null when the current application is not an App or its MainPage is not a NavigationPage;
        /// Mainpage below is also null whenever the root page is the LoginPage.
        /// </summary>
        public static NavigationPage RootNavigationPage => Instance?.MainPage as NavigationPage;

        public static MainPage Mainpage => RootNavigationPage?.RootPage as MainPage;

        public static App Instance => Current as App;

        #endregion

        #region constructors

        public App()
        {
            InitializeComponent();

            AppCenterLogger.Init();
            DLToolkit.Forms.Controls.FlowListView.Init();

            // Subscribe to the error event
            BaseService.UnauthorizedRaised += async (s, a) =>
            {
                // Read before the awaits: a sign-in that succeeds meanwhile is not logged out
                var wasLoggedIn = Settings.IsLoggedIn;
                // Remove data from database
                await BaseRepository.RemoveDatabase();
                // Remove badge
                await CampaignPushNotification.SetBadge(0);

                // If was logged in: log out and reset the app (the current one: an activity
                // started again makes a new App, and each App subscribes)
                if (wasLoggedIn)
                {
                    Settings.Logout();
                    Instance.Reset();
                }
            };

            // With a zero refresh timeout, cached DNS results count as expired at once, so new
            // connections resolve the host again.
            ServicePointManager.DnsRefreshTimeout = 0;

            // Remove badge
            if(!Settings.IsLoggedIn)
                Task.WaitAll(Task.Run(async () => await CampaignPushNotification.SetBadge(0)));

            // Always show the login screen on startup
            Reset();
        }

        /// <summary>
        /// Acts only for a user who has never synced (no LastSyncDateTime); offline it shows an
        /// alert and stops. Otherwise it runs a forced update check. A NullReferenceException, such
        /// as one from a missing user or root page, is swallowed.
        /// </summary>
        public async void ForceFirstDownload()
        {
            try
            {
                if (!Settings.User.LastSyncDateTime.HasValue)
                {
                    if (!Connections.InternetAvailable)
                    {
                        await RootNavigationPage.DisplayAlert(TextResources.LblInternet, TextResources.MsgInternetRequired, TextResources.BtnOk);
                        return;
                    }
                    await BaseViewModel.AutoCheckForUpdates(null, true);
                }
            }
            catch (NullReferenceException)
            {
            }
        }

        /// <summary>
        /// Returns false at once while the alert is still open; after it is dismissed, the
        /// continuation runs on the UI context and rebuilds the root page. Any exception goes to
        /// HandleException and the result is then true.
        /// </summary>
        public static bool CheckConnection()
        {
            try
            {
                if (!Connections.InternetAvailable)
                {
                    Mainpage.DisplayAlert(TextResources.LblError, TextResources.ErrNoInternet, TextResources.BtnOk).ContinueWith(t =>
                    {
                        Instance.Reset();
                    }, TaskScheduler.FromCurrentSynchronizationContext());
                    return false;
                }
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
            return true;
        }

        /// <summary>
        /// The finally block logs the original exception even if showing it fails; a failure inside
        /// the handler is logged separately.
        /// </summary>
        public static void HandleException(Exception ex, bool showMessage = true)
        {
            try
            {
                UserDialogs.Instance.HideLoading();
                // The visible page is preferred and the navigation root is the fallback for
                // displaying the error.
                ErrorHandler.HandleException(ex, RootNavigationPage?.CurrentPage ?? RootNavigationPage.RootPage, showMessage);
            }
            catch (Exception handlerException)
            {
                AppCenterLogger.TrackError(handlerException);
            }
            finally
            {
                AppCenterLogger.TrackError(ex);
            }
        }

        /// <summary>
        /// Awaitable variant: ErrorHandler is told not to show a message, and this method awaits
        /// its own alert using ErrorHandler's message text, so callers continue only after the user
        /// dismisses it.
        /// </summary>
        public static async Task HandleExceptionAsync(Exception ex, bool showMessage = true)
        {
            try
            {
                UserDialogs.Instance.HideLoading();
                var page = RootNavigationPage?.CurrentPage ?? RootNavigationPage.RootPage;
                ErrorHandler.HandleException(ex, page, false);
                await page.DisplayAlert(TextResources.LblError, ErrorHandler.GetErrorMessage(ex), TextResources.BtnOk);
            }
            catch (Exception handlerException)
            {
                AppCenterLogger.TrackError(handlerException);
            }
            finally
            {
                AppCenterLogger.TrackError(ex);
            }
        }

        /// <summary>
        /// Replaces the whole navigation stack, so any pages pushed before are dropped. Example:
        /// Reset(true, "12") for a logged-in, online user builds MainPage and starts an update
        /// check with the id "12" converted to int?.
        /// </summary>
        public void Reset(bool doSync = false, string notificationModelId = null, bool openNotificationPage = false)
        {
            if (Settings.IsLoggedIn)
                MainPage = new NavigationPage(new MainPage());
            else
                MainPage = new NavigationPage(new LoginPage());

            // A sync is preferred over opening the notification tab; when doSync is set but the
            // device is offline, openNotificationPage is still honoured.
            if (Settings.IsLoggedIn & doSync && Connections.InternetAvailable)
            {
                OpenHomePageItem(notificationModelId.GetNullable<int>());
            }
            else if (Settings.IsLoggedIn & openNotificationPage)
            {
                Mainpage.SelectTab<NotificationPage>();
            }
        }

        /// <summary>
        /// Fire-and-forget: Reset returns before the update check finishes.
        /// </summary>
        private async void OpenHomePageItem(int? notificationModelId)
        {
            await BaseViewModel.AutoCheckForUpdates(notificationModelId, true);
        }

        private async void CreateOrAlterDatabaseViews()
        {
            await BaseRepository.CreateTables();
        }
        #endregion

        #region events

        /// <summary>
        /// The active tab is told it appeared again before Setup runs; if either step throws, the
        /// app is rebuilt with the notification tab selected.
        /// </summary>
        protected override void OnResume()
        {
            try
            {
                Mainpage?.ActivePage?.OnTabAppeared();
                Setup();
            }
            catch (Exception ex)
            {
                HandleException(ex, false);
                Instance.Reset(false, null, true);
            }
        }

        protected override void OnStart()
        {
            Setup();
        }
        #endregion

        #region methods

        /// <summary>
        /// Failures in the first block are ignored so that the Android location service is still
        /// started.
        /// </summary>
        private void Setup()
        {
            try
            {
                SymetecHelper.AssociateUserWithInstall();

                TrackAppFirstOpenAfterInstall();

                TextResources.Culture = System.Threading.Thread.CurrentThread.CurrentCulture;

                // Tables and the badge are handled only for a user who has synced at least once.
                if (Settings.IsLoggedIn && Settings.User.LastSyncDateTime.HasValue)
                {
                    CreateOrAlterDatabaseViews();
                    Task.WaitAll(Task.Run(async () => await CampaignPushNotification.SetBadge(null)));
                }
            }
            catch (Exception)
            {
                //ignore
            }
            if(Device.RuntimePlatform == Device.Android)
                StartLocationService(false);
        }

        /// <summary>
        /// The timestamp is saved in finally, so the first-open event is attempted only once per
        /// install even if tracking throws.
        /// </summary>
        private void TrackAppFirstOpenAfterInstall()
        {
            var installationData = Settings.InstallationData;
            if (installationData.FirstOpenedAfterInstallDateTime == null)
            {
                try
                {
                    SymetecHelper.TrackEvent("app.firstOpen", null);
                }
                catch (Exception ex)
                {
                    HandleException(ex, false);
                }
                finally
                {
                    installationData.FirstOpenedAfterInstallDateTime = DateTime.Now;
                    Settings.Save(installationData);
                }
            }
        }


        /// <summary>
        /// With enforceLocationEnabled, LocationActive is stored as true first, so later runs keep
        /// tracking without the flag.
        /// </summary>
        public static async void StartLocationService(bool enforceLocationEnabled)
        {
            try
            {
                if (Settings.IsLoggedIn)
                {
                    if (enforceLocationEnabled)
                    {
                        var user = Settings.User;
                        user.AppSettings.LocationActive = true;
                        Settings.Save(user);
                    }
                    
                    if (Settings.User.AppSettings.LocationActive | enforceLocationEnabled)
                    {
                        var requestPermission = false;
                        var installationData = Settings.InstallationData;
                        // The flag is saved before the permission call, so the system prompt may
                        // be requested only on the first pass; later passes only check the status.
                        if (!installationData.HasQueriedLocationPermissions)
                        {
                            requestPermission = true;
                            installationData.HasQueriedLocationPermissions = true;
                            Settings.Save(installationData);
                        }

                        // Check for permissions
                        if (await PermissionsHelper.CheckPermissionStatus(Plugin.Permissions.Abstractions.Permission.Location, requestPermission))
                        {
                            // The platform implementation is resolved through DependencyService
                            // and started only when location permission is granted.
                            DependencyService.Get<ILocationServiceHelper>().StartService();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                HandleException(ex, false);
            }
        }
        #endregion
    }
}
