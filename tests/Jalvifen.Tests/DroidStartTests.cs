using System;
using System.Threading;
using System.Threading.Tasks;
using Android.Content.PM;
using Android.Runtime;
using Jalvifen.Droid;
using Jalvifen.Services;
using Jalvifen.Views.Authentication;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace Jalvifen.Tests
{
    [Collection("App")]
    public class DroidStartTests
    {
        /// <summary>As the host does: the package installed, MainApplication created, then its launch activity started on a main loop.</summary>
        [Fact]
        public void TheLaunchActivityShowsTheLoginPageWhenNobodyIsSignedIn()
        {
            Settings.Logout();
            PackageManager.Install("com.privitro.jalvifen", "1.0", 1, typeof(MainActivity));
            var shown = new TaskCompletionSource<Page>();
            var loop = new MainLoop();
            loop.Post(_ =>
            {
                try
                {
                    var application = new MainApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
                    application.OnCreate();
                    application.StartActivity(application.PackageManager.GetLaunchIntentForPackage(application.PackageName));
                    shown.SetResult(((NavigationPage)Xamarin.Forms.Application.Current.MainPage).CurrentPage);
                }
                catch (Exception e) { shown.SetException(e); }
                finally { loop.Quit(); }
            }, null);
            new Thread(loop.Run).Start();

            var page = shown.Task.Result;
            Assert.IsType<LoginPage>(page);
            Assert.True(page.IsPlatformEnabled);
        }
    }
}
