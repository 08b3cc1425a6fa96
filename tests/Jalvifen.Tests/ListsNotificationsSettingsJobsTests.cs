using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.Locations;
using Com.Symetec.Android;
using Jalvifen.Database.Repository;
using Jalvifen.Droid;
using Jalvifen.Model.Sync;
using Jalvifen.ViewModels;
using Jalvifen.Views.DetailPages;
using Jalvifen.Views.PopupPages;
using Jalvifen.Views.RootPages;
using Org.Json;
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
        /// <summary>
        /// Each call signs up a new account, and the caller disposes the driver.
        /// </summary>
        static AppDriver SignedIn()
        {
            var app = new AppDriver();
            app.SignInAndSync();
            return app;
        }

        /// <summary>The threads on which the view model sets the property from now on.</summary>
        static List<int> ThreadsSetting(System.ComponentModel.INotifyPropertyChanged viewModel, string property)
        {
            // The list fills as events arrive, so it must be attached before the action being
            // checked. If nothing is recorded, the later one-element comparison fails.
            var threads = new List<int>();
            viewModel.PropertyChanged += (_, e) => { if (e.PropertyName == property) threads.Add(Environment.CurrentManagedThreadId); };
            return threads;
        }

        /// <summary>
        /// TemplatedItems follows ItemsSource order, so the item's index in the source finds its
        /// cell.
        /// </summary>
        static Cell Row(AppDriver app, ListView list, object item) => app.Run(() =>
            ((ITemplatedItemsView<Cell>)list).TemplatedItems[list.ItemsSource.Cast<object>().ToList().IndexOf(item)]);

        [Fact]
        public void ListsAreAddedNamedAndDeletedButNotTheFavourites()
        {
            using var app = SignedIn();
            var page = app.Tab<ListsPage>();
            var vm = (ListsViewModel)page.BindingContext;
            // The Guid in each name lets the waits below match only the lists this test made.
            var name = Guid.NewGuid().ToString("N");

            // Ok with no name typed keeps NewListPage in front; the label reading "X" closes it.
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

            // A reload still running would drop the one that follows the delete (the view model runs one at a time).
            Assert.True(app.WaitFor(() => !vm.IsBusy));
            var rows = page.FindByName<ListView>("ItemsListView");
            // The favourites list, the item with an empty description, has no context actions, so
            // it offers no delete or share from its row.
            Assert.Empty(Row(app, rows, vm.Items.Single(l => l.Description == "")).ContextActions);
            var delete = Row(app, rows, vm.Items.Single(l => l.Description == "Roses " + name)).ContextActions.Single(m => m.Text == TextResources.LblDelete);
            var threads = ThreadsSetting(vm, nameof(vm.Items));
            app.Run(() => ((IMenuItemController)delete).Activate());
            Assert.True(app.WaitFor(() => !vm.Items.Any(l => l.Description == "Roses " + name) && !vm.IsBusy));
            Assert.Equal(new[] { app.Run(() => Environment.CurrentManagedThreadId) }, threads.Distinct());   // the list reloads on the main thread

            // A list is shared as its name and one line a product; a share the user cancels says so.
            var tulips = vm.Items.Single(l => l.Description == "Tulips " + name);
            // Product 2 of the synced catalogue is Tulipa Strong Gold, the line the shared text is
            // expected to hold.
            app.Run(async () => { await UserListProductRepository.Save(new UserListProductModel { UserListId = tulips.Id, ProductId = 2 }); });
            var share = Row(app, rows, tulips).ContextActions.Single(m => m.Text == TextResources.LblShare);
            using (var output = new Output())
            {
                // With no answer queued, the first share's text is printed. The queued Cancel then
                // makes the second share print the not-shared toast instead.
                app.Run(() => ((IMenuItemController)share).Activate());
                Assert.True(output.Shows("Tulips " + name + "\n\nTulipa Strong Gold ("));
                HeadlessPlatform.Answers.Enqueue(TextResources.BtnCancel);
                app.Run(() => ((IMenuItemController)share).Activate());
                Assert.True(output.Shows("[toast] " + TextResources.MsgDidNotShareList));
            }

            // A list saved straight to the repository shows up only after the pull-to-refresh
            // reloads. The wait also needs IsRefreshing back to false.
            app.Run(async () => { await UserListRepository.Save(new UserListModel { Description = "Lilies " + name, CreateDateTime = DateTime.Now }); });
            app.Run(() => rows.BeginRefresh());
            Assert.True(app.WaitFor(() => vm.Items.Any(l => l.Description == "Lilies " + name) && !rows.IsRefreshing));
        }

        [Fact]
        public void AListShowsItsProductsWhichOpenAndAreRemovedAndTheEmptyListLeadsToSearch()
        {
            using var app = SignedIn();
            // Products 1 and 2 become favourites before the Lists tab loads, so the favourites row
            // lists both.
            app.Run(async () => { await UserListProductRepository.AddToFavourites(1); await UserListProductRepository.AddToFavourites(2); });
            var lists = (ListsViewModel)app.Tab<ListsPage>().BindingContext;
            Assert.True(app.WaitFor(() => lists.Items.Any(l => l.Description == "")));
            app.TapItem(app.All<ListView>().Single(), lists.Items.Single(l => l.Description == ""));
            var page = app.Page<UserListProductsPage>();
            var list = app.All<ListView>().Single();
            Assert.Equal(new[] { "Rosa Avalanche", "Tulipa Strong Gold" }, page.ViewModel.SearchResults.Select(p => p.Title).OrderBy(t => t));

            app.TapItem(list, page.ViewModel.SearchResults.First());
            app.Page<ProductDetailPageNoSwipe>();
            app.Run(() => app.Current.Navigation.PopAsync());

            HeadlessPlatform.Answers.Enqueue(TextResources.BtnCancel);
            // The list starts with two products, so the expected counts 2, 1, 0 show that the
            // first pass, met by the queued Cancel, removes nothing. Each later pass removes one.
            foreach (var left in new[] { 2, 1, 0 })
            {
                app.Run(() => ((IMenuItemController)Row(app, list, page.ViewModel.SearchResults.First()).ContextActions.Single()).Activate());
                Assert.True(app.WaitFor(() => page.ViewModel.SearchResults.Count == left));
            }
            Assert.True(page.ViewModel.ShowAddNewButton);
            // The Discover flowers button is looked up under the list's header and leads to
            // SearchPage.
            app.Click(app.All<Button>((Element)list.Header).Single(b => b.Text == TextResources.LblDiscoverFlowers));
            app.Page<SearchPage>();
        }

        static T OpenFromMore<T>(AppDriver app, string item) where T : Page
        {
            app.TapMenu(item);
            return app.Page<T>();
        }

        [Fact]
        public void SettingsAreStoredAndLocationAsksThePermissionAndStartsAndStopsTheLocationService()
        {
            using var app = SignedIn();
            var page = OpenFromMore<SettingsPageAndroid>(app, TextResources.LblSettings);
            // Switch cells come in table order. The stored file checked at the end shows that 0 is
            // CheckForUpdates, 1 is SaveImages and 2 is LocationActive.
            var cells = app.Run(() => page.FindByName<TableView>("table").Root.SelectMany(s => s).OfType<SwitchCell>().ToList());
            app.Run(() => { cells[0].On = false; cells[1].On = true; });

            // A denied permission turns the location switch back off and binds no service. The
            // answer is set to Granted before the service check and the next switch-on.
            CrossPermissions.Current.RequestAnswer = _ => PermissionStatus.Denied;
            app.Run(() => cells[2].On = true);
            Assert.True(app.WaitFor(() => !cells[2].On));
            CrossPermissions.Current.RequestAnswer = _ => PermissionStatus.Granted;
            Assert.False(MainActivity.Instance.Bound);

            app.Run(() => cells[2].On = true);
            var gps = (LocationManager)MainActivity.Instance.GetSystemService(Context.LocationService);
            // Tracking means the LocationManager holds a request whose listener is the activity's
            // bound service.
            bool Tracking() => gps.Requests.Any(r => r.Listener == MainActivity.Instance.Service);
            Assert.True(app.WaitFor(() => MainActivity.Instance.Bound && Tracking()));
            foreach (var step in new[] { "OnPause", "OnResume" }) // a share sheet in front, then gone
                app.Run(() => typeof(MainActivity).GetMethod(step, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(MainActivity.Instance, null));
            // Turning the GPS provider off drops the request, and turning it back on restores it
            // while the switch stays on.
            app.Run(() => gps.SetProviderEnabled(MainActivity.Instance, LocationManager.GpsProvider, false));
            Assert.False(Tracking());
            app.Run(() => gps.SetProviderEnabled(MainActivity.Instance, LocationManager.GpsProvider, true));
            Assert.True(Tracking());
            app.Run(() => cells[2].On = false);
            Assert.False(Tracking());

            // The file is read after the page is popped. LocalApplicationData resolves under the
            // XDG_DATA_HOME that BackendFixture sets, and the expected values are the three
            // switches as last set.
            app.Run(() => page.Navigation.PopAsync());
            var stored = Newtonsoft.Json.Linq.JObject.Parse(System.IO.File.ReadAllText(System.IO.Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Jalvifen", "settings.json")))["User"]["AppSettings"];
            Assert.Equal((false, true, false), ((bool)stored["CheckForUpdates"], (bool)stored["SaveImages"], (bool)stored["LocationActive"]));
        }

        [Fact]
        public void AboutShowsTheInstalledVersionAndBuild()
        {
            using var app = SignedIn();
            OpenFromMore<AboutPage>(app, TextResources.LblAbout);
            // The expected text matches the version "1.0" and build 1 that AppDriver installs the
            // package with.
            Assert.Contains(app.All<Label>(), l => l.Text == "v1.0 (build 1)");
        }

        /// <summary>
        /// Builds the broadcast the push receiver handles. The id is reused as TimeSent and as the
        /// title suffix, and a null data string leaves Data null.
        /// </summary>
        internal static Intent Push(string action, long id, string data) => new Intent("com.symetec.push." + action).PutExtra("com.symetec.push.message",
            new PushMessage { Id = id, Title = "Spring " + id, Message = "Tulips", TimeSent = id, Data = data == null ? null : new JSONObject(data) });

        [Fact]
        public void PushesAreStoredCountedOpenedAndListedWithTheirReadState()
        {
            using var app = SignedIn();
            const string campaign = "{\"MessageType\":\"C\",\"CampaignId\":\"SPRING2026\"";
            app.Run(() =>
            {
                // Push 1 is a campaign, push 2 a campaign with an EndDate, and push 3 carries no
                // data. The tab title and the later item count both come to 2, for pushes 1 and 2.
                MainActivity.Instance.SendBroadcast(Push("RECEIVED", 1, campaign + "}"));
                MainActivity.Instance.SendBroadcast(Push("RECEIVED", 2, campaign + ",\"EndDate\":\"01-01-2020\"}"));
                MainActivity.Instance.SendBroadcast(Push("RECEIVED", 3, null));
            });
            // The title with the bracketed count sits on NotificationPage's Parent, the page
            // holding it in the tabs.
            var tab = app.Run(() => (Page)App.Mainpage.GetTab<NotificationPage>().Parent);
            Assert.True(app.WaitFor(() => tab.Title == TextResources.LblNotifications + " (2)"));

            // Opening push 1 shows its campaign page and marks it read, so afterwards the items
            // read true for 1 and false for 2.
            app.Run(() => MainActivity.Instance.SendBroadcast(Push("OPENED", 1, campaign + "}")));
            app.Page<HomeCampaignDetailPage>();
            app.Run(() => app.Current.Navigation.PopAsync());
            var page = app.Tab<NotificationPage>();
            var vm = (NotificationViewModel)page.BindingContext;
            Assert.True(app.WaitFor(() => vm.Items.Count == 2));
            Assert.Equal(new[] { true, false }, vm.Items.OrderBy(n => n.MsgId).Select(n => n.IsRead));

            var list = app.All<ListView>().Single();
            // Tapping push 2 marks it read but opens no page, so the Notifications tab stays in
            // front.
            app.TapItem(list, vm.Items.Single(n => n.MsgId == "2"));
            Assert.True(app.WaitFor(() => vm.Items.All(n => n.IsRead)));
            Assert.IsType<NotificationPage>(app.Current);

            // A push that comes while the page is shown is listed by the page's timer, on the main thread.
            var threads = ThreadsSetting(vm, nameof(vm.Items));
            app.Run(() => MainActivity.Instance.SendBroadcast(Push("RECEIVED", 4, campaign + "}")));
            Assert.True(app.WaitFor(() => vm.Items.Count == 3));
            Assert.Equal(new[] { app.Run(() => Environment.CurrentManagedThreadId) }, threads.Distinct());
            // The already read push 1 still opens its campaign page when tapped.
            app.TapItem(list, vm.Items.Single(n => n.MsgId == "1"));
            app.Page<HomeCampaignDetailPage>();
        }
    }
}
