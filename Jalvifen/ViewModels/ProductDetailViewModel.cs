/*
 * Backs one product page. A constructor sets Id and a first Product, from either a full
 * ProductModel or a RecentlyAddedModel's id, title and thumbnail. LoadDetails then replaces
 * Product with the stored row, if one exists, and fills the photos, grower rows and care tiles. It
 * then fetches image sources in a task it does not await. The favourite toggle and the list popup
 * both act on UserListProductRepository through Id, and all text and month bindings read through
 * Product.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Jalvifen.Database.DerivedModels;
using Jalvifen.Database.Images;
using Jalvifen.Database.Repository;
using Jalvifen.Model.Sync;
using Jalvifen.Services.Utils;
using Jalvifen.Utils;
using Jalvifen.Views.DetailPages;
using Jalvifen.Views.PopupPages;
using Xamarin.Forms;

namespace Jalvifen.ViewModels
{
    /// <summary>
    /// One product: photos, availability per month, the growers that carry it, its flower care,
    /// and the favourite and list actions.
    /// </summary>
    public class ProductDetailViewModel : BaseViewModel
    {
        public int Id { get; }

        /// <summary>
        /// The passed product until LoadDetails swaps in the row with its availability codes;
        /// every bound product property follows it.
        /// </summary>
        public ProductModel Product
        {
            get => GetValue<ProductModel>();
            set
            {
                SetValue(value);
                // An empty property name tells bindings that every property changed, so the
                // derived getters such as Name and the month codes refresh after a single
                // assignment.
                OnPropertyChanged(string.Empty);
            }
        }

        public string Name => Product?.Name;
        public string CommonName => Product?.CommonName;
        public string Description => Product?.Description;

        /// <summary>
        /// The month codes stay null until Product is a VAvailabilityProductModel, so a plain
        /// ProductModel gives null for all twelve.
        /// </summary>
        VAvailabilityProductModel Availability => Product as VAvailabilityProductModel;
        public string AvailabilityTypeCodeJan => Availability?.AvailabilityTypeCodeJan;
        public string AvailabilityTypeCodeFeb => Availability?.AvailabilityTypeCodeFeb;
        public string AvailabilityTypeCodeMar => Availability?.AvailabilityTypeCodeMar;
        public string AvailabilityTypeCodeApr => Availability?.AvailabilityTypeCodeApr;
        public string AvailabilityTypeCodeMay => Availability?.AvailabilityTypeCodeMay;
        public string AvailabilityTypeCodeJun => Availability?.AvailabilityTypeCodeJun;
        public string AvailabilityTypeCodeJul => Availability?.AvailabilityTypeCodeJul;
        public string AvailabilityTypeCodeAug => Availability?.AvailabilityTypeCodeAug;
        public string AvailabilityTypeCodeSep => Availability?.AvailabilityTypeCodeSep;
        public string AvailabilityTypeCodeOct => Availability?.AvailabilityTypeCodeOct;
        public string AvailabilityTypeCodeNov => Availability?.AvailabilityTypeCodeNov;
        public string AvailabilityTypeCodeDec => Availability?.AvailabilityTypeCodeDec;

        public ObservableCollection<ImageContainer> Images { get; } = new ObservableCollection<ImageContainer>();

        public int PhotoIndex
        {
            get => GetValue<int>();
            set => SetValue(value);
        }

        public string FaveIcon
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        public bool ReadingFullDescription
        {
            get => GetValue<bool>();
            set => SetValue(value);
        }

        /// <summary>
        /// The growers carrying the product; the availability rows show only while unfolded.
        /// </summary>
        public List<VCompanyProductModel> GrowerAssortment
        {
            get => GetValue<List<VCompanyProductModel>>();
            set => SetValue(value);
        }

        public List<VCompanyProductModel> GrowerAssortmentShadow
        {
            get => GetValue<List<VCompanyProductModel>>();
            set => SetValue(value);
        }

        public List<FlowerCareItem> FlowerCareItems
        {
            get => GetValue<List<FlowerCareItem>>();
            set => SetValue(value);
        }

        public ICommand ToggleReadMore => new Command(() => ReadingFullDescription = !ReadingFullDescription);

        public ICommand ToggleAssortmentListVisibility => new Command(async () =>
        {
            // The list unfolds when the shadow is null or empty. A shadow holding 3 rows folds to
            // an empty list, and an empty shadow takes the whole GrowerAssortment. If
            // GrowerAssortment is itself empty, every tap unfolds to an empty list again.
            var unfold = !(GrowerAssortmentShadow?.Any() ?? false);
            GrowerAssortmentShadow = unfold ? GrowerAssortment : new List<VCompanyProductModel>();
            // The arrow turns only when the page is a ProductDetailPageNoSwipe; on any other page
            // the list still toggles, just without the animation.
            var arrow = (Page as ProductDetailPageNoSwipe)?.Arrow;
            if (arrow != null)
                await arrow.RotateTo(unfold ? 180 : 0);
        });

        public ICommand ToggleFavoriteCommand => new Command(async () => await ToggleFavorite());

        public async Task ToggleFavorite()
        {
            try
            {
                // The stored favourite state is checked on each toggle instead of FaveIcon, and
                // LoadFavourite then redraws the icon from what was saved.
                if (await UserListProductRepository.IsFavourite(Id))
                    await UserListProductRepository.RemoveFromFavourites(Id);
                else
                    await UserListProductRepository.AddToFavourites(Id);
                await LoadFavourite();
            }
            catch (Exception ex)
            {
                App.HandleException(ex, true);
            }
        }

        /// <summary>
        /// The popup reports the ticked lists; the product then stays in those and leaves the
        /// other non-favourite lists.
        /// </summary>
        public ICommand AddListCommand => new Command(async () =>
        {
            var page = new AddProductToListPage(Id);
            page.ListItemEvent += async (sender, listIds) =>
            {
                try
                {
                    // Every non-favourite link is deleted before any save. If the product sat in
                    // lists 4 and 9 and the user ticks 4 and 7, both old links go first and then 4
                    // and 7 are saved. The IsInList check skips any ticked list whose row survived
                    // the delete, so no row is saved twice.
                    await UserListProductRepository.DeleteAllNotFavorite(Id);
                    foreach (var listId in listIds)
                    {
                        if (!await UserListProductRepository.IsInList(Id, listId))
                            await UserListProductRepository.Save(new UserListProductModel { UserListId = listId, ProductId = Id });
                    }
                }
                catch (Exception ex)
                {
                    App.HandleException(ex, true);
                }
            };
            await NavigationService.PushPopupAsync(page);
        });

        public ProductDetailViewModel(ProductModel product)
        {
            Id = product.Id;
            Product = product;
        }

        public ProductDetailViewModel(RecentlyAddedModel recentlyAdded)
        {
            Id = recentlyAdded.ProductId;
            // From a recently added item only the id, the title (as Name) and the thumbnail are
            // known until LoadDetails fills in the rest.
            Product = new ProductModel { Id = recentlyAdded.ProductId, Name = recentlyAdded.Title, Thumbnail = recentlyAdded.Thumbnail };
        }

        async Task LoadFavourite() =>
            FaveIcon = await UserListProductRepository.IsFavourite(Id) ? "check.png" : "circle.png";

        public async Task LoadDetails()
        {
            try
            {
                // When no row comes back, the current Product is kept, so a recently added item
                // still shows its title.
                Product = await ProductRepository.GetOneByIdWithAvailability(Id) ?? Product;
                await LoadFavourite();

                foreach (var asset in await ProductAssetRepository.GetByProductId(Id))
                {
                    // Index is the collection's count at the moment of adding, so photos are
                    // numbered 0, 1, 2 in repository order. ".jpg" is removed from the file name
                    // before the thumbnail URL is built, turning "rose.jpg" into "rose".
                    Images.Add(new ImageContainer
                    {
                        Index = Images.Count,
                        Title = asset.Name,
                        Url = ProductImage.GetThumbnail(asset.FileName.Replace(".jpg", ""))
                    });
                }

                GrowerAssortment = await VCompanyProductRepository.GetByProductId(Id);
                // The shadow starts empty, so the grower rows open folded and the first toggle
                // unfolds them.
                GrowerAssortmentShadow = new List<VCompanyProductModel>();

                var flowerCareItems = new List<FlowerCareItem>();
                // Each care logo URL is awaited in turn, and the list is assigned only once it is
                // complete, so bindings see a single change.
                foreach (var flowerCare in await FlowerCareRepository.GetByProductId(Id))
                    flowerCareItems.Add(new FlowerCareItem { Id = flowerCare.Id, Url = await AssetRepository.GetFlowerCareLogo(flowerCare.Id) });
                FlowerCareItems = flowerCareItems;

                // Not awaited: the photos arrive in the background, one after another.
                Task.Run(async () =>
                {
                    // ToList snapshots the photos and care tiles that have a URL before any
                    // loading begins. Tiles without a URL never get an ImageSource. Exceptions
                    // thrown in here are outside the surrounding try.
                    foreach (var image in Images.Concat(flowerCareItems).Where(i => !string.IsNullOrEmpty(i.Url)).ToList())
                        image.ImageSource = await ImageViewHelper.GetImageSource(image.Url);
                });
            }
            catch (Exception ex)
            {
                App.HandleException(ex, true);
            }
        }

        /// <summary>
        /// A flower-care tile: the care item's id and its logo.
        /// </summary>
        public class FlowerCareItem : ImageContainer
        {
            public int Id { get; set; }
        }
    }
}
