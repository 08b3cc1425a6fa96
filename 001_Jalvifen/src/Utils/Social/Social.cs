using System;
using Xamarin.Auth;

namespace Jalvifen.Utils.Social
{
    public enum SocialMediaAccountType { Facebook, Instagram, LinkedIn }

    /// <summary>The OAuth2 client settings of a social sign-in.</summary>
    public class SocialAuthClientConfiguration
    {
        public string ClientId { get; set; }
        public string ClientSecret { get; set; }
        public string Scopes { get; set; }
        public Uri AuthUri { get; set; }
        public Uri RedirectUri { get; set; }
        public Uri TokenUri { get; set; }
    }

    public class JalvifenOAuth2Authenticator : OAuth2Authenticator
    {
        public JalvifenOAuth2Authenticator(string clientId, string scope, Uri authorizeUrl, Uri redirectUrl)
            : base(clientId, scope, authorizeUrl, redirectUrl) { }

        public JalvifenOAuth2Authenticator(string clientId, string clientSecret, string scope, Uri authorizeUrl, Uri redirectUrl, Uri accessTokenUrl)
            : base(clientId, clientSecret, scope, authorizeUrl, redirectUrl, accessTokenUrl) { }
    }
}
