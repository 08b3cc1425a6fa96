/*
 * Fetches a user's basic profile and profile image from the Facebook Graph API. Each call uses its
 * own HttpClient, which is disposed when the call ends. The profile call sends the access token in
 * the query string and deserializes the JSON reply into a FacebookModel. The picture call sends
 * the same token as a Bearer header and returns the downloaded image bytes as a Base64 string.
 */
using Jalvifen.Model.SocialMedia;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
namespace Jalvifen.Services.Service.Authentication
{
    public class FacebookService : BaseService
    {
        public static async Task<FacebookModel> GetFacebookProfile(string accessToken)
        {
            using (var httpClient = new HttpClient())
            {
                var requestUri = $"https://graph.facebook.com/v3.2/me?fields=id,name,email&access_token={accessToken}";
                var result = await httpClient.GetStringAsync(requestUri);
                return JsonConvert.DeserializeObject<FacebookModel>(result);
            }
        }

        public static async Task<string> GetFacebookProfilePicture(string accessToken)
        {

            using (var httpClient = new HttpClient())
            {
                var requestUri = $"https://graph.facebook.com/v3.2/me/picture?width=128&width=128";
                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
                var result = await httpClient.GetByteArrayAsync(requestUri);
                return Convert.ToBase64String(result);
            }
        }
    }
}
