using System;
using System.Linq;
using Android.Content;
using Android.Locations;
using Jalvifen.Database.Repository;
using Jalvifen.Droid;
using Jalvifen.Model.Sync;
using Jalvifen.Services;
using Jalvifen.ViewModels;
using Jalvifen.Views.Authentication;
using Jalvifen.Views.DetailPages;
using Jalvifen.Views.PopupPages;
using Jalvifen.Views.RootPages;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace Jalvifen.Tests
{
    [Collection("App")]
    public class ListsNotificationsSettingsJobsTests
    {
        static AppDriver SignedIn()
        {
            var app = new AppDriver();
            SyncJobsTests.SignInAndSync(app);
            return app;
        }

        static T Tab<T>(AppDriver app) where T : ContentPage, new()
        {
            app.Run(() => App.Mainpage.SelectTab<T>());
            return app.Page<T>();
        }

        static Cell Row(AppDriver app, ListView list, object item) => app.Run(() =>
            ((ITemplatedItemsView<Cell>)list).TemplatedItems[list.ItemsSource.Cast<object>().ToList().IndexOf(item)]);

        [Fact]
        public void ListsAreAddedNamedAndDeletedButNotTheFavourites()
        {
            using var app = SignedIn();
            var page = Tab<ListsPage>(app);
            var vm = (ListsViewModel)page.BindingContext;
            var name = Guid.NewGuid().ToString("N");

            app.Click(app.Button(TextResources.LblAddNew));
            app.Page<NewListPage>();
            app.Click(app.Button("Ok"));
            Assert.IsType<NewListPage>(app.Current);
            app.Tap(app.All<Label>().First(l => l.Text == "X"));
            Assert.True(app.WaitFor(() => app.Current is ListsPage));

            foreach (var list in new[] { "Roses " + name, "Tulips " + name })
            {
                app.Click(app.Button(TextResources.LblAddNew));
                app.Page<NewListPage>();
                app.Type(app.Entry(TextResources.PlhNewListItem), list);
                app.Click(app.Button("Ok"));
                Assert.True(app.WaitFor(() => app.Current is ListsPage && vm.Items.Any(l => l.Description == list)));
            }

            var list_ = page.FindByName<ListView>("ItemsListView");
            Assert.Empty(Row(app, list_, vm.Items.Single(l => l.Description == "")).ContextActions);
            var delete = Row(app, list_, vm.Items.Single(l => l.Description == "Roses " + name)).ContextActions.Single();
            app.Run(() => ((IMenuItemController)delete).Activate());
            Assert.True(app.WaitFor(() => !vm.Items.Any(l => l.Description == "Roses " + name)));

            app.Run(() => UserListRepository.Save(new UserListModel { Description = "Lilies " + name, CreateDateTime = DateTime.Now }));
            app.Run(() => list_.BeginRefresh());
            Assert.True(app.WaitFor(() => vm.Items.Any(l => l.Description == "Lilies " + name) && !list_.IsRefreshing));
        }

        [Fact]
        public void AListShowsItsProductsWhichOpenAndAreRemovedAndTheEmptyListLeadsToSearch()
        {
            using var app = SignedIn();
            app.Run(async () => { await UserListProductRepository.AddToFavourites(1); await UserListProductRepository.AddToFavourites(2); });
            var lists = Tab<ListsPage>(app);
            app.TapItem(lists.FindByName<ListView>("ItemsListView"), ((ListsViewModel)lists.BindingContext).Items.Single(l => l.Description == ""));
            var page = app.Page<UserListProductsPage>();
            var list = app.All<ListView>().Single();
            Assert.Equal(new[] { "Rosa Avalanche", "Tulipa Strong Gold" }, page.ViewModel.SearchResults.Select(p => p.Title).OrderBy(t => t));

            app.TapItem(list, page.ViewModel.SearchResults.First());
            app.Page<ProductDetailPageNoSwipe>();
            app.Run(() => app.Current.Navigation.PopAsync());

            HeadlessPlatform.Answers.Enqueue(TextResources.BtnCancel);
            foreach (var left in new[] { 2, 1, 0 })
            {
                app.Run(() => ((IMenuItemController)Row(app, list, page.ViewModel.SearchResults.First()).ContextActions.Single()).Activate());
                Assert.True(app.WaitFor(() => page.ViewModel.SearchResults.Count == left));
            }
            Assert.True(page.ViewModel.ShowAddNewButton);
            app.Click(app.All<Button>((Element)list.Header).Single(b => b.Text == TextResources.LblDiscoverFlowers));
            app.Page<SearchPage>();
        }
    }
}
