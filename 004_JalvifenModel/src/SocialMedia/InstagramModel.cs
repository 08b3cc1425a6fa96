using Newtonsoft.Json;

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

    /// <summary>
    /// The Instagram answer, which wraps the profile in a data field.
    /// </summary>
    public class InstagramContainer
    {
        public InstagramData Data { get; set; }
    }

    public class InstagramData
    {
        public string Id { get; set; }
        [JsonProperty("full_name")]
        public string FullName { get; set; }
        [JsonProperty("profile_picture")]
        public string ProfilePicture { get; set; }
        public string Username { get; set; }
    }
}
