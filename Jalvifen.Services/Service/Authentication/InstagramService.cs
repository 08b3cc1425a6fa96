/*
 * Reads the token holder's profile from the Instagram API and downloads an image by URL, each call
 * on its own disposed HttpClient. The profile reply is a container whose Data object is flattened
 * into an InstagramModel. Its ProfilePicture URL can then be passed to GetInstagramProfilePicture,
 * which returns the downloaded bytes as a Base64 string.
 */
using Jalvifen.Model.SocialMedia;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
namespace Jalvifen.Services.Service.Authentication
{
    public class InstagramService : BaseService
    {
        public static async Task<InstagramModel> GetInstagramProfile(string accessToken)
        {
            using (var httpClient = new HttpClient())
            {
                var requestUri = $"https://api.instagram.com/v1/users/self/?access_token={accessToken}";
                var result = await httpClient.GetStringAsync(requestUri);
                InstagramContainer instagramContainer = JsonConvert.DeserializeObject<InstagramContainer>(result);
                return new InstagramModel { Id = instagramContainer.Data.Id, Name = instagramContainer.Data.FullName, ProfilePicture = instagramContainer.Data.ProfilePicture, Username = instagramContainer.Data.Username };
            }
        }

        public static async Task<string> GetInstagramProfilePicture(string url)
        {

            using (var httpClient = new HttpClient())
            {
                var result = await httpClient.GetByteArrayAsync(url);
                return Convert.ToBase64String(result);
            }
        }
    }
}
