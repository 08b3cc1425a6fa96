using System.Collections.Generic;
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
        /// <summary>Signs a new user in on the login page and waits until the first download has put the catalogue in SQLite.</summary>
        internal static void SignInAndSync(AppDriver app)
        {
            var account = AppDriver.NewAccount();
            var login = app.Page<LoginPage>();
            HeadlessPlatform.Answers.Enqueue(account.EmailAddress);
            HeadlessPlatform.Answers.Enqueue(account.Password);
            app.Run(() => login.ViewModel.PromptUsernamePasswordLogin.Execute(null));
            Assert.True(app.WaitFor(() => Settings.User?.LastSyncDateTime != null && app.Current is HomePage, 30000));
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
    }
}
