using System;
using Xamarin.Auth;

namespace Jalvifen.Utils.Social
{
    public class JalvifenOAuth2Authenticator : OAuth2Authenticator
    {
        public JalvifenOAuth2Authenticator(string clientId, string scope, Uri authorizeUrl, Uri redirectUrl)
            : base(clientId, scope, authorizeUrl, redirectUrl) { }

        public JalvifenOAuth2Authenticator(string clientId, string clientSecret, string scope, Uri authorizeUrl, Uri redirectUrl, Uri accessTokenUrl)
            : base(clientId, clientSecret, scope, authorizeUrl, redirectUrl, accessTokenUrl) { }
    }
}
