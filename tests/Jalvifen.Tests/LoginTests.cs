using Jalvifen.Services;
using Jalvifen.Views;
using Jalvifen.Views.Authentication;
using Xamarin.Forms.Platform.Android;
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
            var login = app.Page<LoginPage>();

            HeadlessPlatform.Answers.Enqueue(account.EmailAddress);
            HeadlessPlatform.Answers.Enqueue("wrong");
            app.Run(() => login.ViewModel.PromptUsernamePasswordLogin.Execute(null));
            Assert.True(app.WaitFor(() => login.ViewModel.ShowAuthFailedMessage));
            Assert.False(Settings.IsLoggedIn);

            HeadlessPlatform.Answers.Enqueue(account.EmailAddress);
            HeadlessPlatform.Answers.Enqueue("secret");
            app.Run(() => login.ViewModel.PromptUsernamePasswordLogin.Execute(null));
            Assert.True(app.WaitFor(() => Settings.IsLoggedIn && app.Current is not LoginPage));
            Assert.Equal("Anna", Settings.User.Name);
        }
    }
}
