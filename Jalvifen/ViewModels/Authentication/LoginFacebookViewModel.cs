/*
 * Supplies Facebook's OAuth settings and, once a token arrives, builds the authentication model
 * from the Graph profile and picture, handing that build to OnAuthSuccess along with the current
 * AuthenticationAction.
 */
using System;
using Jalvifen.Model;
using Jalvifen.Services.Service.Authentication;
using Jalvifen.Utils.Social;

namespace Jalvifen.ViewModels.Authentication
{
    /// <summary>
    /// Facebook sign-in, sign-up and account link: the token reads the Graph profile, whose id
    /// makes the "facebook_" username.
    /// </summary>
    public class LoginFacebookViewModel : AuthenticationViewModel
    {
        /// <summary>
        /// A new configuration is built on each read, and it sets no client secret and no token
        /// url.
        /// </summary>
        protected override SocialAuthClientConfiguration SocialAuthClientConfiguration => new SocialAuthClientConfiguration
        {
            ClientId = "",
            Scopes = "email",
            AuthUri = new Uri("https://www.facebook.com/v3.2/dialog/oauth"),
            RedirectUri = new Uri("https://www.facebook.com/connect/login_success.html")
        };

        protected override async void OnSigninSuccess(string accessToken)
        {
            await OnAuthSuccess(async () =>
            {
                var profile = await FacebookService.GetFacebookProfile(accessToken);
                // The email entered at sign-up takes precedence; the profile's email is used only
                // when SignupEmailAddress is null, and a profile id of 123 gives the username
                // "facebook_123".
                return new FacebookAuthenticationModel
                {
                    Name = profile.Name,
                    Username = $"facebook_{profile.Id}",
                    Password = profile.Id,
                    EmailAddress = SignupEmailAddress ?? profile.Email,
                    Occupation = Occupation,
                    PictureBytes = await FacebookService.GetFacebookProfilePicture(accessToken)
                };
            }, AuthenticationAction);
        }
    }
}
