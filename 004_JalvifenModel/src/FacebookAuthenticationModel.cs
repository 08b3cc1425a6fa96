namespace Jalvifen.Model
{
    public class FacebookAuthenticationModel : SocialMediaAuthenticatioModel { }
}
