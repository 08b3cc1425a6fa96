/*
 * Each test opens an AppDriver and, where it checks printed lines, an Output, and disposes both at
 * its end. Between those steps it clicks, taps, types and picks through the app's pages. It then
 * asserts on the current page, on Settings, on the repositories and services, and on lines the
 * headless platform prints. Every class in the App collection runs one test after another under
 * xUnit, which these tests depend on because Settings and HeadlessPlatform.Answers are static and
 * shared.
 */
using System;
using System.Linq;
using Jalvifen.Database.Repository;
using Jalvifen.Services;
using Jalvifen.Services.Service;
using Jalvifen.Utils;
using Jalvifen.Views.Authentication;
using Jalvifen.Views.DetailPages;
using Jalvifen.Views.PopupPages;
using Jalvifen.Views.RootPages;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace Jalvifen.Tests
{
    /// <summary>Signing in and up, the password, the account and logging out, through the app's screens.</summary>
    [Collection("App")]
    public class AccountJobsTests
    {
        /// <summary>
        /// The match is by exact Text, so a label built from FormattedText spans is not found, and
        /// First throws when nothing matches.
        /// </summary>
        static View Text(AppDriver app, string text) => app.All<Label>().First(l => l.Text == text);

        /// <summary>
        /// The count is capped at 100 by the page size, which is enough because callers only
        /// compare it with 0; Result blocks until the repository task ends.
        /// </summary>
        static int Products(AppDriver app) => app.Run(() => ProductRepository.Get(0, 100)).Result.Count;

        [Fact]
        public void FacebookLoginIsDeclinedAndTheLoginPageStays()
        {
            using var output = new Output();
            using var app = new AppDriver();
            app.Page<LoginPage>();
            app.Tap(Text(app, TextResources.LblFacebook));
            Assert.True(output.Shows("[auth] login declined"));
            Assert.False(Settings.IsLoggedIn);
            Assert.IsType<LoginPage>(app.Current);
        }

        [Fact]
        public void SignUpByEmail()
        {
            // The existing account's address should raise the exists error as soon as it is typed,
            // before any submit.
            var taken = AppDriver.NewAccount();
            using var output = new Output();
            using var app = new AppDriver();
            app.Click(app.Button(TextResources.LblSignUp));
            app.Page<SignupChoicePage>();
            app.Tap(Text(app, TextResources.LblEmailAddressPassword));
            app.Page<SignUpPage>();
            // The N format gives 32 hex digits without hyphens, so each run signs up with an
            // address no earlier run has used.
            var email = $"{Guid.NewGuid():N}@example.com";
            app.Type(app.Entry(TextResources.LblName), "Bea");
            app.Type(app.Entry(TextResources.LblEmailAddress), taken.EmailAddress);
            Assert.True(output.Shows(TextResources.ErrEmailAddressExists));
            app.Type(app.Entry(TextResources.LblEmailAddress), email);
            app.Type(app.Entry(TextResources.LblPassword), "pw1");
            // The repeated password differs, so the sign-up button must stay disabled even with a
            // name, an email and an occupation set.
            app.Type(app.Entry(TextResources.LblPasswordRepeat), "pw2");
            app.Run(() => app.All<Picker>().Single().SelectedIndex = 0);
            // The sign-up button is assumed to be the last Button the page holds.
            var signUp = app.All<Button>().Last();
            Assert.False(app.Run(() => signUp.IsEnabled));
            app.Type(app.Entry(TextResources.LblPasswordRepeat), "pw1");
            Assert.True(app.WaitFor(() => signUp.IsEnabled));
            app.Click(signUp);
            Assert.True(app.WaitFor(() => Settings.IsLoggedIn && app.Current is HomePage));
            Assert.Equal(email, Settings.User.Email);
        }

        [Fact]
        public void SignUpWithFacebookOrLinkedInRunsToTheDecliningSignIn()
        {
            using var output = new Output();
            using var app = new AppDriver();
            // One app serves both providers, and the loop ends on the login page, so the next
            // round starts again from the sign-up button there.
            foreach (var provider in new[] { TextResources.LblFacebook, TextResources.LblLinkedIn })
            {
                app.Click(app.Button(TextResources.LblSignUp));
                app.Page<SignupChoicePage>();
                app.Tap(Text(app, provider));
                app.Page<SignupDetailSocialPage>();
                var submit = app.All<Button>().Single();
                Assert.False(app.Run(() => submit.IsEnabled));
                // Picking an occupation is what enables submit; the assertion before it shows that
                // the empty picker keeps the button off.
                app.Run(() => app.All<Picker>().Single().SelectedIndex = 1);
                Assert.True(app.Run(() => submit.IsEnabled));
                app.Click(submit);
                Assert.True(output.Shows("[auth] login declined"));
                Assert.False(Settings.IsLoggedIn);
                Assert.True(app.WaitFor(() => app.Current is LoginPage));
                // The output is cleared so that the second provider's check cannot pass on the
                // line printed by the first.
                output.Clear();
            }
        }

        [Fact]
        public void LostPasswordRefusesAnUnknownEmailAndSendsToAKnownOne()
        {
            var account = AppDriver.NewAccount();
            using var output = new Output();
            using var app = new AppDriver();
            app.Click(app.Button(TextResources.LblLostPassword));
            app.Page<ResendPasswordPage>();
            app.Type(app.Entry(TextResources.LblEmailAddress), "nobody@example.com");
            app.Click(app.Button(TextResources.BtnSendPassword));
            Assert.True(output.Shows(TextResources.ErrUserNotExists));
            app.Type(app.Entry(TextResources.LblEmailAddress), account.EmailAddress);
            app.Click(app.Button(TextResources.BtnSendPassword));
            Assert.True(output.Shows(TextResources.LblPasswordSent));
            Assert.IsType<LoginPage>(app.Current);
        }

        [Fact]
        public void ThePrivacyStatementOpensFromTheLoginPageAndFromMore()
        {
            using var app = new AppDriver();
            app.Click(app.Button(TextResources.LblPrivacyStatement));
            app.Page<PrivacyPolicyPage>();
            // The stub activity hands the back press to the main page first and finishes only when
            // no page takes it, so IsFinishing staying false shows the page was closed instead.
            app.Run(() => Jalvifen.Droid.MainActivity.Instance.OnBackPressed()); // Android's back button closes the page, not the app
            app.Page<LoginPage>();
            Assert.False(Jalvifen.Droid.MainActivity.Instance.IsFinishing);
            app.SignInAndSync();
            app.TapMenu(TextResources.LblPrivacyStatement);
            app.Page<PrivacyPolicyPage>();
        }

        [Fact]
        public void AccountPageSavesEmailOccupationAndPasswordAndDeletesTheAccount()
        {
            var account = AppDriver.NewAccount();
            var other = AppDriver.NewAccount();
            using var output = new Output();
            using var app = new AppDriver();
            app.SignInAndSync(account);
            app.TapMenu(TextResources.LblAccount);
            app.Page<AccountPage>();
            app.Type(app.Entry(TextResources.LblEmailAddress), other.EmailAddress);
            app.Click(app.Button(TextResources.LblSave));
            Assert.True(output.Shows(TextResources.ErrEmailAddressExists));
            var email = $"{Guid.NewGuid():N}@example.com";
            app.Type(app.Entry(TextResources.LblEmailAddress), email);
            // Index 3 is checked against OccupationHelper.Occupations[3], which assumes the picker
            // lists occupations in that list's order.
            app.Run(() => app.All<Picker>().Single().SelectedIndex = 3);
            app.Click(app.Button(TextResources.LblSave));
            Assert.True(app.WaitFor(() => Settings.User.Email == email));
            var occupation = OccupationHelper.Occupations[3];
            Assert.Equal(occupation, Settings.User.Occupation);
            app.Type(app.Entry(TextResources.LblPassword), "new");
            app.Type(app.Entry(TextResources.LblPasswordRepeat), "new");
            app.Click(app.Button(TextResources.LblChangePassword));
            Assert.True(app.WaitFor(() => Settings.User.Password == "new"));
            // The stored user is read back, so the check covers what was saved and not only
            // Settings.
            var stored = UserService.Get().Result;
            Assert.Equal((email, occupation), (stored.Email, stored.Occupation));

            app.Click(app.Button(TextResources.LblLinkSocialAccount));
            var link = app.Page<LinkSocialPage>();
            // Single throws unless exactly one item is titled Facebook.
            app.TapItem(app.All<ListView>(link).Single(), app.Run(() => link.ViewModel.Items.Single(i => i.Title == TextResources.LblFacebook)));
            Assert.True(output.Shows("[auth] login declined"));
            Assert.True(app.WaitFor(() => app.Current is AccountPage));

            app.Click(app.Button(TextResources.LblDeleteAccount));
            app.Page<LoginPage>();
            Assert.False(Settings.IsLoggedIn);
            Assert.False(UserService.EmailExists(email).Result);
        }

        [Fact]
        public void LogoutFromMoreAsksFirstThenClearsTheDatabase()
        {
            using var app = new AppDriver();
            app.SignInAndSync();
            Assert.NotEqual(0, Products(app));
            // The queued Cancel answers the first logout confirmation, so the app must stay signed
            // in. The second tap finds the queue empty, so that alert is answered with its accept
            // button.
            HeadlessPlatform.Answers.Enqueue(TextResources.BtnCancel);
            app.TapMenu(TextResources.LblLogout);
            Assert.False(app.WaitFor(() => app.Current is LoginPage, 1000));
            app.TapMenu(TextResources.LblLogout);
            app.Page<LoginPage>();
            Assert.False(Settings.IsLoggedIn);
            Assert.Equal(0, Products(app));
        }

        [Fact]
        public void ARefusedSignInEmptiesTheDatabaseAndReturnsToTheLoginPage()
        {
            using var output = new Output();
            using var app = new AppDriver();
            app.SignInAndSync();
            Assert.NotEqual(0, Products(app));
            // Deleting the user directly makes the next sync's sign-in fail, as if it had happened
            // from another device.
            Assert.True(UserService.Delete().Result); // as from another phone: the backend no longer knows the user
            app.TapMenu(TextResources.LblSync);
            app.Page<LoginPage>();
            // The alert line has the form "[alert] title: message [accept] [cancel]", so matching
            // up to " [" does not depend on the button texts.
            Assert.True(output.Shows($"[alert] {TextResources.LblError}: {TextResources.LblAuthenticationFailed} ["));
            Assert.False(Settings.IsLoggedIn);
            Assert.Equal(0, Products(app));
        }
    }
}
