using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.Content.PM;
using Android.Runtime;
using Jalvifen.Droid;
using Jalvifen.Model;
using Jalvifen.Services;
using Jalvifen.Services.Service;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Jalvifen.Tests
{
    /// <summary>
    /// Starts the app as the host starts the Droid head (package installed, MainApplication, then
    /// the launch activity on a main loop) and drives its screens as a user would, on that loop.
    /// </summary>
    public sealed class AppDriver : IDisposable
    {
        readonly MainLoop _loop = new MainLoop();

        public AppDriver()
        {
            PackageManager.Install("com.privitro.jalvifen", "1.0", 1, typeof(MainActivity));
            new Thread(_loop.Run) { IsBackground = true }.Start();
            Run(() =>
            {
                var application = new MainApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
                application.OnCreate();
                application.StartActivity(application.PackageManager.GetLaunchIntentForPackage(application.PackageName));
            });
        }

        /// <summary>Signs up a new user on the backend stand-in; the app is not signed in.</summary>
        public static AuthenticationModel NewAccount(string password = "secret")
        {
            var email = $"{Guid.NewGuid():N}@example.com";
            var account = new AuthenticationModel { EmailAddress = email, Username = email, Name = "Anna", Password = password, Occupation = "Florist" };
            UserService.Signup(account).Wait();
            account.Password = password;
            return account;
        }

        /// <summary>Signs in on the login page through its e-mail and password prompt.</summary>
        public void SignIn(string email, string password)
        {
            HeadlessPlatform.Answers.Enqueue(email);
            HeadlessPlatform.Answers.Enqueue(password);
            Tap(All<Label>(Page<Jalvifen.Views.Authentication.LoginPage>()).First(l => l.Text == TextResources.LblEmailAddressPassword));
        }

        /// <summary>Signs in (a new account unless one is given) and waits until the first download has put the catalogue
        /// in SQLite and the check for updates that follows it is done.</summary>
        public void SignInAndSync(AuthenticationModel account = null)
        {
            account ??= NewAccount();
            SignIn(account.EmailAddress, account.Password);
            if (!WaitFor(() => Settings.User?.LastSyncDateTime != null && Current is Jalvifen.Views.RootPages.HomePage && !Jalvifen.ViewModels.BaseViewModel.IsCheckingForUpdates, 60000))
                throw new TimeoutException($"the first download did not end; {Current?.GetType().Name} is shown");
        }

        public T Run<T>(Func<T> func)
        {
            if (Environment.CurrentManagedThreadId == _loop.ThreadId) return func();
            var result = new TaskCompletionSource<T>();
            _loop.Post(_ => { try { result.SetResult(func()); } catch (Exception e) { result.SetException(e); } }, null);
            // Work that the main loop starts (a Task) is waited for too, so the next step sees its result.
            (result.Task.Result as Task)?.Wait(TimeSpan.FromSeconds(30));
            return result.Task.Result;
        }

        public void Run(Action action) => Run(() => { action(); return 0; });

        /// <summary>Runs the work on the main loop and waits for it to finish.</summary>
        public void Run(Func<Task> work) => Run<Task>(work);

        /// <summary>Waits until the condition, read on the main loop, holds.</summary>
        public bool WaitFor(Func<bool> condition, int milliseconds = 30000) =>
            SpinWait.SpinUntil(() => Run(condition), milliseconds);

        /// <summary>The page in front: the top visible popup, else the top page of the navigation stack (its current tab).</summary>
        public Page Current => Run(() =>
        {
            var popup = PopupNavigation.Instance.PopupStack.LastOrDefault(p => p.IsVisible);
            if (popup != null) return popup;
            Page page = ((NavigationPage)Application.Current.MainPage).CurrentPage;
            while (page is MultiPage<Page> tabs) page = tabs.CurrentPage is NavigationPage nav ? nav.CurrentPage : tabs.CurrentPage;
            return page;
        });

        public T Page<T>() where T : Page => WaitFor(() => Current is T) ? (T)Current : throw new InvalidOperationException($"{typeof(T).Name} is not shown; {Current?.GetType().Name} is");

        /// <summary>All elements of a type under an element (the page in front by default).</summary>
        public List<T> All<T>(Element root = null) where T : Element => Run(() =>
        {
            var found = new List<T>();
            void Walk(Element e)
            {
                if (e is T t) found.Add(t);
                foreach (var child in ((IElementController)e).LogicalChildren) Walk(child);
                if (e is IListViewController list) // a list's header and footer are shown, though not its logical children
                    foreach (var part in new[] { list.HeaderElement, list.FooterElement }.OfType<Element>()) Walk(part);
            }
            Walk(root ?? Current);
            return found;
        });

        public Button Button(string text) => All<Button>().First(b => b.Text == text);

        public Entry Entry(string placeholder) => All<Entry>().First(e => e.Placeholder == placeholder);

        /// <summary>Types into an entry and leaves it, as the keyboard does.</summary>
        public void Type(Entry entry, string text) => Run(() =>
        {
            entry.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
            entry.Text = text;
            ((IEntryController)entry).SendCompleted();
            entry.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
        });

        public void Click(Button button) => Run(() => ((IButtonController)button).SendClicked());

        /// <summary>Taps a view: its tap gestures, else those of the nearest parent that has one.</summary>
        public void Tap(View view) => Run(() =>
        {
            Element e = view;
            while (e is View v && !v.GestureRecognizers.OfType<TapGestureRecognizer>().Any()) e = e.Parent;
            foreach (var tap in ((View)e).GestureRecognizers.OfType<TapGestureRecognizer>().ToList()) tap.SendTapped((View)e);
        });

        /// <summary>Taps the row of a list that shows the item.</summary>
        public void TapItem(ListView list, object item) => Run(() => list.NotifyRowTapped(list.ItemsSource.Cast<object>().ToList().IndexOf(item), null));

        /// <summary>Selects the main page's tab that shows the page.</summary>
        public T Tab<T>() where T : ContentPage, new()
        {
            Run(() => App.Mainpage.SelectTab<T>());
            return Page<T>();
        }

        /// <summary>Opens the More tab and, once no check for updates or sync runs, taps its row with the title.</summary>
        public void TapMenu(string title)
        {
            var more = Tab<Jalvifen.Views.RootPages.UserMenuPage>();
            WaitFor(() => !Jalvifen.ViewModels.BaseViewModel.IsCheckingForUpdates && !Jalvifen.ViewModels.RefreshViewModel.IsSyncing);
            TapItem(All<ListView>(more).Single(), Run(() => more.ViewModel.Items.Single(i => i.Title == title)));
        }

        public void Dispose()
        {
            // Lets a running check for updates or sync end, or its static busy flag outlives this app.
            WaitFor(() => !Jalvifen.ViewModels.BaseViewModel.IsCheckingForUpdates && !Jalvifen.ViewModels.RefreshViewModel.IsSyncing);
            Run(() => { MainActivity.Instance?.Finish(); PopupNavigation.Instance.PopAllAsync(false); });
            _loop.Quit();
            Settings.Logout();
            HeadlessPlatform.Answers.Clear();
        }
    }

    /// <summary>The lines the platform stand-ins print (pages, alerts, toasts, shares, photos, links) while it is in use.</summary>
    public sealed class Output : TextWriter
    {
        readonly TextWriter _old = Console.Out;
        readonly ConcurrentQueue<string> _lines = new ConcurrentQueue<string>();
        public Output() => Console.SetOut(this);
        public override Encoding Encoding => Encoding.UTF8;
        public override void WriteLine(string value) => _lines.Enqueue(value);
        public bool Shows(string text) => SpinWait.SpinUntil(() => _lines.Any(l => l.Contains(text)), 15000);
        public void Clear() => _lines.Clear();
        protected override void Dispose(bool disposing) => Console.SetOut(_old);
    }
}
