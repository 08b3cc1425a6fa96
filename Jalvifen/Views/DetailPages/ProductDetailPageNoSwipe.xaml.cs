/*
 * Shows a product's details on a Xamarin.Forms page and loads them through its view model once, on
 * first appearance. Each time the binding context changes, the page links itself to the view
 * model, fills a two-column attributes grid and looks up an optional video that makes a video
 * section visible. Taps on images, companies and flower-care entries fetch the product by
 * ViewModel.Id, record a tracking event and then open a photo browser or push a detail page. UI
 * changes made after repository awaits are posted to the main thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Jalvifen.Controls;
using Jalvifen.Database.Repository;
using Jalvifen.Model.Sync;
using Jalvifen.Services.Utils;
using Jalvifen.Utils;
using Jalvifen.ViewModels;
using Stormlion.PhotoBrowser;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvifen.Views.DetailPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductDetailPageNoSwipe : ContentPage
    {
        /// <summary>
        /// Video asset for the current product, or null when the repository returns none; assigned
        /// on a background task in OnBindingContextChanged.
        /// </summary>
        private AssetModel _videoModel;

        public Image Arrow => arrow;

        /// <summary>
        /// Returns null when BindingContext is any other type; the members below expect it to be a
        /// ProductDetailViewModel.
        /// </summary>
        public ProductDetailViewModel ViewModel => BindingContext as ProductDetailViewModel;

        /// <summary>
        /// Leaves BindingContext unset, so ViewModel stays null until a context is assigned.
        /// </summary>
        public ProductDetailPageNoSwipe()
        {
            InitializeComponent();
            SetItemTemplates();
        }

        public ProductDetailPageNoSwipe(ProductDetailViewModel viewmodel)
        {
            InitializeComponent();
            SetItemTemplates();

            // Assigning the context triggers OnBindingContextChanged, which starts the attribute
            // and video loading.
            BindingContext = viewmodel;
        }

        public bool IsLoaded { get; private set; }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Stops the details from loading again when the page reappears, for example after a
            // pushed detail page is popped.
            if (IsLoaded)
                return;

            try
            {
                ViewModel.LoadDetails();
            }
            catch (Exception ex)
            {
                App.HandleException(ex, true);
            }
            finally
            {
                // Set in finally, so a load that throws is not retried on a later appearance.
                IsLoaded = true;
            }
        }

        protected override void OnBindingContextChanged()
        {
            try
            {
                base.OnBindingContextChanged();

                // Gives the view model a reference back to this page.
                ViewModel.Page = this;

                LoadAttributes();

                // Blocks the calling thread until the video lookup finishes. The UI update inside
                // is only posted to the main thread, so it can run after this method returns.
                Task.WaitAll(Task.Run(async () =>
                {
                    _videoModel = await AssetRepository.GetProductVideo(ViewModel.Id);

                    if (_videoModel != null)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            videoView.IsVisible = true;
                            videoLabel.Text = _videoModel.Name;
                            videoDescription.Text = _videoModel.Description;
                            // Appends a fixed query suffix to the stored hyperlink before the web
                            // view loads it.
                            wvVideo.Source =
                                _videoModel.Hyperlink + "?&showinfo=0";
                        });
                    }
                }));
            }
            catch (Exception ex)
            {
                App.HandleException(ex, true);
            }
        }

        /// <summary>
        /// Treats the tapped item as a CompanyProductModel and looks up its company by CompanyId
        /// before pushing the company page.
        /// </summary>
        private async void ProductDetailView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            await NavigationService.PushAsync(
                new CompanyDetailPageNoSwipe(new CompanyDetailViewModel(
                    await CompanyRepository.GetOneById((e.Item as CompanyProductModel).CompanyId))));
        }

        /// <summary>
        /// Because this is async void, callers carry on before the attributes arrive. Failures are
        /// handled here and are not passed to the caller.
        /// </summary>
        public async void LoadAttributes()
        {
            try
            {
                var attributes =
                    await ProductAttributeRepository.Get(ViewModel.Id);

                Device.BeginInvokeOnMainThread(() =>
                {
                    // Row i holds attribute i, with the italic label in column 0 and the value in
                    // column 1; three attributes fill rows 0 to 2. Children are added without
                    // clearing, so each call appends to the grid.
                    for (int i = 0; i < attributes.Count; i++)
                    {
                        var productAttributeModel = attributes.ElementAt(i);

                        attributesGrid.Children.Add(new Label
                        {
                            FontAttributes = FontAttributes.Italic,
                            Text = productAttributeModel.Label,
                        }, 0, i);

                        attributesGrid.Children.Add(new Label
                        {
                            Text = productAttributeModel.Value
                        }, 1, i);
                    }
                });
            }
            catch (Exception ex)
            {
                App.HandleException(ex, true);
            }
        }

        private void ViewPhoto(int startIndex)
        {
            try
            {
                // Fetches the product and sends the tracking event synchronously, before the
                // browser is built.
                Task.WaitAll(Task.Run(async () =>
                {
                    var product = await ProductRepository.GetOneById(ViewModel.Id);

                    SymetecHelper.TrackEvent("productDetailPageEvent.openedPhoto", new Dictionary<string, object>
                    {
                        { "naam", product.Name },
                        { "vbnCode", product.VbnCode },
                        { "jalvifenId", product.JalvifenId }
                    });
                }));

                var browser = new PhotoBrowser
                {
                    StartIndex = startIndex,
                    Photos = new List<Stormlion.PhotoBrowser.Photo>()
                };

                // Adds one photo per view-model image in order, so startIndex points to the same
                // position in ViewModel.Images.
                foreach (var imageContainer in ViewModel.Images)
                {
                    // Each URL has ".S.jpg" replaced by ".M.jpg"; URLs without that text pass
                    // through unchanged.
                    browser.Photos.Add(new Stormlion.PhotoBrowser.Photo
                    {
                        URL = imageContainer.Url.Replace(".S.jpg", ".M.jpg"),
                        Title = imageContainer.Title
                    });
                }

                browser.Show();
            }
            catch (Exception ex)
            {
                App.HandleException(ex, true);
            }
        }

        private void ImageTapped(object sender, EventArgs e)
        {
            var image = sender as CustomImage;

            // The image's Tag holds its integer position in the image list, which becomes the
            // browser's start index.
            var imageIndex = image.Tag.Get<int>();

            this.ViewPhoto(imageIndex);
        }

        private async void CompanyGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            CustomStackLayout button = (sender as CustomStackLayout);
            // The tapped layout's Tag carries the company id, which is converted to int for the
            // lookup.
            CompanyModel company = await CompanyRepository.GetOneById(Convert.ToInt32(button.Tag));

            var product = await ProductRepository.GetOneById(ViewModel.Id);
            SymetecHelper.TrackEvent("productDetailPageEvent.openedCompanyPage", new Dictionary<string, object>
            {
                { "companyName", company.Name },
                { "companyJalvifenId", company.JalvifenId },
                { "naam", product.Name },
                { "vbnCode", product.VbnCode },
                { "jalvifenId", product.JalvifenId }
            });

            await NavigationService.PushAsync(new CompanyDetailPageNoSwipe(new CompanyDetailViewModel(company)));
        }

        private void carousel_PositionSelected(object sender, CarouselView.FormsPlugin.Abstractions.PositionSelectedEventArgs e)
        {
            // Keeps the view model's photo index in step with the carousel's selected position.
            ViewModel.PhotoIndex = e.NewValue;
        }

        private async void TapGestureRecognizerFlowerCare_Tapped(object sender, EventArgs e)
        {
            try
            {
                CustomStackLayout button = sender as CustomStackLayout;
                var flowercareId = Convert.ToInt32(button.Tag);

                // The lookup and the tracking run on a background task. Navigation waits for that
                // task and passes only the flower-care id.
                await Task.Run(async () =>
                {
                    var flowercare = await FlowerCareRepository.GetOneById(flowercareId);

                    var product = await ProductRepository.GetOneById(ViewModel.Id);
                    SymetecHelper.TrackEvent("productDetailPageEvent.openedFlowercarePage", new Dictionary<string, object>
                    {
                        { "flowercareName", flowercare.Name },
                        { "naam", product.Name },
                        { "vbnCode", product.VbnCode },
                        { "jalvifenId", product.JalvifenId }
                    });
                });


                await NavigationService.PushAsync(new FlowerCareDetailPageNoSwipe(flowercareId));
            }
            catch (Exception ex)
            {
                App.HandleException(ex, true);
            }
        }
    }
}
