namespace Jalvifen.Model
{
    /// <summary>
    /// A user who signs in through Facebook; the model's type sets the user's FacebookProfile flag.
    /// </summary>
    public class FacebookAuthenticationModel : SocialMediaAuthenticatioModel { }
}
