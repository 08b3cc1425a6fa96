using Newtonsoft.Json;

namespace Jalvifen.Model.SocialMedia
{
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
