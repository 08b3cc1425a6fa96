using System.Threading.Tasks;

namespace Jalvifen.Utils.Interfaces
{
    // Platform services resolved through DependencyService.

    public interface IFileManager
    {
        Task SaveImage(byte[] imageBytes, string filename);
    }
}
