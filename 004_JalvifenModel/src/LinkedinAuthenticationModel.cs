namespace Jalvifen.Model
{
    public class LinkedinAuthenticationModel : SocialMediaAuthenticatioModel { }
}
