/*
 * Signs in through the login page twice: a wrong password must show the authentication-failure
 * suggestion and keep the settings logged out, and the account's real password must log in, leave
 * the login page and store the account's name.
 */
using System.Linq;
using Jalvifen.Services;
using Jalvifen.Views.Authentication;
using Xamarin.Forms;
using Xunit;

namespace Jalvifen.Tests
{
    [Collection("App")]
    public class LoginTests
    {
        [Fact]
        public void AWrongPasswordShowsTheWarningAndTheRightOneOpensTheMainPage()
        {
            var account = AppDriver.NewAccount();
            using var app = new AppDriver();
            // The label is found before any sign-in, so the waits below watch this same instance
            // turn visible.
            var warning = app.All<Label>(app.Page<LoginPage>()).Single(l => l.Text == TextResources.LblAuthenticationFailedSuggestion);

            app.SignIn(account.EmailAddress, "wrong");
            Assert.True(app.WaitFor(() => warning.IsVisible));
            Assert.False(Settings.IsLoggedIn);

            app.SignIn(account.EmailAddress, account.Password);
            Assert.True(app.WaitFor(() => Settings.IsLoggedIn && app.Current is not LoginPage));
            Assert.Equal("Anna", Settings.User.Name);
        }
    }
}
