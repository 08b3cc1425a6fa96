using System;
using Jalvifen.Model;
using Jalvifen.Services;
using Jalvifen.Utils;
using Jalvifen.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvifen.Views.DetailPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductDetailPageNoSwipe : ContentPage
    {
        /// <summary>
        /// Prevents the swipe on iOS when a CarouselView item is outside the practical limits of a transition.  (That means x-movement is more than 20 px)
        /// </summary>
        private bool notSwipeInvoked;
        /// <summary>
        /// Is to prevent that multiple columns are selected instead of one on Android.
        /// </summary>
        private bool androidSelectControlFlag;

        private ProductDetailPageNoSwipeViewModel _viewModel;
        public ProductDetailPageNoSwipe(Product.ProductGroup group)
        {
            InitializeComponent();

            BindingContext  = _viewModel = new ProductDetailPageNoSwipeViewModel(group);

            // Each new instance subscribes here, so every pushed page receives shopping list
            // updates until it is taken off the navigation stack.
            ShoppingListService.ItemUpdatedEvent += ShoppingListService_ItemAddedEvent;
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();
            // A page taken off the navigation stack in any way (back button or arrow, a pop, a pop
            // to root) has no parent; the service then lets go of it.
            if (Parent == null)
                ShoppingListService.ItemUpdatedEvent -= ShoppingListService_ItemAddedEvent;
        }

        private void ShoppingListService_ItemAddedEvent()
        {
            _viewModel.ShoppingListItems = ShoppingListService.GetListItems();
        }

        protected override bool OnBackButtonPressed()
        {
            // ShoppingListService holds the handler and would keep this page and its view model
            // alive; it lets go here, before the view model is cleared, and in OnParentSet.
            ShoppingListService.ItemUpdatedEvent -= ShoppingListService_ItemAddedEvent;
            _viewModel.CreateProductGroupForMobile = null;
            _viewModel.ProductList = null;
            _viewModel.Images = null;
            _viewModel.ShoppingListItems = null;
            _viewModel = null;
            BindingContext = null;
            // This runs after _viewModel is cleared, so a position event raised during teardown
            // would hit a null view model if the order were changed.
            this.carousel.PositionSelected -= this.carousel_PositionSelected;
            
            return base.OnBackButtonPressed();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Re-arms the iOS guard so the next swipe after returning to this page can open a
            // product again.
            notSwipeInvoked = false;
        }
        void ProductDetailView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (e.Item == null)
                return;

            ((ListView)sender).SelectedItem = null; // de-select the row
        }

        // when this event is fired the first time we want to save the info of the product and then push the detail page
        async void carousel_PositionSelected(object sender, CarouselView.FormsPlugin.Abstractions.PositionSelectedEventArgs e)
        {
                if (Device.RuntimePlatform == Device.Android)
                {
                    var product = new Product();

                    // e.NewValue is used as an index into ProductList, so the carousel's Images
                    // must stay in the same order and count as ProductList.
                    product = _viewModel.ProductList[e.NewValue];

                    // The visit is saved before the push on both platforms, so it is recorded even
                    // when the flag suppresses navigation.
                    await ViewModelDetail.SaveInfoToDB(AppConstants.PAGE_ID_ASSORTMENT, product.ProductId.ToString(AppConstants.INT_FORMAT),
                            product.Description, (int)Enumerators.AssortmentViewType.FLOWERS);

                    if (!androidSelectControlFlag) {
                        Application.Current.MainPage.Navigation.PushAsync(new ProductDetailPageNoSwipe(product.HasGroup));
                    }
                    // The flag flips on every event, so with a steady stream of selections only
                    // every other one pushes a page: the first, third, fifth and so on.
                    androidSelectControlFlag = !androidSelectControlFlag;
                }
                else if (!notSwipeInvoked)
                {
                    // Toggling orientation and IsEnabled resets the carousel's gesture state so
                    // the pending iOS swipe is not carried on; notSwipeInvoked then blocks this
                    // branch until OnAppearing clears it on return to the page.
                    this.carousel.Orientation = CarouselView.FormsPlugin.Abstractions.CarouselViewOrientation.Vertical;
                    // disable the swipe event
                    this.carousel.IsEnabled = false;
                    this.carousel.IsEnabled = true;
                    this.carousel.Orientation = CarouselView.FormsPlugin.Abstractions.CarouselViewOrientation.Horizontal;
                    notSwipeInvoked = true;

                var product = new Product();

                product = _viewModel.ProductList[e.NewValue];

                await ViewModelDetail.SaveInfoToDB(AppConstants.PAGE_ID_ASSORTMENT, product.ProductId.ToString(AppConstants.INT_FORMAT),
                    product.Description, (int)Enumerators.AssortmentViewType.FLOWERS);
                
                //create new page which is shown when a new item is selected
                Application.Current.MainPage.Navigation.PushAsync(new ProductDetailPageNoSwipe(product.HasGroup));
            }

            return;
        }
    }
}
