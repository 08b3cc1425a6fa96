using System;
using System.IO;
using System.Threading.Tasks;
using Jalvifen.Utils.Interfaces;
using Xamarin.Forms;

[assembly: Dependency(typeof(Jalvifen.Droid.Implementation.FileManager))]

namespace Jalvifen.Droid.Implementation
{
    /// <summary>Saves images to the device's pictures folder, the one the gallery (Media stand-in) reads.</summary>
    public class FileManager : IFileManager
    {
        public async Task SaveImage(byte[] imageBytes, string filename)
        {
            var dir = Environment.GetEnvironmentVariable("JALVIFEN_MEDIA_DIR")
                ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".jalvifen-droid", "pictures");
            Directory.CreateDirectory(dir);
            await File.WriteAllBytesAsync(Path.Combine(dir, filename), imageBytes);
        }
    }
}
