using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Jalvifen.Services.Service.Error;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace Jalvifen.Services.Service
{
    /// <summary>
    /// HTTP plumbing shared by the services: JSON in and out, HTTP Basic authentication with the
    /// stored user's credentials, and the UnauthorizedRaised event on a 401 answer.
    /// </summary>
    public class BaseService
    {
        /// <summary>
        /// Raised when the backend refuses the stored credentials.
        /// </summary>
        public static event EventHandler UnauthorizedRaised;

        public static Task<HttpClient> GetAuthenticatedHttpClient()
        {
            var httpClient = new HttpClient();
            var user = Settings.User;
            if (user?.Username != null)
            {
                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic",
                    Convert.ToBase64String(Encoding.UTF8.GetBytes($"{user.Username}:{user.Password}")));
            }
            return Task.FromResult(httpClient);
        }

        /// <summary>
        /// GETs the url and reads the JSON answer as T; without a client it authenticates with the
        /// stored user. An empty answer gives default(T).
        /// </summary>
        protected static async Task<T> GetServiceModelAsync<T>(string url, HttpClient httpClient = null)
        {
            var client = httpClient ?? await GetAuthenticatedHttpClient();
            try
            {
                return await ReadModel<T>(await client.GetAsync(url));
            }
            finally
            {
                if (httpClient == null)
                {
                    client.Dispose();
                }
            }
        }

        protected static async Task<T> Post<T>(string url, object body, HttpClient httpClient) =>
            await ReadModel<T>(await httpClient.PostAsync(url, GetJsonContent(body)));

        static async Task<T> ReadModel<T>(HttpResponseMessage response)
        {
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                UnauthorizedRaised?.Invoke(null, EventArgs.Empty);
                throw new UnauthorizedException(response);
            }
            if (response.StatusCode == HttpStatusCode.InternalServerError)
            {
                throw new InternalServerErrorException(response);
            }
            response.EnsureSuccessStatusCode();
            return JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync());
        }

        protected static HttpContent GetJsonContent(object model) =>
            new StringContent(JsonConvert.SerializeObject(model), Encoding.UTF8, "application/json");

        public static ImageSource GetImageSource(byte[] bytes) =>
            ImageSource.FromStream(() => new MemoryStream(bytes));
    }
}
