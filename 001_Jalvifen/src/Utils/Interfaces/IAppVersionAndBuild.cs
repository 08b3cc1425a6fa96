namespace Jalvifen.Utils.Interfaces
{
    // Platform services resolved through DependencyService.

    public interface IAppVersionAndBuild
    {
        string GetVersionNumber();
        string GetBuildNumber();
    }
}
