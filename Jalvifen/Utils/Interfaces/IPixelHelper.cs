namespace Jalvifen.Utils.Interfaces
{
    /// <summary>
    /// A platform service, resolved through DependencyService, without members: the Android head
    /// registers its PixelHelper (screen pixel sizes) under it.
    /// </summary>
    public interface IPixelHelper { }
}
