using System.Threading.Tasks;

namespace Jalvifen.Utils.Interfaces
{
    // Platform services resolved through DependencyService.

    public interface IOrientationHelper
    {
        void ForcePortrait();
        void Unlock();
    }

    public interface ILocationServiceHelper
    {
        void StartService();
        void StopService();
    }

    public interface IAppVersionAndBuild
    {
        string GetVersionNumber();
        string GetBuildNumber();
    }

    public interface IFileManager
    {
        Task SaveImage(byte[] imageBytes, string filename);
    }

    public interface IOSFunctionsHelper
    {
        void OpenLocationSettings();
    }

    public interface IPixelHelper { }
}
