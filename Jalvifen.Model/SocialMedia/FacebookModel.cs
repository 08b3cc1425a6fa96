namespace Jalvifen.Model.SocialMedia
{
    /// <summary>
    /// The Facebook profile fields the app asks for.
    /// </summary>
    public class FacebookModel
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
    }
}
