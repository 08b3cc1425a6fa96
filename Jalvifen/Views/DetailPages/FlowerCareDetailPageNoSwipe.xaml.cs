/*
 * Shows one flower care entry by id. Init loads the record off the UI thread, wraps it in a view
 * model, loads its assets, and then on the main thread makes it the binding context and fills in
 * the header and logo images. Setting the binding context raises OnBindingContextChanged, which
 * looks up a video for the same record and, if one is found, shows it in the web view. Tapping an
 * image opens a photo browser over every image in the view model, starting at the tapped one.
 * Exceptions are passed to App.HandleException.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Jalvifen.Database.Images;
using Jalvifen.Database.Repository;
using Jalvifen.Services.Utils;
using Jalvifen.Utils;
using Jalvifen.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Stormlion.PhotoBrowser;
using Jalvifen.Model.Sync;

namespace Jalvifen.Views.DetailPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FlowerCareDetailPageNoSwipe : ContentPage
    {
        /// <summary>
        /// This is null until Init's main-thread callback assigns the view model, and also whenever
        /// BindingContext holds another type.
        /// </summary>
        public FlowerCareDetailViewModel ViewModel => (BindingContext as FlowerCareDetailViewModel);

        /// <summary>
        /// This holds the video URI last returned for the record, and stays null when none is
        /// returned.
        /// </summary>
        string _flowerCareVideoUri = null;

        public FlowerCareDetailPageNoSwipe(int flowerCareId)
        {
            Init(flowerCareId);
        }

        protected override async void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            try
            {
                // Runs when Init assigns the view model, so ViewModel and FlowerCare are set by
                // then. The video lookup is awaited, so the UI thread is not blocked.
                await Task.Run(async () =>
                {
                    //get flower care video
                    _flowerCareVideoUri = await AssetRepository.GetFlowerCareVideo(ViewModel.FlowerCare.Id);

                    // A null or empty result leaves VideoAvailable and the web view as they were.
                    if (!string.IsNullOrEmpty(_flowerCareVideoUri))
                    {
                        ViewModel.VideoAvailable = true;

                        // The web view source is set through the main thread because this code
                        // runs on a pool thread.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            wvVideo.Source = _flowerCareVideoUri + "?&showinfo=0";
                        });
                    }
                });
            }
            catch (Exception ex)
            {
                App.HandleException(ex, true);
            }
        }

        public async void Init(int flowercareId)
        {
            try
            {
                InitializeComponent();

                // The constructor returns at the first await, so the caller pushes the page while
                // the repository and asset loads run. The posted UI work runs after
                // InitializeComponent.
                await Task.Run(async () =>
                {
                    FlowerCareModel flowerCare = await FlowerCareRepository.GetOneById(flowercareId);

                    var flowerCareDetailViewModel = new FlowerCareDetailViewModel(flowerCare);

                    // The assets load before the view model is bound, so the header and logo URIs
                    // read below come from a loaded view model.
                    await flowerCareDetailViewModel.LoadFlowerCareAssets();

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        BindingContext = flowerCareDetailViewModel;

                        // The binding context is assigned first because ViewModel reads it back
                        // for the image URIs on the next lines.
                        flowerCareDetailViewModel.LoadFlowerCareDetails();

                        ImageViewHelper.SetImageSource(flowercareHeader, ViewModel.FlowerCareHeaderUri);
                        ImageViewHelper.SetImageSource(flowercareLogo, ViewModel.FlowerCareLogoUri);
                    });
                });
            }
            catch (Exception ex)
            {
                // On a load failure the error is reported and the page, pushed by then, pops
                // itself.
                App.HandleException(ex, true);

                await Navigation.PopAsync();
            }
        }

        /// <summary>
        /// startIndex must be a valid position in FlowerCareImages. If it is not, ElementAt throws,
        /// the error is reported, and no browser is shown. For example, with three images a tap on
        /// index 1 opens a browser that holds all three photos and starts on the second.
        /// </summary>
        void ViewPhoto(int startIndex)
        {
            try
            {
                var photoBrowser = new Stormlion.PhotoBrowser.PhotoBrowser();
                photoBrowser.StartIndex = startIndex;
                photoBrowser.Photos = new System.Collections.Generic.List<Stormlion.PhotoBrowser.Photo>();

                // The tracking event is sent before the photo list is built, so if it fails the
                // browser does not open.
                SymetecHelper.TrackEvent("flowercareDetailPageEvent.openFlowercareImage", new System.Collections.Generic.Dictionary<string, object>()
                {
                    {"flowercareName", ViewModel.FlowerCare.Name },
                    {"InspirationUrl", ViewModel.FlowerCareImages.ElementAt(startIndex).Url}
                });

                foreach (var thumbnail in ViewModel.FlowerCareImages)
                {
                    photoBrowser.Photos.Add(new Stormlion.PhotoBrowser.Photo
                    {
                        URL = thumbnail.Url
                    });
                }

                photoBrowser.Show();
            }
            catch (Exception ex)
            {
                App.HandleException(ex, true);
            }
        }

        void ImageTapped(object sender, EventArgs e)
        {
            // The sender is expected to be a CustomImage whose Tag holds that image's position in
            // FlowerCareImages.
            ViewPhoto((sender as Controls.CustomImage).Tag.Get<int>());
        }
    }
}
