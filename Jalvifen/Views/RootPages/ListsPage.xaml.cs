/*
 * Code-behind for a tab page showing the user's lists. Each time the tab appears it sets the main
 * page title and loads all lists through the view model. A popup collects a description for a new
 * list, which is saved and the lists reloaded before the popup closes. Tapping a list opens its
 * products page.
 */
using System;
using System.Threading.Tasks;
using Jalvifen.Database.Repository;
using Jalvifen.Model.Sync;
using Jalvifen.Utils;
using Jalvifen.ViewModels;
using Jalvifen.Views.DetailPages;
using Jalvifen.Views.Interfaces;
using Jalvifen.Views.PopupPages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvifen.Views.RootPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListsPage : IDataPage
    {
        /// <summary>
        /// Null if BindingContext is not a ListsViewModel; the handlers below assume it is set.
        /// </summary>
        ViewModels.ListsViewModel ViewModel => BindingContext as ViewModels.ListsViewModel;
        public ListsPage()
        {
            InitializeComponent();
        }

        public void OnTabAppeared()
        {
            if (App.RootNavigationPage != null)
            {
                App.Mainpage.Title = TextResources.LblLists;
            }
            // The returned task is not awaited, so loading may finish after this method returns.
            ViewModel.ExecuteLoadAllItemsCommand();
        }

        public Task Reload()
        {
            // Does nothing; loading is triggered from OnTabAppeared instead.
            return Task.CompletedTask;
        }

        async void AddNew_Clicked(object sender, EventArgs e)
        {
            var namePage = new NewListPage();
            namePage.ListItemEvent += AddNewItemToList;
            await NavigationService.PushPopupAsync(namePage);
        }

        async void AddNewItemToList(object sender, string description)
        {
            // Saving comes before reloading so the new list is included, and the popup closes only
            // after both.
            await UserListRepository.Save(new UserListModel {Description = description, CreateDateTime = DateTime.Now});
            await ViewModel.ExecuteLoadAllItemsCommand();
            await PopupNavigation.Instance.PopAsync(true);
        }

        void OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            var item = (UserListModel)e.Item;

            SymetecHelper.TrackEvent("userlistEvent.opened", null);

            NavigationService.PushAsync(new UserListProductsPage(new UserListProductsViewModel(item.Id, item.Description)));
        }

        void ViewCellOnBindingContextChanged(object sender, EventArgs e)
        {
            OnBindingContextChanged();
            // Checks the page's BindingContext, not the cell's.
            if (BindingContext == null)
            {
                return;
            }

            var viewCell = (ViewCell)sender;
            var list = viewCell.BindingContext as UserListModel;
            // Lists with a null or empty description keep no context actions.
            if (list != null && string.IsNullOrEmpty(list.Description))
            {
                viewCell.ContextActions.Clear();
            }
        }
    }
}
