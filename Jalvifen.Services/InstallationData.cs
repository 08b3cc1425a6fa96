using System;

namespace Jalvifen.Services
{
    /// <summary>
    /// What the app keeps about its installation.
    /// </summary>
    public class InstallationData
    {
        public DateTime? FirstOpenedAfterInstallDateTime { get; set; }
        public bool HasQueriedLocationPermissions { get; set; }
    }
}
