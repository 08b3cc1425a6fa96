/*
 * Configures and starts the push-messaging SDK when the process starts, before any activity. It
 * adds the API key and secret, enables in-app messaging with auto-enroll consent, initializes the
 * SDK with that config and then registers for remote notifications.
 */
using System;

using Android.App;
using Android.Runtime;
using Com.Symetec;
using Com.Symetec.Abstractions;
using Jalvifen.Services;

namespace Jalvifen.Droid
{
    [Application]
    public class MainApplication : global::Android.App.Application
    {
        /// <summary>
        /// The runtime needs this constructor to wrap the Java application object.
        /// </summary>
        public MainApplication(IntPtr handle, JniHandleOwnership transer) : base(handle, transer)
        {
        }
        public override void OnCreate()
        {
            base.OnCreate();
            Symetec.CurrentConfig.AddKeys(Constants.SymetecApiKey, Constants.SymetecApiSecret)
                .EnableInAppMessaging(InAppConsentStrategy.AutoEnroll);
            Symetec.Current.Initialize(Symetec.CurrentConfig);
            Symetec.Current.RegisterForRemoteNotifications();
        }
    }
}
