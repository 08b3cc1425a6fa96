namespace Jalvifen.Utils.Interfaces
{
    /// <summary>
    /// A platform service, resolved through DependencyService: starts and stops the location
    /// updates service.
    /// </summary>
    public interface ILocationServiceHelper
    {
        void StartService();
        void StopService();
    }
}
