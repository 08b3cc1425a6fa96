/*
 * Shows the products of one user list. LoadData blocks while it reads the list's products from the
 * repository into ProductModels. It then adds a SearchResults entry for each product, and tapping
 * an entry opens a detail page. LoadDetails builds ProductDetailViewModels from the same
 * ProductModels, so it needs LoadData to have run first. Until then ProductModels is null.
 */
namespace Jalvifen.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading.Tasks;
    using Acr.UserDialogs;
    using Database.Repository;
    using Model.Sync;
    using Services.Utils;
    using Utils;
    using Views.DetailPages;

    public class UserListProductsViewModel : BaseViewModel, IProductViewModel
    {
        public UserListProductsViewModel()
        {
        }

        /// <summary>
        /// ListId is set only here, so an instance made with the parameterless constructor loads
        /// list 0.
        /// </summary>
        public UserListProductsViewModel(int userListId, string title)
            : this()
        {
            Title = title;
            ListId = userListId;
        }

        public bool ShowAddNewButton
        {
            get => GetValue<bool>();
            set => SetValue(value);
        }

        public ObservableCollection<IMenuItem> SearchResults { get; } = new ObservableCollection<IMenuItem>();

        public List<ExtendedProductModel> ProductModels { get; set; }

        public ObservableCollection<ProductDetailViewModel> DetailViewModels { get; } = new ObservableCollection<ProductDetailViewModel>();

        public int SelectedIndex { get; set; }

        public int ListId { get; }

        public void LoadData()
        {
            SearchResults.Clear();

            ProductModels = new List<ExtendedProductModel>();
            // The repository call runs on a pool thread, and the caller waits for it, so
            // ProductModels is filled before menu entries are built from it.
            Task.WaitAll(Task.Run(async () =>
            {
                var newModels = await UserListProductRepository.GetUserListProductsAll(ListId);
                foreach (var model in newModels)
                {
                    ProductModels.Add(new ExtendedProductModel
                    {
                        ProductModel = model,
                        ViewModel = this
                    });
                }
            }));

            ProductModels.ForEach(p =>
            {
                SearchResults.Add(new MenuItem(p.ProductModel.Name, p.ProductModel.Thumbnail, true, async () =>
                {
                    using (UserDialogs.Instance.Loading(TextResources.LblLoading, null, null, true, MaskType.Black))
                    {
                        // If a no-swipe detail page is already on the stack, nothing is pushed, so
                        // a second tap does not stack another detail page.
                        if (NavigationService.NavigationStack.Any(P => P is ProductDetailPageNoSwipe))
                            return;
                        await NavigationService.PushAsync(
                            new ProductDetailPageNoSwipe(
                                new ProductDetailViewModel(ProductModels.Single(c => c.ProductModel.Id == p.ProductModel.Id).ProductModel)));
                    }
                })
                {
                    DataItem = p
                });
            });
            // The add-new button is shown only when the list has no products.
            ShowAddNewButton = SearchResults.Any() == false;
        }

        public void LoadDetails(bool clearPassedModels)
        {
            // With clearPassedModels the detail view models of an earlier call go first, so they
            // are not duplicated.
            if (clearPassedModels)
            {
                DetailViewModels.Clear();
            }

            // Without clearing, each call appends another full set of detail view models; for
            // example, two calls on 3 products give 6.
            DetailViewModels.AddRange(ProductModels.Select(s => new ProductDetailViewModel(s.ProductModel)));
        }

        public void SetSelectedIndex(int index)
        {
            SelectedIndex = index;
        }
    }
}
