namespace Jalvifen.Utils.Interfaces
{
    /// <summary>
    /// A platform service, resolved through DependencyService: opens the device's location settings
    /// from the settings page; the Android head registers none.
    /// </summary>
    public interface IOSFunctionsHelper
    {
        void OpenLocationSettings();
    }
}
