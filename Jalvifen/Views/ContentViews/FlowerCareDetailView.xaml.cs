/*
 * When the binding context changes, the view looks up a video address for the current flower care
 * item off the main thread and loads it into the web view, then sets the header and logo images
 * from the view model. Tapping an image opens a photo browser over all of the view model's images,
 * starting at the tapped one. Both paths send any exception to App.HandleException.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using Xamarin.Forms;
using XamEffects;
using Stormlion.PhotoBrowser;
using Jalvifen.Database.Images;
using Jalvifen.ViewModels;
using Jalvifen.Database.Repository;
using Jalvifen.Controls;
using Jalvifen.Services.Utils;

namespace Jalvifen.Views.ContentViews
{
    public partial class FlowerCareDetailView : ContentView
    {
        /// <summary>
        /// Null when BindingContext is another type; the members below then throw inside their try
        /// blocks.
        /// </summary>
        public FlowerCareDetailViewModel ViewModel => BindingContext as FlowerCareDetailViewModel;

        public FlowerCareDetailView()
        {
            InitializeComponent();
        }

        protected override async void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            try
            {
                // Awaits the video lookup instead of blocking the main thread; the source
                // assignment is queued to the main thread.
                await Task.Run(async () =>
                {
                    string flowerCareVideoUri = await AssetRepository.GetFlowerCareVideo(ViewModel.FlowerCare.Id);
                    if (!string.IsNullOrEmpty(flowerCareVideoUri))
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            wvVideo.Source = flowerCareVideoUri + "?&showinfo=0";
                        });
                });

                // Runs only after the video lookup task finishes, so these images wait for it.
                flowercareHeader.SetImageSource(ViewModel.FlowerCareHeaderUri);
                flowercareLogo.SetImageSource(ViewModel.FlowerCareLogoUri);
            }
            catch (Exception exc)
            {
                App.HandleException(exc, true);
            }
        }

        void ViewPhoto(int startIndex)
        {
            try
            {
                var view = new PhotoBrowser()
                {
                    StartIndex = startIndex,
                    Photos = new List<Photo>()
                };

                // Photos keep FlowerCareImages order, so startIndex 2 opens the third image.
                foreach (var imageContainer in ViewModel.FlowerCareImages)
                {
                    view.Photos.Add(new Photo
                    {
                        URL = imageContainer.Url
                    });
                }

                view.Show();
            }
            catch (Exception exc)
            {
                App.HandleException(exc, true);
            }
        }

        private void ImageTapped(object sender, EventArgs e)
        {
            // The tapped image's Tag carries its position in FlowerCareImages.
            ViewPhoto((sender as CustomImage).Tag.Get<int>());
        }
    }
}
