/*
 * Signs out, starts the app, and expects the launch activity to bring up the login page with its
 * platform set.
 */
using Jalvifen.Services;
using Jalvifen.Views.Authentication;
using Xunit;

namespace Jalvifen.Tests
{
    [Collection("App")]
    public class DroidStartTests
    {
        [Fact]
        public void TheLaunchActivityShowsTheLoginPageWhenNobodyIsSignedIn()
        {
            Settings.Logout();
            using var app = new AppDriver();

            Assert.True(app.Page<LoginPage>().IsPlatformEnabled);
        }
    }
}
