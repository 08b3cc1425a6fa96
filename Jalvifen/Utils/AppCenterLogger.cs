using System;
using Jalvifen.Services;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;

namespace Jalvifen.Utils
{
    /// <summary>
    /// Starts App Center's analytics and crash reports, and reports to it the exceptions that App
    /// handles.
    /// </summary>
    public static class AppCenterLogger
    {
        public static void Init() =>
            AppCenter.Start(Constants.AppCenterSecretAndroid, typeof(Analytics), typeof(Crashes));

        public static void TrackError(Exception exception) => Crashes.TrackError(exception);
    }
}
