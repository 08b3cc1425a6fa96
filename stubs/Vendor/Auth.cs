// Stand-in for the Xamarin.Auth library, a sign-in service: the login screen is shown (an intent
// started by the platform presenter) and the login completes as not authenticated.
using System;
using System.Collections.Generic;
using Android.Content;

namespace Xamarin.Auth
{
    public class Account
    {
        public Dictionary<string, string> Properties { get; } = new Dictionary<string, string>();
    }

    public class AuthenticatorCompletedEventArgs : EventArgs
    {
        public AuthenticatorCompletedEventArgs(Account account) => Account = account;
        public Account Account { get; }
        public bool IsAuthenticated => Account != null;
    }

    public class AuthenticatorErrorEventArgs : EventArgs { }

    public abstract class Authenticator
    {
        public bool ShowErrors { get; set; } = true;

        public event EventHandler<AuthenticatorCompletedEventArgs> Completed;
        /// <summary>
        /// Error is never raised in this stub.
        /// </summary>
        public event EventHandler<AuthenticatorErrorEventArgs> Error;

        public abstract Intent GetUI(Context context);

        /// <summary>The user leaves the login screen without signing in.</summary>
        internal void OnCancelled() => Completed?.Invoke(this, new AuthenticatorCompletedEventArgs(null));
    }

    public class OAuth2Authenticator : Authenticator
    {
        readonly Uri authorizeUrl;

        /// <summary>
        /// Only authorizeUrl is kept in this stub; the client id, scope and redirect URL are
        /// ignored, whereas Xamarin.Auth uses them to build the request and detect the redirect.
        /// </summary>
        public OAuth2Authenticator(string clientId, string scope, Uri authorizeUrl, Uri redirectUrl) => this.authorizeUrl = authorizeUrl;

        public OAuth2Authenticator(string clientId, string clientSecret, string scope, Uri authorizeUrl, Uri redirectUrl, Uri accessTokenUrl)
            : this(clientId, scope, authorizeUrl, redirectUrl) { }

        public override Intent GetUI(Context context)
        {
            Console.WriteLine($"[auth] login screen {authorizeUrl}");
            return new Intent("xamarin.auth.LOGIN");
        }
    }
}

namespace Xamarin.Auth.Presenters
{
    public class OAuthLoginPresenter
    {
        public static Action<Authenticator> PlatformLogin { get; set; }

        public void Login(Authenticator authenticator)
        {
            PlatformLogin?.Invoke(authenticator);
            Console.WriteLine("[auth] login declined");
            authenticator.OnCancelled();
        }
    }
}
