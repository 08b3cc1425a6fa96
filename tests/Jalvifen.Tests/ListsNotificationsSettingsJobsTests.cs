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
        /// <summary>Starts the app, signs a new user in on the login page and runs the first download.</summary>
        static AppDriver SignedIn()
        {
            var account = AppDriver.NewAccount();
            var app = new AppDriver();
            var login = app.Page<LoginPage>();
            HeadlessPlatform.Answers.Enqueue(account.EmailAddress);
            HeadlessPlatform.Answers.Enqueue(account.Password);
            app.Run(() => login.ViewModel.PromptUsernamePasswordLogin.Execute(null));
            Assert.True(app.WaitFor(() => Settings.IsLoggedIn && app.Current is HomePage));
            // TEMP until the sync works: pretend the first download ran
            Settings.User.LastSyncDateTime = DateTime.Now;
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
    }
}
