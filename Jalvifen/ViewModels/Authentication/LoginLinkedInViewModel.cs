/*
 * Holds the LinkedIn OAuth settings and, once a token arrives, fetches the member profile from
 * LinkedIn's /v2/me endpoint and turns it into a LinkedinAuthenticationModel. That model goes to
 * the inherited OnAuthSuccess together with the current AuthenticationAction.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using Jalvifen.Model;
using Jalvifen.Utils.Social;
using Newtonsoft.Json.Linq;

namespace Jalvifen.ViewModels.Authentication
{
    /// <summary>
    /// LinkedIn sign-in, sign-up and account link: the token reads the member profile, whose id
    /// makes the "linkedin_" username.
    /// </summary>
    public class LoginLinkedInViewModel : AuthenticationViewModel
    {
        /// <summary>
        /// The expression body builds a new configuration object on every read, and it requests the
        /// two profile and e-mail scopes.
        /// </summary>
        protected override SocialAuthClientConfiguration SocialAuthClientConfiguration => new SocialAuthClientConfiguration
        {
            ClientId = "",
            ClientSecret = "",
            Scopes = "r_liteprofile r_emailaddress",
            AuthUri = new Uri("https://www.linkedin.com/oauth/v2/authorization"),
            RedirectUri = new Uri("https://www.linkedin.com/oauth/v2/login-success"),
            TokenUri = new Uri("https://www.linkedin.com/oauth/v2/accessToken")
        };

        protected override async void OnSigninSuccess(string accessToken)
        {
            await OnAuthSuccess(async () =>
            {
                using (var httpClient = new HttpClient())
                {
                    // The bearer token sits on the client's default headers, so the /v2/me GET
                    // carries it.
                    httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
                    var profile = JObject.Parse(await httpClient.GetStringAsync("https://api.linkedin.com/v2/me"));
                    // The id serves as both username suffix and password: id "abc123" gives
                    // username "linkedin_abc123" and password "abc123".
                    var id = (string)profile["id"];
                    // Name joins the localized first and last names with a space, while
                    // EmailAddress and Occupation come from this view model's SignupEmailAddress
                    // and Occupation rather than from LinkedIn.
                    return new LinkedinAuthenticationModel
                    {
                        Name = $"{profile["localizedFirstName"]} {profile["localizedLastName"]}",
                        Username = $"linkedin_{id}",
                        Password = id,
                        EmailAddress = SignupEmailAddress,
                        Occupation = Occupation
                    };
                }
            }, AuthenticationAction);
        }
    }
}
