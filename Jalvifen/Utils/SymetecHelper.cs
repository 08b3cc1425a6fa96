using System.Collections.Generic;
using Com.Symetec;
using Jalvifen.Services;

namespace Jalvifen.Utils
{
    /// <summary>
    /// Forwards analytics events and the signed-in user to the push SDK.
    /// </summary>
    public static class SymetecHelper
    {
        public static void TrackEvent(string eventType, Dictionary<string, object> properties = null) =>
            Symetec.Current.TrackEvent(eventType, properties);

        public static void AssociateUserWithInstall()
        {
            if (Settings.IsLoggedIn)
                Symetec.Current.AssociateUserWithInstall(Settings.User.Email);
        }
    }
}
