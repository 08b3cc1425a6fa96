/*
 * Shows one company collection item, setting its header image from the item's URL, and opens a
 * product detail page when a product entry is tapped. A tap reads the product id from the tapped
 * layout's Tag, loads that product from the repository, wraps it in a view model and pushes a
 * non-swipe detail page.
 */
using Jalvifen.Controls;
using Jalvifen.Database.Images;
using Jalvifen.Database.Repository;
using Jalvifen.Model;
using Jalvifen.ViewModels;
using Jalvifen.Views.DetailPages;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvifen.Views.ContentViews
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CompanyCollectionView : ContentView
	{
		/// <summary>
		/// Set only by the three-argument constructor; while it is null, product taps do nothing.
		/// </summary>
		public CompanyDetailViewModel CompanyDetailViewModel { get; private set; }
		public CompanyCollectionItemModel ViewModel => BindingContext as CompanyCollectionItemModel;

        public CompanyCollectionView()
        {
            InitializeComponent();
        }

        public CompanyCollectionView(CompanyDetailViewModel companyDetailViewModel, CompanyCollectionItemModel model, double width)
        {
            InitializeComponent();
            this.CompanyDetailViewModel = companyDetailViewModel;
            // Must come before the image call, because ViewModel reads BindingContext.
            BindingContext = model;
            ImageViewHelper.SetImageSource(header, ViewModel.URL);
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
        }

        private async void ProductTapGestureRecognizer_Tapped(object sender, EventArgs args)
        {
            try
            {
                if (CompanyDetailViewModel == null)
                {
                    return;
                }

                // A Tag of "12" loads product 12; a non-numeric Tag throws and lands in the catch.
                var product = await ProductRepository.GetOneById(Convert.ToInt32(((CustomStackLayout)sender).Tag));
                ProductDetailViewModel vm = new ProductDetailViewModel(product);
                await Utils.NavigationService.PushAsync(new ProductDetailPageNoSwipe(vm));

            }
            catch (Exception ex)
            {
                // The handler is async void, so exceptions are handled here.
                App.HandleException(ex, true);
            }
        }
    }
}
