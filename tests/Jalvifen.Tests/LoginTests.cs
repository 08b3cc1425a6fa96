using System;
using System.Threading;
using Android.Content.PM;
using Android.Runtime;
using Jalvifen.Droid;
using Jalvifen.Model;
using Jalvifen.Services;
using Jalvifen.Services.Service;
using Jalvifen.Views;
using Jalvifen.Views.Authentication;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace Jalvifen.Tests
{
    [Collection("App")]
    public class LoginTests
    {
        /// <summary>The login page's e-mail prompt: a wrong password shows the warning, the right one opens the main page.</summary>
        [Fact]
        public void AWrongPasswordShowsTheWarningAndTheRightOneOpensTheMainPage()
        {
            var email = $"{Guid.NewGuid():N}@example.com";
            UserService.Signup(new AuthenticationModel { EmailAddress = email, Username = email, Name = "Anna", Password = "secret", Occupation = "Florist" }).Wait();
            Settings.Logout();
            PackageManager.Install("com.privitro.jalvifen", "1.0", 1, typeof(MainActivity));
            var loop = new MainLoop();
            LoginPage login = null;
            loop.Post(_ =>
            {
                var application = new MainApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
                application.OnCreate();
                application.StartActivity(application.PackageManager.GetLaunchIntentForPackage(application.PackageName));
                login = (LoginPage)((NavigationPage)Xamarin.Forms.Application.Current.MainPage).RootPage;
                HeadlessPlatform.Answers.Enqueue(email);
                HeadlessPlatform.Answers.Enqueue("wrong");
                login.ViewModel.PromptUsernamePasswordLogin.Execute(null);
            }, null);
            new Thread(loop.Run).Start();
            try
            {
                Assert.True(SpinWait.SpinUntil(() => login?.ViewModel.ShowAuthFailedMessage == true, 10000));
                Assert.False(Settings.IsLoggedIn);

                loop.Post(_ =>
                {
                    HeadlessPlatform.Answers.Enqueue(email);
                    HeadlessPlatform.Answers.Enqueue("secret");
                    login.ViewModel.PromptUsernamePasswordLogin.Execute(null);
                }, null);
                var navigation = (NavigationPage)Xamarin.Forms.Application.Current.MainPage;
                Assert.True(SpinWait.SpinUntil(() => navigation.RootPage is MainPage && navigation.Navigation.NavigationStack.Count == 1, 10000));
                // Lets the sign-in finish its work on the main loop.
                var settled = new ManualResetEventSlim();
                loop.Post(_ => loop.Post(__ => settled.Set(), null), null);
                settled.Wait(10000);
                Assert.Equal("Anna", Settings.User.Name);
            }
            finally
            {
                loop.Quit();
                MainActivity.Instance.Finish();
                Settings.Logout();
            }
        }
    }
}
