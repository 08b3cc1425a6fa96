namespace Jalvifen.Model
{
    public class InstagramAuthenticationModel : SocialMediaAuthenticatioModel { }
}
