using System.Threading.Tasks;

namespace Jalvifen.Utils.Interfaces
{
    /// <summary>
    /// A platform service, resolved through DependencyService: saves an image's bytes as a file of
    /// the given name.
    /// </summary>
    public interface IFileManager
    {
        Task SaveImage(byte[] imageBytes, string filename);
    }
}
