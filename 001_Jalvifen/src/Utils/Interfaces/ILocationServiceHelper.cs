namespace Jalvifen.Utils.Interfaces
{
    // Platform services resolved through DependencyService.

    public interface ILocationServiceHelper
    {
        void StartService();
        void StopService();
    }
}
