/*
 * Loads one flower-care record and the media tied to it for a detail screen. One constructor
 * blocks while the record is fetched by id and stored in FlowerCare. LoadFlowerCareAssets then
 * reads FlowerCare.Id, so it needs that record first. It fills the header, logo and video URIs and
 * the item list, then builds one image entry per item. The image bytes themselves are fetched on a
 * background task. LoadFlowerCareDetails() turns every model in FlowerCareModels into its own
 * nested view model, and each of those loads its record as it is constructed.
 */
using Acr.UserDialogs;
using Jalvifen.Database.Images;
using Jalvifen.Database.Repository;
using Jalvifen.Model.Sync;
using Jalvifen.Services;
using Jalvifen.Services.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Jalvifen.ViewModels
{
    public class FlowerCareDetailViewModel : BaseViewModel
    {
        public ObservableCollection<ImageContainer> FlowerCareImages { get; } = new ObservableCollection<ImageContainer>();

        public ObservableCollection<FlowerCareDetailViewModel> DetailFlowerCareViewModels { get; } = new ObservableCollection<FlowerCareDetailViewModel>();

        /// <summary>
        /// Shows a loading dialog while the home-page URL for the current FlowerCare is looked up.
        /// A browser is opened only when that URL is non-empty; the using block closes the dialog
        /// after the lookup either way.
        /// </summary>
        public ICommand OpenWebsiteCommand => new Command(async () => 
        {
            using (UserDialogs.Instance.Loading())
            {
                var url = await AssetRepository.GetHomePageUriByFlowerCareId(FlowerCare.Id);

                if (!string.IsNullOrEmpty(url))
                {
                    Device.OpenUri(new Uri(url));
                }
            }
        });

        public List<string> FlowerCareItems
        {
            get => GetValue<List<string>>();
            set => SetValue(value);
        }

        public string FlowerCareHeaderUri
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        public string FlowerCareLogoUri
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        public string FlowerCareVideoUri
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        public bool VideoAvailable
        {
            get => GetValue<bool>();
            set => SetValue(value);
        }

        public FlowerCareModel FlowerCare
        {
            get => GetValue<FlowerCareModel>();
            set => SetValue(value);
        }

        public int SelectedFlowerCareIndex { get; set; }

        public List<FlowerCareModel> FlowerCareModels = new List<FlowerCareModel>();

        public FlowerCareDetailViewModel() : base()
        {
        }

        public FlowerCareDetailViewModel(FlowerCareModel flowerCareModel) : base()
        {
            // Blocks the constructor until FlowerCare has been fetched, so a caller gets an
            // instance whose record is already set.
            Task.Run(() => LoadFlowerCareDetails(flowerCareModel.Id)).Wait();
        }

        public bool LoadedData { get; private set; }

        public virtual async Task LoadFlowerCareAssets()
        {
            // LoadedData makes this method one-shot per instance: a second call does no repository
            // lookups and leaves the images unchanged.
            if (LoadedData)
            {
                return;
            }

            FlowerCareHeaderUri = await AssetRepository.GetFlowerCareHeader(FlowerCare.Id);
            FlowerCareLogoUri = await AssetRepository.GetFlowerCareLogo(FlowerCare.Id);
            FlowerCareVideoUri = await AssetRepository.GetFlowerCareVideo(FlowerCare.Id);
            // Only an exact empty string counts as "no video".
            VideoAvailable = FlowerCareVideoUri != string.Empty;
            FlowerCareItems = await AssetRepository.GetFlowerCareItems(FlowerCare.Id);

            FlowerCareImages.Clear();

            // Index is read before Add, so entries are numbered 0, 1, 2 in item order. For the
            // item "rose.jpg", every ".jpg" is stripped and ".S.jpg" is appended, giving the base
            // URL followed by "rose.S.jpg".
            FlowerCareItems.ForEach(p => 
            {
                FlowerCareImages.Add(new ImageContainer
                {
                    Index = FlowerCareImages.Count,
                    Url = $"{Constants.AmazonS3BaseUrl}{p.Replace(".jpg", "")}.S.jpg"
                });
            });

            // This task is not awaited, so LoadedData is set and the method returns before any
            // ImageSource is filled in. Images get their sources one by one, in list order,
            // afterwards.
            Task.Run(async () =>
            {
                foreach (var image in FlowerCareImages)
                {
                    image.ImageSource = await ImageViewHelper.GetImageSource(image.Url);
                }
            });

            LoadedData = true;
        }

        public void LoadFlowerCareDetails()
        {
            // Each new view model blocks in its constructor while its record loads, so this call
            // takes longer for every model in FlowerCareModels.
            DetailFlowerCareViewModels.AddRange(FlowerCareModels.Select(s => new FlowerCareDetailViewModel(s)));
        }

        public virtual async Task LoadFlowerCareDetails(int flowerCareId)
        {
            FlowerCare = await FlowerCareRepository.GetOneById(flowerCareId);
        }
    }
}
