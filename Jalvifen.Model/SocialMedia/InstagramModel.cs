namespace Jalvifen.Model.SocialMedia
{
    /// <summary>
    /// An Instagram profile as the app uses it.
    /// </summary>
    public class InstagramModel
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string ProfilePicture { get; set; }
        public string Username { get; set; }
    }
}
