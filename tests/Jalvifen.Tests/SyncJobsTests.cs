using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using System.Linq;
using System.Threading.Tasks;
using Jalvifen.Database.Repository;
using Jalvifen.Model.Sync;
using Jalvifen.Services;
using Jalvifen.Services.Service;
using Jalvifen.Utils;
using Jalvifen.Views.Authentication;
using Jalvifen.Views.PopupPages;
using Jalvifen.Views.RootPages;
using Jalvifen.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace Jalvifen.Tests
{
    /// <summary>Issue 12: sync, home feed and the detail pages, run as their users run them.</summary>
    [Collection("App")]
    public class SyncJobsTests
    {
        readonly BackendFixture _backend;

        public SyncJobsTests(BackendFixture backend) => _backend = backend;

        /// <summary>Changes the backend's rows of a table for the test, and puts them back after.</summary>
        IDisposable Change(string table, Action<JsonArray> change)
        {
            var catalogue = _backend.Catalogue;
            JsonNode saved;
            lock (catalogue)
            {
                saved = catalogue[table].DeepClone();
                change(catalogue[table].AsArray());
            }
            return new Undo(() => { lock (catalogue) catalogue[table] = saved; });
        }

        sealed class Undo : IDisposable
        {
            readonly Action _undo;
            public Undo(Action undo) => _undo = undo;
            public void Dispose() => _undo();
        }

        static void TapMenu(AppDriver app, string title)
        {
            app.Run(() => App.Mainpage.SelectTab<UserMenuPage>());
            var menu = app.Page<UserMenuPage>();
            app.TapItem(app.All<ListView>(menu).Single(), menu.ViewModel.Items.Single(i => i.Title == title));
        }

        /// <summary>Signs a new user in on the login page and waits until the first download has put the catalogue in SQLite
        /// (and the check for updates that follows it is done).</summary>
        internal static void SignInAndSync(AppDriver app)
        {
            var account = AppDriver.NewAccount();
            var login = app.Page<LoginPage>();
            HeadlessPlatform.Answers.Enqueue(account.EmailAddress);
            HeadlessPlatform.Answers.Enqueue(account.Password);
            app.Run(() => login.ViewModel.PromptUsernamePasswordLogin.Execute(null));
            Assert.True(app.WaitFor(() => Settings.User?.LastSyncDateTime != null && app.Current is HomePage && !BaseViewModel.IsCheckingForUpdates, 30000));
        }

        /// <summary>The messages of the alerts shown from now on.</summary>
        static List<string> Alerts()
        {
            var alerts = new List<string>();
            MessagingCenter.Subscribe<Page, AlertArguments>(alerts, Page.AlertSignalName, (_, a) => alerts.Add(a.Message));
            return alerts;
        }

        [Fact]
        public async Task FirstDownloadAfterSignInFillsTheDatabaseAndCannotBeClosedWhileNothingIsSynced()
        {
            // A user signed in whose first download never ran starts the app offline: the app says so.
            Settings.Login(await UserService.Signin(AppDriver.NewAccount()));
            Connections.InternetAvailable = false;
            var alerts = Alerts();
            using (var offline = new AppDriver())
                Assert.True(offline.WaitFor(() => alerts.Contains(TextResources.MsgInternetRequired) && offline.Current is HomePage));
            Connections.InternetAvailable = true;

            using var app = new AppDriver();
            var texts = new List<string>();
            var closed = true;
            var account = AppDriver.NewAccount();
            HeadlessPlatform.Answers.Enqueue(account.EmailAddress);
            HeadlessPlatform.Answers.Enqueue(account.Password);
            app.Run(() => app.Page<LoginPage>().ViewModel.PromptUsernamePasswordLogin.Execute(null));
            var refresh = app.Page<RefreshPage>();
            app.Run(() =>
            {
                refresh.ViewModel.PropertyChanged += (_, e) => { if (e.PropertyName == "SyncProgressText") texts.Add(refresh.ViewModel.SyncProgressText); };
                refresh.SendBackgroundClick();
                Jalvifen.Droid.MainActivity.Instance.OnBackPressed();
                closed = Settings.User.LastSyncDateTime == null && !Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Contains(refresh);
            });
            Assert.True(app.WaitFor(() => Settings.User.LastSyncDateTime != null && app.Current is HomePage));

            Assert.False(closed);
            Assert.Equal(TextResources.LblInsertingData, texts.Last());
            Assert.Contains(TextResources.LblSyncingProducts, texts);
            Assert.Equal(3, await SyncRepository.RecordCount<ProductModel>());
            Assert.Equal(2, await SyncRepository.RecordCount<CompanyModel>());
        }
    

        [Fact]
        public async Task ASyncFromMoreFetchesOnlyWhatChangedAndPrunesWhatTheBackendDropped()
        {
            using var app = new AppDriver();
            SignInAndSync(app);
            var lastSync = Settings.User.LastSyncDateTime;
            using var products = Change("ProductModel", rows =>
            {
                rows[0]["Name"] = "Rosa Avalanche+";                 // edited without a change date: not fetched again
                rows[1]["Name"] = "Tulipa Gold";
                rows[1]["ChangedOn"] = DateTime.UtcNow;
                rows.RemoveAt(2);
            });

            // Without a connection the manual sync says so.
            var alerts = Alerts();
            Connections.InternetAvailable = false;
            TapMenu(app, TextResources.LblSync);
            Assert.True(app.WaitFor(() => alerts.Contains(TextResources.MsgInternetRequired)));
            Connections.InternetAvailable = true;

            // More > Sync offers the new data; the user starts it and cancels: nothing changes.
            TapMenu(app, TextResources.LblSync);
            var refresh = app.Page<RefreshPage>();
            app.Run(() => { app.Click(app.Button(TextResources.LblUpdate)); app.Click(app.Button(TextResources.BtnCancel)); });
            // The check for updates as the main page shows again offers it anew.
            RefreshPage again = null;
            Assert.True(app.WaitFor(() => (again = app.Current as RefreshPage) != null && again != refresh && !RefreshViewModel.IsSyncing));
            Assert.Equal(lastSync, Settings.User.LastSyncDateTime);
            Assert.Equal(3, await SyncRepository.RecordCount<ProductModel>());

            app.Click(app.Button(TextResources.LblUpdate));
            Assert.True(app.WaitFor(() => Settings.User.LastSyncDateTime > lastSync && app.Current is HomePage));
            Assert.Equal(new[] { "Rosa Avalanche", "Tulipa Gold" }, (await ProductRepository.Get(new[] { 1, 2, 3 })).OrderBy(p => p.Id).Select(p => p.Name));
        }
    

        [Fact]
        public async Task AProductSyncPagesThroughTheChangedProductsByTheirCountAndAFullSyncPrunesThemAgain()
        {
            using var app = new AppDriver();
            SignInAndSync(app);
            var added = Change("ProductModel", rows =>
            {
                for (var id = 1001; id <= 2500; id++)
                    rows.Add(new JsonObject { ["Id"] = id, ["Name"] = $"Rose {id}", ["ChangedOn"] = DateTime.UtcNow });
            });
            var sync = new RefreshViewModel();
            var percentages = new List<string>();
            sync.PropertyChanged += (_, e) => { if (e.PropertyName == nameof(sync.SyncProgressPercentage)) percentages.Add(sync.SyncProgressPercentage); };
            app.Run(() => sync.Sync(SyncMode.Product));   // as a tapped product notification runs it

            Assert.Equal(new[] { "0%", "67%", "100%", "" }, percentages);
            Assert.Equal(1503, await SyncRepository.RecordCount<ProductModel>());

            added.Dispose();
            app.Page<RefreshPage>();
            app.Click(app.Button(TextResources.LblUpdate));
            Assert.True(app.WaitFor(() => !RefreshViewModel.IsSyncing && app.Current is HomePage));
            Assert.Equal(3, await SyncRepository.RecordCount<ProductModel>());
        }
    }

    [Collection("Database")]
    public class SyncPruningTests : IClassFixture<DatabaseFixture>
    {
        [Fact]
        public async Task ASyncKeepsOnlyTheRowsThatTheIdListsName()
        {
            await BaseRepository.CreateTables();
            await BaseRepository.RemoveDatabase();
            static Task Insert(List<ProductModel> products, List<CompanyModel> companies, List<UpdateModel> ids) =>
                SyncRepository.InsertData(products, new(), new(), new(), new(), new(), new(), new(), new(), new(), new(), new(), new(), new(),
                    new(), new(), new(), new(), companies, new(), new(), new(), new(), new(), ids);
            await Insert(new() { new() { Id = 1, Name = "Rose" }, new() { Id = 2, Name = "Tulip" }, new() { Id = 3, Name = "Lily" } },
                new() { new() { Id = 1, Name = "Grower" } }, new());

            await Insert(new() { new() { Id = 2, Name = "Tulip+" } }, new(), new()
            {
                new() { UpdatedTable = nameof(ProductModel), Ids = new() { 1, 2 } },
                new() { UpdatedTable = nameof(CompanyModel), Ids = new() },
            });

            Assert.Equal(new[] { "Rose", "Tulip+" }, (await ProductRepository.Get(new[] { 1, 2, 3 })).OrderBy(p => p.Id).Select(p => p.Name));
            Assert.Equal(0, await SyncRepository.RecordCount<CompanyModel>());
        }
    }
}
