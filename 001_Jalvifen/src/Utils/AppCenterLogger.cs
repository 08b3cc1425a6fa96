using System;
using Jalvifen.Services;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;

namespace Jalvifen.Utils
{
    public static class AppCenterLogger
    {
        public static void Init() =>
            AppCenter.Start(Constants.AppCenterSecretAndroid, typeof(Analytics), typeof(Crashes));

        public static void TrackError(Exception exception) => Crashes.TrackError(exception);
    }
}
