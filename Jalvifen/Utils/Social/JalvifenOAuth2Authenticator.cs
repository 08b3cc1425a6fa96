using System;
using Xamarin.Auth;

namespace Jalvifen.Utils.Social
{
    /// <summary>
    /// The OAuth2 authenticator that the social sign-ins start; it only passes its arguments on to
    /// Xamarin.Auth's OAuth2Authenticator.
    /// </summary>
    public class JalvifenOAuth2Authenticator : OAuth2Authenticator
    {
        public JalvifenOAuth2Authenticator(string clientId, string scope, Uri authorizeUrl, Uri redirectUrl)
            : base(clientId, scope, authorizeUrl, redirectUrl) { }

        public JalvifenOAuth2Authenticator(string clientId, string clientSecret, string scope, Uri authorizeUrl, Uri redirectUrl, Uri accessTokenUrl)
            : base(clientId, clientSecret, scope, authorizeUrl, redirectUrl, accessTokenUrl) { }
    }
}
