namespace Jalvifen.Model
{
    /// <summary>
    /// A user who signs in through a social media account, with its profile picture as base64 text.
    /// </summary>
    public class SocialMediaAuthenticatioModel : AuthenticationModel
    {
        public string PictureBytes { get; set; }
    }
}
