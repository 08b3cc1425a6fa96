namespace Jalvifen.Utils.Interfaces
{
    /// <summary>
    /// A platform service, resolved through DependencyService: holds the screen in portrait
    /// (ForcePortrait) or lets it turn again (Unlock).
    /// </summary>
    public interface IOrientationHelper
    {
        void ForcePortrait();
        void Unlock();
    }
}
