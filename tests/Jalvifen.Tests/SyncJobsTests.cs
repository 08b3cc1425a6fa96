/*
 * Drives sync, the home feed and the detail pages end to end against a backend fixture whose
 * catalogue holds the rows the app downloads. Tests edit that catalogue through Change, whose
 * disposable puts the table back, and slow it with Stall, which holds the catalogue's lock.
 * BackendFixture.Offline, the connectivity flag and the endpoint variable take the network away.
 * Pushes arrive as Android broadcasts, and alerts are collected from the MessagingCenter signal
 * that pages raise. Sync flags such as RefreshViewModel.IsSyncing are static, so several tests
 * wait for them to clear before ending.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using Jalvifen.Database.Repository;
using Jalvifen.Model.Sync;
using Jalvifen.Services;
using Jalvifen.Services.Service;
using Jalvifen.Utils;
using Jalvifen.Views.PopupPages;
using Jalvifen.Views.RootPages;
using Jalvifen.Views.DetailPages;
using Jalvifen.ViewModels.Home;
using Jalvifen.ViewModels;
using Plugin.Connectivity;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace Jalvifen.Tests
{
    /// <summary>Sync, home feed and the detail pages, run as their users run them.</summary>
    [Collection("App")]
    public class SyncJobsTests
    {
        /// <summary>
        /// The collection's backend fixture, supplied by xUnit; its Catalogue holds the backend's
        /// rows, table by table.
        /// </summary>
        readonly BackendFixture _backend;

        public SyncJobsTests(BackendFixture backend) => _backend = backend;

        /// <summary>Changes the backend's rows of a table for the test, and puts them back after.</summary>
        IDisposable Change(string table, Action<JsonArray> change)
        {
            var catalogue = _backend.Catalogue;
            JsonNode saved;
            // The copy and the edit take the catalogue's lock, the same lock Stall holds, so a
            // change waits while the backend is stalled.
            lock (catalogue)
            {
                // The table is deep-cloned before the edit, so the undo restores the rows as they
                // were whatever the change did in place.
                saved = catalogue[table].DeepClone();
                change(catalogue[table].AsArray());
            }
            // The undo swaps the saved clone back in under the lock, restoring the whole table.
            return new Undo(() => { lock (catalogue) catalogue[table] = saved; });
        }

        const string SpringCampaign = "{\"MessageType\":\"C\",\"CampaignId\":\"SPRING2026\"}";

        /// <summary>Delivers a push for the spring campaign as Android does, and waits until the app has stored it.</summary>
        static void Receive(AppDriver app, long id)
        {
            // The broadcast comes from the notifications test class's Push helper, with action
            // RECEIVED and the message id.
            app.Run(() => Jalvifen.Droid.MainActivity.Instance.SendBroadcast(ListsNotificationsSettingsJobsTests.Push("RECEIVED", id, SpringCampaign)));
            // Polls for up to 15 seconds until the repository returns a stored notification for
            // the id; .Result blocks on each lookup.
            Assert.True(SpinWait.SpinUntil(() => NotificationRepository.GetOneByMsgId(id.ToString()).Result != null, 15000));
        }

        /// <summary>Holds the backend's catalogue, so its sync requests wait (a slow backend) until this thread disposes it.</summary>
        IDisposable Stall()
        {
            var catalogue = _backend.Catalogue;
            // Monitor.Enter ties the lock to this thread, and Monitor.Exit from another thread
            // throws, so the tests that stall are synchronous and dispose it where they took it.
            Monitor.Enter(catalogue);
            return new Undo(() => Monitor.Exit(catalogue));
        }

        /// <summary>The messages of the alerts shown from now on.</summary>
        static List<string> Alerts()
        {
            var alerts = new List<string>();
            // The list itself is the subscriber, so each list gets only the alerts signalled after
            // this call.
            MessagingCenter.Subscribe<Page, AlertArguments>(alerts, Page.AlertSignalName, (_, a) => alerts.Add(a.Message));
            return alerts;
        }

        [Fact]
        public async Task FirstDownloadAfterSignInFillsTheDatabaseAndCannotBeClosedWhileNothingIsSynced()
        {
            // A user signed in whose first download never ran starts the app offline: the app says so.
            Settings.Login(await UserService.Signin(AppDriver.NewAccount()));
            // The connectivity plugin's flag is set directly; the first download needs a
            // connection and must alert.
            CrossConnectivity.Current.IsConnected = false;
            var alerts = Alerts();
            using (var offline = new AppDriver())
                Assert.True(offline.WaitFor(() => alerts.Contains(TextResources.MsgInternetRequired) && offline.Current is HomePage));
            CrossConnectivity.Current.IsConnected = true;

            using var app = new AppDriver();
            var texts = new List<string>();
            var stillOpen = false;
            // A fresh account for the real sign-in that follows.
            var account = AppDriver.NewAccount();
            app.SignIn(account.EmailAddress, account.Password);
            var refresh = app.Page<RefreshPage>();
            app.Run(() =>
            {
                // Records each SyncProgressText as it changes, to check the stages afterwards.
                refresh.ViewModel.PropertyChanged += (_, e) => { if (e.PropertyName == "SyncProgressText") texts.Add(refresh.ViewModel.SyncProgressText); };
                // A background tap and the back button both try to close the refresh popup;
                // stillOpen checks, in the same pass, that it stays while no sync has finished.
                refresh.SendBackgroundClick();
                Jalvifen.Droid.MainActivity.Instance.OnBackPressed();
                stillOpen = Settings.User.LastSyncDateTime == null && Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Contains(refresh);
            });
            Assert.True(app.WaitFor(() => Settings.User.LastSyncDateTime != null && app.Current is HomePage));

            Assert.True(stillOpen);
            // The last stage reported is inserting data; products were synced along the way.
            Assert.Equal(TextResources.LblInsertingData, texts.Last());
            Assert.Contains(TextResources.LblSyncingProducts, texts);
            // The seed catalogue holds 3 products and 2 companies.
            Assert.Equal(3, await SyncRepository.RecordCount<ProductModel>());
            Assert.Equal(2, await SyncRepository.RecordCount<CompanyModel>());
        }

        [Fact]
        public async Task ASyncFromMoreFetchesOnlyWhatChangedAndPrunesWhatTheBackendDropped()
        {
            using var app = new AppDriver();
            app.SignInAndSync();
            // Kept to check that a cancelled sync leaves it unchanged and a finished one moves it
            // forward.
            var lastSync = Settings.User.LastSyncDateTime;
            using var products = Change("ProductModel", rows =>
            {
                rows[0]["Name"] = "Rosa Avalanche+";                 // edited without a change date: not fetched again
                rows[1]["Name"] = "Tulipa Gold";
                // The tulip's rename comes with a new change date, so the next sync fetches it.
                rows[1]["ChangedOn"] = DateTime.UtcNow;
                // The dropped third row is what the sync must prune.
                rows.RemoveAt(2);
            });

            // Without a connection the manual sync says so.
            var alerts = Alerts();
            CrossConnectivity.Current.IsConnected = false;
            // TapMenu picks the Sync entry of the More menu.
            app.TapMenu(TextResources.LblSync);
            Assert.True(app.WaitFor(() => alerts.Contains(TextResources.MsgInternetRequired)));
            CrossConnectivity.Current.IsConnected = true;

            // More > Sync offers the new data; the user starts it and cancels: nothing changes.
            app.TapMenu(TextResources.LblSync);
            var refresh = app.Page<RefreshPage>();
            // Update and Cancel are clicked in one pass, so the cancel lands before the sync gets
            // far.
            app.Run(() => { app.Click(app.Button(TextResources.LblUpdate)); app.Click(app.Button(TextResources.BtnCancel)); });
            // The check for updates as the main page shows again offers it anew.
            RefreshPage again = null;
            // The refresh page must be a new instance, shown by the next check for updates, with
            // no sync marked as running; again is assigned inside the wait.
            Assert.True(app.WaitFor(() => (again = app.Current as RefreshPage) != null && again != refresh && !RefreshViewModel.IsSyncing));
            Assert.Equal(lastSync, Settings.User.LastSyncDateTime);
            // Still 3 rows: the cancelled sync changed nothing.
            Assert.Equal(3, await SyncRepository.RecordCount<ProductModel>());

            app.Click(app.Button(TextResources.LblUpdate));
            Assert.True(app.WaitFor(() => Settings.User.LastSyncDateTime > lastSync && app.Current is HomePage));
            // Ids 1 to 3 are asked for and only 1 and 2 remain: the rose keeps its old name, since
            // its edit had no change date, and the tulip is renamed.
            Assert.Equal(new[] { "Rosa Avalanche", "Tulipa Gold" }, (await ProductRepository.Get(new[] { 1, 2, 3 })).OrderBy(p => p.Id).Select(p => p.Name));
        }

        [Fact]
        public async Task AFullSyncFromMoreAsksFirstAndBringsBackTheCatalogueThatAFailedUpdateRemoved()
        {
            using var app = new AppDriver();
            app.SignInAndSync();
            var lastSync = Settings.User.LastSyncDateTime;
            // The headless platform answers the next confirmation with Cancel, so the full sync
            // must not start and no refresh page shows within a second.
            HeadlessPlatform.Answers.Enqueue(TextResources.BtnCancel);
            app.TapMenu(TextResources.LblFullSync);
            Assert.False(app.WaitFor(() => app.Current is RefreshPage, 1000));
            Assert.Equal(lastSync, Settings.User.LastSyncDateTime);
            Assert.Equal(3, await SyncRepository.RecordCount<ProductModel>());

            // An update that fails midway (the backend is gone) removes the database and keeps the last sync time.
            var alerts = Alerts();
            // A new change date on the first product makes the check offer an update.
            using (Change("ProductModel", rows => rows[0]["ChangedOn"] = DateTime.UtcNow))
            {
                app.TapMenu(TextResources.LblSync);
                app.Page<RefreshPage>();
                // The backend goes away only after the refresh page is up, so the update itself
                // fails.
                using var offline = BackendFixture.Offline();
                app.Click(app.Button(TextResources.LblUpdate));
                Assert.True(app.WaitFor(() => alerts.Any()));
            }
            // With the catalogue restored by the end of the block, the app must be back on the
            // home page with no sync running.
            Assert.True(app.WaitFor(() => !RefreshViewModel.IsSyncing && app.Current is HomePage));
            // 0 products: the failed update removed the database, while the last sync time stayed.
            Assert.Equal(0, await SyncRepository.RecordCount<ProductModel>());
            Assert.Equal(lastSync, Settings.User.LastSyncDateTime);

            // A full sync then refills the database: 3 products, 2 companies and a later sync
            // time.
            app.TapMenu(TextResources.LblFullSync);
            app.Page<RefreshPage>();
            app.Click(app.Button(TextResources.LblUpdate));
            Assert.True(app.WaitFor(() => Settings.User.LastSyncDateTime > lastSync && app.Current is HomePage && !RefreshViewModel.IsSyncing));
            Assert.Equal(3, await SyncRepository.RecordCount<ProductModel>());
            Assert.Equal(2, await SyncRepository.RecordCount<CompanyModel>());
        }

        [Fact]
        public void AFirstDownloadCheckThatReturnsAtOnceLeavesTheCheckStillRunningMarkedAsRunning()
        {
            using var app = new AppDriver();
            app.SignInAndSync();
            // The stall holds the catalogue until the using block ends, keeping the More tab's
            // check waiting.
            using (Stall())
            {
                // The More tab's check for updates waits for a slow backend; meanwhile a full sync fails (the connection is gone)
                // and the main page shows again, whose first download check returns at once as a check is running.
                var more = app.Tab<UserMenuPage>();
                Assert.True(BaseViewModel.IsCheckingForUpdates);
                using (BackendFixture.Offline())
                {
                    // Taps the full sync entry in the More tab's single list; with the backend
                    // offline the full sync fails.
                    app.TapItem(app.All<ListView>(more).Single(), app.Run(() => more.ViewModel.Items.Single(i => i.Title == TextResources.LblFullSync)));
                    Assert.True(app.WaitFor(() => !RefreshViewModel.IsSyncing && app.Current is HomePage));
                }
                // The check started on the More tab is still waiting, so the flag must still be
                // set although the home page's check returned at once.
                Assert.True(BaseViewModel.IsCheckingForUpdates);
            }
        }

        [Fact]
        public void UpdateTappedWhileAnOpenedNotificationSyncsLeavesThatSyncMarkedAsRunning()
        {
            using var app = new AppDriver();
            app.SignInAndSync();
            // Stores notification 9001 first so it can be opened later.
            Receive(app, 9001);
            // A new change date makes the check offer an update.
            using var product = Change("ProductModel", rows => rows[0]["ChangedOn"] = DateTime.UtcNow);
            app.Run(() => App.Mainpage.SelectTab<ListsPage>());   // the check for updates as a tab shows offers them
            app.Page<RefreshPage>();
            using (Stall())
            {
                // The user opens the notification, whose campaign sync waits for a slow backend, and taps Update.
                app.Run(() => Jalvifen.Droid.MainActivity.Instance.SendBroadcast(ListsNotificationsSettingsJobsTests.Push("OPENED", 9001, SpringCampaign)));
                // The campaign sync has started and waits on the stalled catalogue.
                Assert.True(app.WaitFor(() => RefreshViewModel.IsSyncing));
                app.Click(app.Button(TextResources.LblUpdate));
                // Tapping Update while that sync runs must not clear its running flag.
                Assert.True(RefreshViewModel.IsSyncing);
            }
            // The notification goes again, as the notification test counts the stored ones.
            Assert.True(app.WaitFor(() => !RefreshViewModel.IsSyncing && !BaseViewModel.IsCheckingForUpdates));
            // Deletes the stored notification through the repository, on the driver's loop.
            app.Run(async () => { await NotificationRepository.Delete(await NotificationRepository.GetOneByMsgId("9001")); });
        }

        [Fact]
        public void AnOpenedNotificationWhoseSyncFailsSaysSoAndTheAppGoesOn()
        {
            using var app = new AppDriver();
            app.SignInAndSync();
            // Its own id, 9002, keeps this test's notification apart from 9001.
            Receive(app, 9002);
            var alerts = Alerts();
            using (BackendFixture.Offline())
            {
                app.Run(() => Jalvifen.Droid.MainActivity.Instance.SendBroadcast(ListsNotificationsSettingsJobsTests.Push("OPENED", 9002, SpringCampaign)));
                // Its campaign sync fails: the app says so, removes the half-synced data, and then says that the campaign needs a sync.
                Assert.True(app.WaitFor(() => alerts.Contains(TextResources.ErrSyncFirst)));
            }
            // One of the alerts names the failed AssetModel sync.
            Assert.Contains(alerts, a => a.StartsWith($"Syncing {nameof(AssetModel)} failed"));
        }

        [Fact]
        public async Task AProductSyncPagesThroughTheChangedProductsByTheirCountAndAFullSyncPrunesThemAgain()
        {
            using var app = new AppDriver();
            app.SignInAndSync();
            using var added = Change("ProductModel", rows =>
            {
                // Adds 1500 products, ids 1001 to 2500, each changed now; with the 3 seeded rows
                // the database must hold 1503.
                for (var id = 1001; id <= 2500; id++)
                    rows.Add(new JsonObject { ["Id"] = id, ["Name"] = $"Rose {id}", ["ChangedOn"] = DateTime.UtcNow });
            });
            // A RefreshViewModel made here, outside any page, and watched for its percentage
            // changes.
            var sync = new RefreshViewModel();
            var percentages = new List<string>();
            sync.PropertyChanged += (_, e) => { if (e.PropertyName == nameof(sync.SyncProgressPercentage)) percentages.Add(sync.SyncProgressPercentage); };
            app.Run(() => sync.Sync(SyncMode.Product));   // as a tapped product notification runs it

            // Progress starts at 0%, is reported once at 67% in between, reaches 100% and is then
            // cleared to an empty string.
            Assert.Equal(new[] { "0%", "67%", "100%", "" }, percentages);
            Assert.Equal(1503, await SyncRepository.RecordCount<ProductModel>());

            // Disposing early restores the 3-row table, so the offered update must prune the 1500
            // added rows.
            added.Dispose();
            // Waits for the refresh page the check for updates offers.
            app.Page<RefreshPage>();
            app.Click(app.Button(TextResources.LblUpdate));
            Assert.True(app.WaitFor(() => !RefreshViewModel.IsSyncing && app.Current is HomePage));
            Assert.Equal(3, await SyncRepository.RecordCount<ProductModel>());
        }

        [Theory]
        [InlineData(2)]      // the second page's request fails once
        [InlineData(1, 2)]   // the first page's request fails twice
        public async Task AProductPageWhoseRequestFailsIsAskedForAgainUntilItComes(params int[] offline)
        {
            using var app = new AppDriver();
            app.SignInAndSync();
            using var added = Change("ProductModel", rows =>
            {
                for (var id = 1001; id <= 2500; id++)
                    rows.Add(new JsonObject { ["Id"] = id, ["Name"] = $"Rose {id}", ["ChangedOn"] = DateTime.UtcNow });
            });
            app.Run(() => App.Mainpage.SelectTab<ListsPage>());   // the check for updates as a tab shows offers them
            var refresh = app.Page<RefreshPage>();
            // The connection is gone for the page requests that follow the given product progress updates.
            var endpoint = Environment.GetEnvironmentVariable("JALVIFEN_ENDPOINT");
            // Numbers the percentage notifications from 1.
            var updates = 0;
            refresh.ViewModel.PropertyChanged += (_, e) =>
            {
                if (e.PropertyName == nameof(RefreshViewModel.SyncProgressPercentage))
                    Environment.SetEnvironmentVariable("JALVIFEN_ENDPOINT", offline.Contains(++updates) ? "http://127.0.0.1:1" : endpoint);
            };
            app.Click(app.Button(TextResources.LblUpdate));
            Assert.True(app.WaitFor(() => !RefreshViewModel.IsSyncing && app.Current is HomePage));
            // Restored here too, in case the last notification left it unreachable.
            Environment.SetEnvironmentVariable("JALVIFEN_ENDPOINT", endpoint);
            // All 1503 rows arrive despite the failed requests.
            Assert.Equal(1503, await SyncRepository.RecordCount<ProductModel>());
        }

        /// <summary>Taps the home feed banner with the title once it is listed (its row's cell is made as the list's renderer makes it).</summary>
        static void TapBanner(AppDriver app, string title)
        {
            // The home page's feed list, found by its XAML name.
            var list = app.Page<HomePage>().FindByName<ListView>("homepageitems");
            var row = -1;
            // FindIndex gives the first row whose models include a banner with the title; a null
            // ItemsSource gives -1 and the wait goes on.
            Assert.True(app.WaitFor(() => (row = list.ItemsSource?.Cast<HomePageListModel>().ToList().FindIndex(r => r.Models.Any(m => m.DataItem.HeaderTitle == title)) ?? -1) >= 0));
            // TemplatedItems[row] builds the row's cell on the driver's loop, and the first label
            // with the title in it is tapped.
            app.Tap(app.All<Label>(app.Run(() => list.TemplatedItems[row])).First(l => l.Text == title));
        }

        /// <summary>
        /// Pops the root navigation page, leaving a detail page.
        /// </summary>
        static void Back(AppDriver app) => app.Run(() => App.RootNavigationPage.PopAsync());

        [Fact]
        public void TheHomeFeedListsItsBannersAndNewFlowersRefreshesAndOpensEachKind()
        {
            using var app = new AppDriver();
            app.SignInAndSync();
            var home = app.Page<HomePage>();
            // Waits until three new flowers and at least one banner row are listed.
            Assert.True(app.WaitFor(() => home.ViewModel.NewFlowers.Count == 3 && home.ViewModel.Items.Any()));
            Assert.Equal("Tulipa Strong Gold", home.ViewModel.NewFlowers.First().Title);

            TapBanner(app, "Rose of the month");
            Assert.Equal("Rosa Avalanche", app.Page<ProductDetailPageNoSwipe>().ViewModel.Name);
            Back(app);
            TapBanner(app, "Meet the grower");
            Assert.Equal("Bloemhof Kwekerij", app.Page<CompanyDetailPageNoSwipe>().ViewModel.Company.Name);
            Back(app);
            // The chrysanthemum is tapped by its label on the home page, among the new flowers.
            app.Tap(app.All<Label>(home).First(l => l.Text == "Chrysanthemum Baltica"));
            Assert.Equal("Chrysanthemum Baltica", app.Page<ProductDetailPageNoSwipe>().ViewModel.Name);
            Back(app);

            // The backend adds a campaign banner and a grower's banner; a pull brings both banners, but not the grower.
            using var company = Change("CompanyModel", rows => rows.Add(new JsonObject { ["Id"] = 3, ["Name"] = "Nieuw", ["IsGrower"] = true, ["ChangedOn"] = DateTime.UtcNow }));
            // Builds a banner row; every banner built here points at company 3, the company the
            // pull does not bring.
            JsonObject Banner(int id, int type, string title) => new JsonObject
            {
                ["Id"] = id, ["HomepageItemTypeId"] = type, ["HeaderTitle"] = title, ["SequenceNumber"] = id, ["CompanyId"] = 3, ["VerticalAssetId"] = 5,
                ["HorizontalAssetId"] = 5, ["StoryTitle1"] = "Tulips", ["StoryAssetId1"] = 17, ["PublishedOn"] = DateTime.UtcNow.AddDays(-1), ["ChangedOn"] = DateTime.UtcNow,
            };
            // Ids 5 and 6 lie above the seeded banners, so the wait below counts them with Id > 4.
            using var banners = Change("HomepageItemModel", rows => { rows.Add(Banner(5, 3, "New grower")); rows.Add(Banner(6, 2, "Tulip days")); });
            var alerts = Alerts();
            // SendRefreshing runs the list's pull-to-refresh as a pull gesture would.
            app.Run(() => ((IListViewController)home.FindByName<ListView>("homepageitems")).SendRefreshing());
            Assert.True(app.WaitFor(() => !home.ViewModel.IsRefreshing && home.ViewModel.Items.Count(r => r.Models.Any(m => m.DataItem.Id > 4)) == 2));
            TapBanner(app, "New grower");
            // The grower banner's company is not in the database, so the app asks for a sync.
            Assert.True(app.WaitFor(() => alerts.Contains(TextResources.ErrSyncFirst)));
            TapBanner(app, "Tulip days");
            Assert.Equal("Tulip days", ((HomeCampaignDetailViewModel)app.Page<HomeCampaignDetailPage>().BindingContext).HomePageDataModel.DataItem.HeaderTitle);
        }

        [Fact]
        public void ABannerOfATypeTheAppDoesNotHoldShowsAnErrorWhenTapped()
        {
            using var app = new AppDriver();
            app.SignInAndSync();
            // Type 9 is a banner type the app has no page for.
            using var banner = Change("HomepageItemModel", rows => rows.Add(new JsonObject
            {
                ["Id"] = 7, ["HomepageItemTypeId"] = 9, ["HeaderTitle"] = "Coming soon", ["SequenceNumber"] = 9, ["VerticalAssetId"] = 5,
                ["PublishedOn"] = DateTime.UtcNow.AddDays(-1), ["ChangedOn"] = DateTime.UtcNow,
            }));
            var alerts = Alerts();
            app.Run(() => ((IListViewController)app.Page<HomePage>().FindByName<ListView>("homepageitems")).SendRefreshing());
            TapBanner(app, "Coming soon"); // the first banner: a vertical row
            // Any alert will do, and the app must stay on the home page.
            Assert.True(app.WaitFor(() => alerts.Any() && app.Current is HomePage));
        }

        /// <summary>Whether the platform prints the line (photo browser, opened links) after the action runs on the main loop.</summary>
        static bool Prints(AppDriver app, string line, Action action)
        {
            // Output captures the lines printed while it is alive and is disposed after the check.
            using var output = new Output();
            app.Run(action);
            return output.Shows(line);
        }

        [Fact]
        public void ACampaignShowsItsStoriesOpensItsPhotoAndLinkAndPlaysItsVideo()
        {
            using var app = new AppDriver();
            app.SignInAndSync();
            // The three stories carry photo asset 17 and assets 15 and 14; the labels, the link
            // and the video asserted below come from them.
            using var banner = Change("HomepageItemModel", rows => rows.Add(new JsonObject
            {
                ["Id"] = 6, ["HomepageItemTypeId"] = 2, ["HeaderTitle"] = "Tulip days", ["SequenceNumber"] = 6, ["HorizontalAssetId"] = 17,
                ["VerticalAssetId"] = 17, ["PublishedOn"] = DateTime.UtcNow.AddDays(-1), ["ChangedOn"] = DateTime.UtcNow,
                ["StoryTitle1"] = "In the field", ["Story1"] = "Yellow everywhere.", ["StoryAssetId1"] = 17,
                ["StoryTitle2"] = "The film", ["StoryAssetId2"] = 15, ["StoryTitle3"] = "Read more", ["StoryAssetId3"] = 14,
            }));
            var home = app.Page<HomePage>();
            app.Run(() => ((IListViewController)home.FindByName<ListView>("homepageitems")).SendRefreshing());
            Assert.True(app.WaitFor(() => !home.ViewModel.IsRefreshing && home.ViewModel.Items.Any(r => r.Models.Any(m => m.DataItem.Id == 6))));
            TapBanner(app, "Tulip days");
            var page = app.Page<HomeCampaignDetailPage>();

            // Only visible labels with text count, in order: the header title, each story's title
            // and text, and the link.
            Assert.Equal(new[] { "Tulip days", "In the field", "Yellow everywhere.", "The film", "Read more", "https://www.example.com/flowercare" },
                app.All<Label>(page).Where(l => l.IsVisible && l.Text != null).Select(l => l.Text));
            var header = page.FindByName<Controls.CustomImage>("header");
            // The tap on the header waits until its Tag is set.
            Assert.True(app.WaitFor(() => header.Tag != null));
            Assert.True(Prints(app, "[photos] from 0: " + Constants.AmazonS3BaseUrl + "home-spring.M.jpg", () => app.Tap(header)));
            var photo = app.All<Controls.CustomImage>(page).Single(i => i.IsVisible && i.Tag != null && i != header);
            // The story photo uses asset 17 as the header does, so it prints the same line.
            Assert.True(Prints(app, "[photos] from 0: " + Constants.AmazonS3BaseUrl + "home-spring.M.jpg", () => app.Tap(photo)));
            var link = app.All<Label>(page).Single(l => l.Text == "https://www.example.com/flowercare");
            Assert.True(Prints(app, "[open] https://www.example.com/flowercare", () => app.Tap(link)));
            // Exactly one web view is visible, the video, whose URL carries the showinfo
            // parameter.
            var video = app.All<WebView>(page).Single(w => w.IsVisible);
            Assert.Equal("https://www.example.com/video/care?&showinfo=0", ((UrlWebViewSource)video.Source).Url);
        }

        [Fact]
        public void APushedCampaignThatCannotBeShownSaysSoAndItsPageCloses()
        {
            // A campaign of a header picture and no stories yet, and a push for it.
            using var item = Change("HomepageItemModel", rows => rows.Add(new JsonObject { ["Id"] = 7, ["HomepageItemTypeId"] = 2, ["HeaderTitle"] = "Soon",
                ["SequenceNumber"] = 7, ["HorizontalAssetId"] = 17, ["VerticalAssetId"] = 17, ["PublishedOn"] = DateTime.UtcNow.AddDays(-1), ["ChangedOn"] = DateTime.UtcNow }));
            // The set's name is the campaign id the push names, and the link row ties item 7 to
            // set 7.
            using var set = Change("HomepageSetModel", rows => rows.Add(new JsonObject { ["Id"] = 7, ["Name"] = "SOON", ["ChangedOn"] = DateTime.UtcNow }));
            using var link = Change("HomepageItemHomepageSetModel", rows => rows.Add(new JsonObject { ["Id"] = 7, ["HomepageSetId"] = 7, ["HomepageItemId"] = 7, ["ChangedOn"] = DateTime.UtcNow }));
            // The app starts only after the three tables are changed, so its first sync downloads
            // them.
            using var app = new AppDriver();
            app.SignInAndSync();
            app.Run(() => Jalvifen.Droid.MainActivity.Instance.SendBroadcast(ListsNotificationsSettingsJobsTests.Push("RECEIVED", 7, "{\"MessageType\":\"C\",\"CampaignId\":\"SOON\"}")));
            var page = app.Tab<NotificationPage>();
            var notifications = (NotificationViewModel)page.BindingContext;
            // The received push is listed on the notifications tab.
            Assert.True(app.WaitFor(() => notifications.Items.Count == 1));

            var alerts = Alerts();
            app.TapItem(app.All<ListView>().Single(), notifications.Items.Single());
            Assert.True(app.WaitFor(() => alerts.Any()));
            // The campaign page closes: the root navigation stack is back to one page.
            Assert.True(app.WaitFor(() => App.RootNavigationPage.StackDepth == 1 && app.Current is not HomeCampaignDetailPage));
        }

        /// <summary>Makes a user list on the Lists tab, as its user does.</summary>
        static UserListModel NewList(AppDriver app, string name)
        {
            var lists = app.Tab<ListsPage>();
            app.Click(app.Button(TextResources.LblAddNew));
            app.Page<NewListPage>();
            // Typed into the entry whose placeholder is the new-list text.
            app.Type(app.Entry(TextResources.PlhNewListItem), name);
            app.Click(app.Button("Ok"));
            Assert.True(app.WaitFor(() => app.Current is ListsPage));
            // Single throws if the name is listed twice, which the Guid suffixes given by the
            // caller prevent.
            return ((ListsViewModel)lists.BindingContext).Items.Single(l => l.Description == name);
        }

        /// <summary>Opens the add-to-list popup, lets its rows read whether the product is in their list (as shown rows do), ticks the lists and ends with the button.</summary>
        static void AddToLists(AppDriver app, ProductDetailPageNoSwipe page, string button, params UserListModel[] lists)
        {
            // The list icon on the product page opens the popup.
            app.Tap(app.All<Image>(page).Single(i => i.Source is FileImageSource f && f.File == "icon_list_text.png"));
            var popup = app.Page<AddProductToListPage>();
            var rows = app.All<ListView>(popup).Single();
            var shown = (AddProductToListViewModel)popup.BindingContext;
            // Waits until every list to tick is offered.
            Assert.True(app.WaitFor(() => lists.All(l => shown.Items.Any(i => i.Id == l.Id))));
            var items = shown.Items;
            var read = new HashSet<UserListModel>();
            app.Run(() =>
            {
                // Each row's IsSelected change marks that row as read.
                foreach (var item in items) item.PropertyChanged += (_, e) => { if (e.PropertyName == nameof(item.IsSelected)) read.Add(item); };
                // Reading TemplatedItems builds every row's cell, which is when a row reads its
                // membership.
                for (var row = 0; row < items.Count; row++) _ = rows.TemplatedItems[row];
            });
            // The taps come only after every row has read, so each tick starts from its list's
            // content.
            Assert.True(app.WaitFor(() => read.Count == items.Count));
            foreach (var list in lists) app.TapItem(rows, items.Single(i => i.Id == list.Id));
            app.Click(app.Button(button));
            // Either button closes the popup back to the product page.
            Assert.True(app.WaitFor(() => app.Current == page));
        }

        [Fact]
        public async Task AProductShowsItsDetailsTogglesAsFavouriteAndGoesIntoTheTickedLists()
        {
            using var app = new AppDriver();
            app.SignInAndSync();
            // Guid suffixes keep the list names unique across runs that share the database.
            var (bunch, vase) = (NewList(app, "Bunch " + Guid.NewGuid()), NewList(app, "Vase " + Guid.NewGuid()));
            app.Tab<HomePage>();
            TapBanner(app, "Rose of the month");
            var page = app.Page<ProductDetailPageNoSwipe>();
            var product = page.ViewModel;
            // circle.png is the not-favourite icon; the care items being set marks the details as
            // loaded.
            Assert.True(app.WaitFor(() => product.FlowerCareItems != null && product.FaveIcon == "circle.png"));

            // The second label shows the flower type; the January, March and April availability
            // codes differ as asserted.
            Assert.Equal(("Rosa Avalanche", "(Rose)", "MONTH_UNAVAILABLE", "MONTH_LIMITED_AVAILABILITY", "MONTH_AVAILABLE"),
                (product.Name, app.All<Label>(page)[1].Text, product.AvailabilityTypeCodeJan, product.AvailabilityTypeCodeMar, product.AvailabilityTypeCodeApr));
            Assert.True(Prints(app, "[photos] from 0: " + Constants.AmazonS3BaseUrl + "rose-avalanche.M.jpg 'Avalanche'", () => app.Tap(app.All<Controls.CustomImage>(page.FindByName<View>("carousel")).Single())));
            Assert.False(app.All<Label>(page).Single(l => l.Text == TextResources.LblReadLess).IsVisible);
            app.Tap(app.All<Label>(page).First(l => l.Text == TextResources.LblReadMore));
            Assert.True(app.All<Label>(page).Single(l => l.Text == TextResources.LblReadLess).IsVisible);
            // Tapping the availability grid fills the growers' assortment, both limited in March.
            app.Tap(page.FindByName<View>("gAvailability"));
            Assert.Equal(new[] { ("Bloemhof Kwekerij", "MONTH_LIMITED_AVAILABILITY"), ("Rozenkweek BV", "MONTH_LIMITED_AVAILABILITY") }, product.GrowerAssortmentShadow.Select(g => (g.CompanyName, g.AvailabilityTypeCodeMar)));
            Assert.Equal(1, app.All<Controls.CustomStackLayout>(page.FindByName<View>("flowerCareList")).Single().Tag);

            // Tapping the circle marks product 1, the rose, as a favourite, and the icon turns to
            // check.png.
            app.Tap(app.All<Image>(page).Single(i => i.Source is FileImageSource f && f.File == "circle.png"));
            Assert.True(app.WaitFor(() => product.FaveIcon == "check.png"));
            Assert.True(await UserListProductRepository.IsFavourite(1));

            AddToLists(app, page, "Cancel", bunch);                 // ticked, then cancelled: no list gets it
            Assert.False(await UserListProductRepository.IsInList(1, bunch.Id));
            AddToLists(app, page, "Ok", bunch, vase);
            Assert.True(SpinWait.SpinUntil(() => UserListProductRepository.IsInList(1, bunch.Id).Result && UserListProductRepository.IsInList(1, vase.Id).Result, 15000));
            // Adding to lists keeps the favourite mark.
            Assert.True(await UserListProductRepository.IsFavourite(1));
        }

        [Fact]
        public void ACompanyShowsItsLogoHeaderDescriptionInspirationsCertificatesProductsAndWebsite()
        {
            using var app = new AppDriver();
            app.SignInAndSync();
            TapBanner(app, "Meet the grower");
            var page = app.Page<CompanyDetailPageNoSwipe>();
            var company = page.ViewModel;
            // Waits for the company's assets before reading their URIs.
            Assert.True(app.WaitFor(() => company.AssetsLoaded));
            var images = Constants.AmazonS3BaseUrl;
            // Header and inspiration use the M size and the logo the S size; the certificate is a
            // bare file name, shown through the base URL as checked next.
            Assert.Equal((images + "bloemhof-header.M.jpg", images + "bloemhof-logo.S.jpg", "bloemhof-certificate.jpg"),
                (company.CompanyHeaderUri, company.CompanyLogoUri, company.CompanyCertificateItems.Single()));
            Assert.True(app.WaitFor(() => page.FindByName<Image>("companyHeader").Source != null && page.FindByName<Image>("companyLogo").Source != null));
            Assert.Equal(new[] { "Bloemhof Kwekerij", "Rose and tulip grower" }, app.All<Label>(page).Take(2).Select(l => l.Text));
            Assert.True(app.WaitFor(() => app.All<Image>(page).Any(i => i.Source is UriImageSource u && u.Uri.ToString() == images + "bloemhof-certificate.jpg")));
            Assert.True(Prints(app, "[photos] from 0: " + images + "bloemhof-inspiration.M.jpg", () => app.Tap(app.All<Controls.CustomImage>(page.FindByName<View>("carousel")).Single())));
            // Tapping the company name opens its website.
            Assert.True(Prints(app, "[open] https://www.example.com/bloemhof", () => app.Tap(app.All<Label>(page).First(l => l.Text == "Bloemhof Kwekerij"))));
            Assert.True(app.WaitFor(() => app.Current == page));

            var products = page.FindByName<ListView>("flowList");
            // The products list's first cell, built on the driver's loop, holds the tulip.
            app.Tap(app.All<Label>(app.Run(() => products.TemplatedItems[0])).Single(l => l.Text == "Tulipa Strong Gold"));
            Assert.Equal("Tulipa Strong Gold", app.Page<ProductDetailPageNoSwipe>().ViewModel.Name);
        }

        /// <summary>Opens the product's page from the home feed and its flower-care tile.</summary>
        static FlowerCareDetailPageNoSwipe OpenFlowerCare(AppDriver app, Action openProduct)
        {
            openProduct();
            var product = app.Page<ProductDetailPageNoSwipe>();
            // The care tile exists only once the care items are loaded.
            Assert.True(app.WaitFor(() => product.ViewModel.FlowerCareItems != null));
            app.Tap(app.All<Controls.CustomStackLayout>(product.FindByName<View>("flowerCareList")).Single());
            var page = app.Page<FlowerCareDetailPageNoSwipe>();
            // The page's view model may be null at first, which the wait allows for.
            Assert.True(app.WaitFor(() => page.ViewModel?.LoadedData == true));
            return page;
        }

        [Fact]
        public void FlowerCareShowsItsHeaderItemsLogoVideoAndWebsite()
        {
            using var app = new AppDriver();
            app.SignInAndSync();
            var roses = OpenFlowerCare(app, () => TapBanner(app, "Rose of the month"));
            var care = roses.ViewModel;
            var images = Constants.AmazonS3BaseUrl;
            // Rose care uses the S size for both header and logo.
            Assert.Equal((images + "care-rose-header.S.jpg", images + "care-rose-logo.S.jpg"), (care.FlowerCareHeaderUri, care.FlowerCareLogoUri));
            Assert.True(app.WaitFor(() => roses.FindByName<Image>("flowercareHeader").Source != null && roses.FindByName<Image>("flowercareLogo").Source != null));
            var texts = new[] { "Roses", "Caring for roses", "Lasts up to ten days", "Cut the stems at an angle" };
            // Intersect keeps the page's order, so the four texts must appear in this order.
            Assert.Equal(texts, app.All<Label>(roses).Select(l => l.Text).Intersect(texts));
            Assert.True(Prints(app, "[photos] from 0: " + images + "care-rose-info.S.jpg", () => app.Tap(app.All<Controls.CustomImage>(roses.FindByName<View>("carousel")).Single())));
            Assert.True(app.WaitFor(() => roses.FindByName<WebView>("wvVideo") is { IsVisible: true, Source: UrlWebViewSource { Url: "https://www.example.com/video/care?&showinfo=0" } }));
            Assert.True(Prints(app, "[open] https://www.example.com/flowercare", () => app.Tap(app.All<Label>(roses).First(l => l.Text == "Roses"))));

            // Tulips have no pictures, video or website: the page shows their texts only.
            Back(app);
            // Two pops: the care page and then the rose's product page.
            Back(app);
            var tulips = OpenFlowerCare(app, () => app.Tap(app.All<Label>(app.Page<HomePage>()).First(l => l.Text == "Tulipa Strong Gold")));
            Assert.Equal("Use cold water", tulips.ViewModel.FlowerCare.ConsumerTips);
            Assert.False(tulips.FindByName<WebView>("wvVideo").IsVisible);
            Assert.Empty(tulips.ViewModel.FlowerCareImages);
        }
    }
}
