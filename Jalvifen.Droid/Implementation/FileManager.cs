using System.IO;
using System.Threading.Tasks;
using Jalvifen.Utils.Interfaces;
using Xamarin.Forms;

[assembly: Dependency(typeof(Jalvifen.Droid.Implementation.FileManager))]

namespace Jalvifen.Droid.Implementation
{
    /// <summary>
    /// Saves images to Android's public pictures folder, where the gallery finds them.
    /// </summary>
    public class FileManager : IFileManager
    {
        public async Task SaveImage(byte[] imageBytes, string filename)
        {
            var dir = Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryPictures).AbsolutePath;
            Directory.CreateDirectory(dir);
            await File.WriteAllBytesAsync(Path.Combine(dir, filename), imageBytes);
        }
    }
}
