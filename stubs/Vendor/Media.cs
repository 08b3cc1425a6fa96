// Stand-in for the Xam.Plugin.Media library: the gallery and the camera both deliver the newest
// image file of the device's public pictures folder (the Android stand-in's, see Android.OS.Environment);
// with none there the pick ends as cancelled (null). Taking a photo needs the camera permission.
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;

namespace Plugin.Media.Abstractions
{
    public enum PhotoSize { Small, Medium, Large, Full }

    public class PickMediaOptions { }

    public class StoreCameraMediaOptions
    {
        public bool SaveToAlbum { get; set; }
        public int CompressionQuality { get; set; }
        public PhotoSize PhotoSize { get; set; }
    }

    public class MediaFile
    {
        readonly string path;
        public MediaFile(string path) => this.path = path;
        public Stream GetStream() => File.OpenRead(path);
    }

    public class MediaPermissionException : Exception
    {
        public MediaPermissionException(Permission permission) : base($"{permission} permission not granted") { }
    }
}

namespace Plugin.Media
{
    public class CrossMedia
    {
        public static CrossMedia Current { get; } = new CrossMedia();

        public Task<bool> Initialize() => Task.FromResult(true);
        public bool IsPickPhotoSupported => true;
        public bool IsCameraAvailable => true;

        public Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null) => Task.FromResult(Newest("picked"));

        /// <summary>
        /// The options are ignored in this stub and the file is returned as found, whereas
        /// Xam.Plugin.Media resizes, compresses and optionally saves the photo by them.
        /// </summary>
        public async Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options)
        {
            if (await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera) != PermissionStatus.Granted)
                throw new MediaPermissionException(Permission.Camera);
            return Newest("taken");
        }

        static MediaFile Newest(string verb)
        {
            var dir = Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryPictures).Path;
            var file = Directory.Exists(dir)
                ? new DirectoryInfo(dir).GetFiles().Where(f => f.Extension.ToLowerInvariant() is ".jpg" or ".jpeg" or ".png").OrderBy(f => f.LastWriteTimeUtc).LastOrDefault()
                : null;
            Console.WriteLine($"[media] photo {verb}: {file?.FullName ?? "none (cancelled)"}");
            return file == null ? null : new MediaFile(file.FullName);
        }
    }
}
