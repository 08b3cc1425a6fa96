namespace Jalvifen.Utils.Interfaces
{
    // Platform services resolved through DependencyService.

    public interface IOSFunctionsHelper
    {
        void OpenLocationSettings();
    }
}
