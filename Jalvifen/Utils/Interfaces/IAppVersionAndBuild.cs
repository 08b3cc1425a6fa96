namespace Jalvifen.Utils.Interfaces
{
    /// <summary>
    /// A platform service, resolved through DependencyService: the app's version and build numbers.
    /// </summary>
    public interface IAppVersionAndBuild
    {
        string GetVersionNumber();
        string GetBuildNumber();
    }
}
