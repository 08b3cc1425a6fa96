using Newtonsoft.Json;

namespace Jalvifen.Model.SocialMedia
{
    /// <summary>
    /// The profile inside the Instagram answer, under Instagram's JSON field names;
    /// InstagramService copies it into an InstagramModel.
    /// </summary>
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
