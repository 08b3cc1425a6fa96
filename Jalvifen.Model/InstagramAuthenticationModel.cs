namespace Jalvifen.Model
{
    /// <summary>
    /// A user who signs in through Instagram; the model's type sets the user's InstagramProfile
    /// flag.
    /// </summary>
    public class InstagramAuthenticationModel : SocialMediaAuthenticatioModel { }
}
