using System;

namespace Jalvifen.Utils.Social
{
    /// <summary>
    /// The OAuth2 client settings of a social sign-in.
    /// </summary>
    public class SocialAuthClientConfiguration
    {
        public string ClientId { get; set; }
        public string ClientSecret { get; set; }
        public string Scopes { get; set; }
        public Uri AuthUri { get; set; }
        public Uri RedirectUri { get; set; }
        public Uri TokenUri { get; set; }
    }
}
