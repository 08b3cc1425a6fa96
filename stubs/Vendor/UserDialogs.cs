// Stand-in for the Acr.UserDialogs library: loading indicators and toasts are printed, and a confirm
// is an alert of the platform stand-in (printed, and answered as its alerts are); the login prompt
// takes its texts from the same answers.
using System;
using System.Threading.Tasks;
using Android.App;
using Xamarin.Forms.Platform.Android;

namespace Acr.UserDialogs
{
    public enum MaskType { Black }

    public class ConfirmConfig
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public string OkText { get; set; }
        public string CancelText { get; set; }
    }

    public class LoginConfig
    {
        public string Title { get; set; }
        public string LoginPlaceholder { get; set; }
        public string PasswordPlaceholder { get; set; }
        public string OkText { get; set; }
        public string CancelText { get; set; }
    }

    public class LoginResult
    {
        public bool Ok { get; set; }
        public string LoginText { get; set; }
        public string Password { get; set; }
    }

    public class UserDialogs
    {
        public static UserDialogs Instance { get; } = new UserDialogs();

        // The dialogs print on the platform stand-in: no activity is needed to show them.
        public static void Init(Func<Activity> topActivityFunc) { }

        public IDisposable Loading(string title = null, Action onCancel = null, string cancelText = null, bool show = true, MaskType? maskType = null)
        {
            if (show) ShowLoading(title);
            return new Hider();
        }

        public void ShowLoading(string title = null) => HeadlessPlatform.Print($"[loading] {title}");

        public void HideLoading() => HeadlessPlatform.Print("[loading] hidden");

        public void Toast(string message, TimeSpan dismissTimer) => HeadlessPlatform.Print($"[toast] {message}");

        public Task<bool> ConfirmAsync(ConfirmConfig config) =>
            HeadlessPlatform.Alert(config.Title, config.Message, config.OkText, config.CancelText);

        /// <summary>
        /// The login prompt takes the next two answers of the platform stand-in as the login text
        /// and the password; with none queued it is cancelled.
        /// </summary>
        public Task<LoginResult> LoginAsync(LoginConfig config)
        {
            var ok = HeadlessPlatform.Answers.TryDequeue(out var login) & HeadlessPlatform.Answers.TryDequeue(out var password);
            HeadlessPlatform.Print($"[login] {config.Title}: {config.LoginPlaceholder}={login} -> {(ok ? config.OkText : config.CancelText)}");
            return Task.FromResult(new LoginResult { Ok = ok, LoginText = login, Password = password });
        }

        class Hider : IDisposable
        {
            public void Dispose() => Instance.HideLoading();
        }
    }
}
