/*
 * Represents one story component of a home-page item: a header, a story text and an optional
 * asset. The constructor blocks while the asset is resolved through three lookups: asset, then its
 * label, then the label's type. It sets ImageUrl, YouTubeUrl or Url according to that type's code.
 * Setting ImageUrl starts a background fetch of the image bytes from ImageCache. When the fetch
 * finishes, a change notice is raised for ImageSource, so bound views redraw once the bytes
 * arrive.
 */
using Jalvifen.Database.Images;
using Jalvifen.Database.Repository;
using Jalvifen.Services;
using Jalvifen.ViewModels.Home;
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Jalvifen.ViewModels
{
    public class HomePageItemDetailViewModel : BaseViewModel
    {
        private ICommand _openUrlCommand;

        public HomePageDataModel HomePageDataModel
        {
            get => GetValue<HomePageDataModel>();
            set => SetValue(value);
        }

        public string Header
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        public string Story
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        public int? AssetId
        {
            get => GetValue<int?>();
            set => SetValue(value);
        }

        public string Url
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        public string YouTubeUrl
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        public string ImageUrl
        {
            get => GetValue<string>();
            // Every assignment, including one made in the constructor, starts a new background
            // image fetch for the new value.
            set
            {
                SetValue(value);
                SetImageSource(value);
            }
        }

        public byte[] ImageBytes { get; set; }

        public ImageSource ImageSource
        {
            get
            {
                // Returns null until the background fetch has stored bytes. The factory opens a
                // new stream over the same array each time the image is read.
                if (ImageBytes != null)
                {
                    return ImageSource.FromStream(() => new MemoryStream(ImageBytes));
                }

                return null;
            }
        }

        public ICommand OpenUrlCommand
        {
            get
            {
                // The command is created on first read and reused after that. It opens Url as it
                // stands when the command runs.
                return _openUrlCommand ?? (_openUrlCommand = new Command(() =>
                {
                    Device.OpenUri(new Uri(Url));
                }));
            }
        }

        public HomePageItemDetailViewModel() : base()
        {
        }

        public HomePageItemDetailViewModel(HomePageDataModel homePageDataModel, string header, string story, int? assetId) : base()
        {
            HomePageDataModel = homePageDataModel;
            Header = header;
            Story = story;
            AssetId = assetId;

            Task.WaitAll(Task.Run(async () =>
            {
                if (AssetId != null)
                {
                    var asset = await AssetRepository.GetOneById(assetId.Value);
                    var assetLabel = await AssetRepository.GetAssetLabel(asset.AssetLabelId);
                    var assetType = await AssetRepository.GetAssetType(assetLabel.AssetTypeId);

                    // The code is upper-cased, so "image" and "Image" both match. Any code other
                    // than these three sets none of the three URLs.
                    switch (assetType.Code.ToUpper())
                    {
                        case "IMAGE":
                            // For example, the file name "tulip.jpg" becomes the base URL followed
                            // by "tulip.M.jpg".
                            ImageUrl = Constants.AmazonS3BaseUrl + asset.FileName.Replace(".jpg", "") + ".M" + ".jpg";
                            break;
                        case "VIDEO":
                            // The string "?&showinfo=0" is appended to the hyperlink as stored.
                            YouTubeUrl = asset.Hyperlink + "?&showinfo=0";
                            break;
                        case "URL":
                            Url = asset.Hyperlink;
                            break;
                    }
                }
            }));
        }

        private void SetImageSource(string value)
        {
            // Runs without being awaited, so the setter returns at once. Any exception from the
            // cache is swallowed, and in that case ImageBytes and the ImageSource notice stay as
            // they were.
            Task.Run(async () =>
            {
                try
                {
                    if (string.IsNullOrEmpty(value))
                    {
                        return;
                    }

                    ImageBytes = await ImageCache.Current.Get(value);

                    // Needed because ImageSource is computed from ImageBytes and has no setter of
                    // its own to raise the notice.
                    OnPropertyChanged(nameof(ImageSource));
                }
                catch
                {
                }
            });
        }
    }
}
