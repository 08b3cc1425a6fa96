/*
 * Hosts the Xamarin.Forms app in one portrait activity. OnCreate sets up the platform and UI
 * plugins, crash handling and the OAuth presenter, loads App, then starts analytics. Location sync
 * starts on demand through ConfigLocationSync, which checks the fine-location permission, binds
 * LocationUpdatesService and listens for location provider changes. The Bound flag ties the
 * lifecycle together: OnResume and OnPause register and unregister the provider receiver only
 * while it is set, and OnStop unbinds the service and clears it.
 */
using System;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Views;
using Com.Symetec;
using Jalvifen.Droid.BroadcastReceivers;
using Jalvifen.Droid.Location;
using Jalvifen.Droid.Misc;
using Acr.UserDialogs;
using Java.Security;
using Plugin.CurrentActivity;
using Plugin.Permissions;
using Rg.Plugins.Popup;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Stormlion.PhotoBrowser.Droid;
using Sharpnado.Presentation.Forms.Droid;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Xamarin.Essentials;
using Xamarin.Auth.Presenters;
using Jalvifen.Services;
namespace Jalvifen.Droid
{
    /// <summary>
    /// Orientation and screen-size changes are handled without recreating the activity, and
    /// SingleTask keeps one instance in its task, so the static Instance normally points at that
    /// one activity.
    /// </summary>
    [Activity(Theme = "@style/MainTheme", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize, ScreenOrientation = ScreenOrientation.Portrait, LaunchMode = LaunchMode.SingleTask)]
    public class MainActivity : FormsAppCompatActivity
    {
        private LocationChangedReceiver _locationChangedReceiver;

        /// <summary>
        /// Set at the start of OnCreate so code outside the activity can reach the current one.
        /// </summary>
        public static MainActivity Instance { get; private set; }
        /// <summary>
        /// May still be null when ConfigLocationSync runs, which is why it is called there with a
        /// null-conditional.
        /// </summary>
        public LocationUpdatesService Service;
        /// <summary>
        /// Gates receiver registration in OnResume and OnPause and unbinding in OnStop; OnStop
        /// resets it to false after unbinding.
        /// </summary>
        public bool Bound;

        private CustomServiceConnection _serviceConnection;
        private bool CheckPermission()
        {
            var permissionState = ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.AccessFineLocation);
            return permissionState == Permission.Granted;
        }
        /// <summary>
        /// Only starts the request, and the result arrives through OnRequestPermissionsResult.
        /// Location sync is not started here, so ConfigLocationSync has to be called again once
        /// access is granted.
        /// </summary>
        private async void RequestPermission()
        {
            await CrossPermissions.Current.RequestPermissionsAsync(Plugin.Permissions.Abstractions.Permission.Location);
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            Instance = this;
            // Both layouts are set before base.OnCreate, because FormsAppCompatActivity reads them
            // when it builds its toolbar and tabs.
            TabLayoutResource = Resource.Layout.CustomTabLayout;
            ToolbarResource = Resource.Layout.CustomToolbarLayout;
            base.OnCreate(savedInstanceState);
            Xamarin.Essentials.Platform.Init(this, savedInstanceState);

            _locationChangedReceiver = new LocationChangedReceiver();
            _serviceConnection = new CustomServiceConnection { Activity = this };
            CrossCurrentActivity.Current.Init(this, savedInstanceState);
            Xamarin.Essentials.Platform.Init(this, savedInstanceState);
            Popup.Init(this, savedInstanceState);
            XamEffects.Droid.Effects.Init();
            // Forms must be initialized before LoadApplication creates App further down.
            Forms.Init(this, savedInstanceState);
            CarouselView.FormsPlugin.Android.CarouselViewRenderer.Init();
            SharpnadoInitializer.Initialize(false);

            ImageCircle.Forms.Plugin.Droid.ImageCircleRenderer.Init();
            var sdkInt = Build.VERSION.SdkInt;
            // On levels below Lollipop the default status bar is kept.
            if (sdkInt >= BuildVersionCodes.Lollipop) //SET STATUSBAR COLOR
            {
                Window.ClearFlags(WindowManagerFlags.TranslucentStatus);
                Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
                // Asks for dark status-bar icons so they stay visible on the white bar.
                Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LightStatusBar;
                Window.SetStatusBarColor(Android.Graphics.Color.White);
            }
            Stormlion.PhotoBrowser.Droid.Platform.Init(this);
            UserDialogs.Init(() => this);

            // HandleException runs first, and Reset runs even if HandleException throws. The
            // exception is then rethrown, so the process still ends as an unhandled crash.
            AppDomain.CurrentDomain.UnhandledException += (s, a) =>
            {
                try
                {
                    App.HandleException(a.ExceptionObject as Exception, true);
                }
                finally
                {
                    App.Instance.Reset();
                }
                throw a.ExceptionObject as Exception;
            };

            PackageInfo info = PackageManager.GetPackageInfo("com.privitro.jalvifen", PackageInfoFlags.Signatures);
            foreach (var signature in info.Signatures)
            {
                MessageDigest md = MessageDigest.GetInstance("SHA");
                md.Update(signature.ToByteArray());
            }

            // Xamarin.Auth calls this delegate to show its login UI, and it is routed to the app's
            // own presenter, bound to this activity.
            Xamarin.Auth.Presenters.OAuthLoginPresenter.PlatformLogin = authenticator =>
            {
                var presenter = new Jalvifen.Droid.Misc.OAuthLoginPresenter();
                presenter.Login(authenticator, this);
            };

            LoadApplication(new App());

            // Converts pixels to density-independent units. For example, 1920 px at density 3.0
            // gives 640, and the cast drops any fraction.
            App.ScreenHeight = (int)(Resources.DisplayMetrics.HeightPixels / Resources.DisplayMetrics.Density);
            App.ScreenWidth = (int)(Resources.DisplayMetrics.WidthPixels / Resources.DisplayMetrics.Density);
            // Analytics and crash reporting start after the app is loaded, using the Android
            // secret.
            AppCenter.Start(Constants.AppCenterSecretAndroid,
               typeof(Analytics), typeof(Crashes));
        }
        /// <summary>
        /// Only creates a connection when none exists. An existing connection is never replaced,
        /// because UnbindService must receive the same object that was bound.
        /// </summary>
        public void InitLocationService()
        {
            if (_serviceConnection == null)
            {
                _serviceConnection = new CustomServiceConnection { Activity = this };
            }
        }
        public override void OnBackPressed()
        {
            // An open popup gets the back press first, and base.OnBackPressed is passed in for
            // when no popup handles it.
            Popup.SendBackPressed(base.OnBackPressed);
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            // Both plugins get the result, so whichever one made the request can complete its
            // pending task.
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }
        public void ConfigLocationSync()
        {
            if (!CheckPermission())
            {
                RequestPermission();
            }
            else
            {
                // Updates are requested only for a logged-in user who has location turned on. If
                // Service is not available yet, the request is skipped.
                if (Settings.IsLoggedIn && Settings.User.AppSettings.LocationActive)
                {
                    Service?.RequestLocationUpdates();
                }
                // AutoCreate creates the service if it is not already running, so binding is
                // enough to start it.
                BindService(new Intent(this, typeof(LocationUpdatesService)),
                    _serviceConnection, Bind.AutoCreate);
                // Watches for location providers being turned on or off.
                RegisterReceiver(_locationChangedReceiver,
                    new IntentFilter("android.location.PROVIDERS_CHANGED"));
            }
        }
        protected override void OnResume()
        {
            base.OnResume();
            // The receiver that OnPause unregistered comes back while the service is bound.
            if (Bound)
            {
                RegisterReceiver(_locationChangedReceiver,
                    new IntentFilter("android.location.PROVIDERS_CHANGED"));
            }
        }
        protected override void OnPause()
        {
            // Uses the same condition as OnResume.
            if (Bound)
            {
                UnregisterReceiver(_locationChangedReceiver);
            }
            base.OnPause();
        }
        protected override void OnStop()
        {
            if (Bound)
            {
                // Once Bound is false, OnResume stops re-registering the receiver until the
                // service is bound again.
                UnbindService(_serviceConnection);
                Bound = false;
            }
            base.OnStop();
        }
    }
}
