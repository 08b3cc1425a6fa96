namespace Jalvifen.Model
{
    /// <summary>
    /// A user who signs in through LinkedIn; the model's type sets the user's LinkedinProfile flag.
    /// </summary>
    public class LinkedinAuthenticationModel : SocialMediaAuthenticatioModel { }
}
