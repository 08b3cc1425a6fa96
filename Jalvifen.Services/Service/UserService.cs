/*
 * Manages the signed-in user's account against the server's v1 User API and keeps the stored
 * profile in Settings in step. Signin saves the entered credentials, calls Get to fetch the
 * profile, then saves the merged user, and it logs out if the lookup fails. Update posts changes
 * and saves them locally, while Signup and Delete only talk to the server. The username, email and
 * password-reset checks post a small AuthenticationModel on a plain client and read a true or
 * false body. Signup, Update and the checks raise exceptions on failing statuses, while Delete
 * reports success as a bool.
 */
using Jalvifen.Model;
using Jalvifen.Services.Service.Error;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace Jalvifen.Services.Service
{
    /// <summary>
    /// Methods for user management
    /// </summary>
    public class UserService : BaseService
    {
        /// <summary>
        /// Private constructor; every member is static.
        /// </summary>
        UserService()
        {

        }

        /// <summary>
        /// Check if the signup process was succesful, must be Async since WebAPI function is async
        /// </summary>
        /// <param name="user"></param>
        /// <returns></returns>
        public static async Task<User> Signup(AuthenticationModel user)
        {
            // The new account is sent with PUT on a plain, unauthenticated client.
            using (var httpClient = new HttpClient())
            {
                //put dummy because the server needs an id but won't be used
                user.Id = "dummy";
                var content = GetJsonContent(user);
                var taskResult = await httpClient.PutAsync($"{Constants.BaseEndpoint}/api/v1/User", content);

                // Four statuses map to typed exceptions, checked in this order: 500, 409 (email
                // taken), 302 and 400. Any other status, failing or not, falls through to reading
                // the body.
                if (taskResult.StatusCode == HttpStatusCode.InternalServerError)
                {
                    throw new InternalServerErrorException(taskResult);
                }
                if (taskResult.StatusCode == HttpStatusCode.Conflict)
                {
                    throw new ConflictException("email address taken");
                }
                if (taskResult.StatusCode == HttpStatusCode.Found)
                {
                    throw new FoundException(taskResult);
                }
                if (taskResult.StatusCode == HttpStatusCode.BadRequest)
                {
                    throw new BadRequestException(taskResult);
                }

                //get the user from the response
                var umodel = JsonConvert.DeserializeObject<AuthenticationModel>(await taskResult.Content.ReadAsStringAsync());
                // An empty body or a JSON null deserializes to null, so the caller gets null
                // rather than an exception.
                if (umodel == null) return null;

                //fill the user and return it
                User luser = Settings.User ?? new User();
                luser.Id = umodel.Id;
                luser.Email = umodel.EmailAddress;
                luser.Name = umodel.Name;
                luser.Username = umodel.Username;
                // The password comes from the server's reply, not from the submitted model.
                luser.Password = umodel.Password;
                luser.Occupation = umodel.Occupation;

                return luser;
            }
        }

        /// <summary>
        /// Sign in the user with his credentials authentication
        /// </summary>
        /// <param name="model">user credentials</param>
        /// <returns></returns>
        public static async Task<User> Signin(AuthenticationModel model)
        {
            // Reuses the stored user if present and overwrites only its credentials before the
            // lookup.
            var user = Settings.User ?? new User();
            user.Username = model.Username;
            user.Password = model.Password;

            //store temp to get info manually
            Settings.Save(user);

            // Get throws UnauthorizedException itself on a null model, so this null check is
            // reached only if that changes; a lookup that throws clears the credentials too.
            User umodel;
            try
            {
                umodel = await Get();
            }
            catch
            {
                Settings.Logout();
                throw;
            }
            if (umodel == null)
            {
                Settings.Logout();
                throw new UnauthorizedException("Something went wrong");
            }

            // Merges the server profile; the username and password come from the entered model,
            // not from the lookup.
            user.Email = umodel.Email;
            user.Username = model.Username;
            user.Password = model.Password;
            user.Name = umodel.Name;
            user.Occupation = umodel.Occupation;
            user.Id = umodel.Id;

            // This second save replaces the temporary credentials-only record with the full
            // profile.
            Settings.Save(user);
            return user;
        }

        /// <summary>
        /// Get user data
        /// </summary>
        /// <returns></returns>
        public static async Task<User> Get()
        {
            // Uses the helper's default client. A null model becomes UnauthorizedException, which
            // Signin catches to clear the stored credentials.
            var umodel = await GetServiceModelAsync<AuthenticationModel>($"{Constants.BaseEndpoint}/api/v1/User");
            if (umodel == null) throw new UnauthorizedException("User not found");

            // Fills the stored user, or a new one, with the server fields. Password and the
            // social-profile flags are left untouched, and nothing is saved.
            User user = Settings.User ?? new Model.User();

            user.Id = umodel.Id;
            user.Name = umodel.Name;
            user.Username = umodel.Username;
            user.Email = umodel.EmailAddress;
            user.Occupation = umodel.Occupation;

            return user;
        }

        /// <summary>
        /// Update user model
        /// </summary>
        /// <param name="user"></param>
        /// <returns></returns>
        public static async Task<User> Update(AuthenticationModel user)
        {
            // Updates need the authenticated client; the changes are POSTed to the same route that
            // Signup PUTs to.
            using (var httpClient = await GetAuthenticatedHttpClient())
            {
                var content = GetJsonContent(user);
                var response = await httpClient.PostAsync($"{Constants.BaseEndpoint}/api/v1/User", content);
                // A 409 raises ConflictException and any other failing status raises
                // HttpRequestException; in both cases Settings stays unchanged.
                if (!response.IsSuccessStatusCode)
                {
                    if (response.StatusCode == HttpStatusCode.Conflict)
                    {
                        throw new ConflictException("update failed");
                    }
                    throw new HttpRequestException("update failed");
                }

                // Settings.User is used without a null fallback, so a stored user must already
                // exist or this throws NullReferenceException.
                User luser = Settings.User;
                luser.Email = user.EmailAddress;
                luser.Username = user.Username;
                luser.Password = user.Password;
                luser.Name = user.Name;
                luser.Occupation = user.Occupation;
                // Each flag is true only when the passed model is, or derives from, that login
                // type, so an update through one type clears the others.
                luser.InstagramProfile = user is InstagramAuthenticationModel;
                luser.FacebookProfile = user is FacebookAuthenticationModel;
                luser.LinkedinProfile = user is LinkedinAuthenticationModel;

                // The local copy is saved only after the server has accepted the change.
                Settings.Save(luser);

                return luser;
            }
        }

        /// <summary>
        /// Delete user data
        /// </summary>
        /// <returns></returns>
        public static async Task<bool> Delete()
        {
            using (var httpClient = await GetAuthenticatedHttpClient())
            {
                // Returns the status as a flag and leaves the stored Settings user in place.
                var response = await httpClient.DeleteAsync($"{Constants.BaseEndpoint}/api/v1/User");
                return response.IsSuccessStatusCode;
            }
        }

        /// <summary>
        /// Resend password to a user
        /// </summary>
        /// <param name="emailaddress"></param>
        /// <returns></returns>
        public static async Task ResendPassword(string emailaddress)
        {
            using (var httpClient = new HttpClient())
            {
                var requestUri = $"{Constants.BaseEndpoint}/api/v1/User/ResendPassword";
                // Only the email address is filled in, and the Post helper's result is discarded.
                await Post<AuthenticationModel>(requestUri, new AuthenticationModel() { EmailAddress = emailaddress }, httpClient);
            }
        }

        /// <summary>
        /// Check if a username is already taken
        /// </summary>
        /// <param name="username"></param>
        /// <returns></returns>
        public static async Task<bool> UsernameExists(string username)
        {
            using (var httpClient = new HttpClient())
            {
                var content = GetJsonContent(new AuthenticationModel() { Username = username });
                var result = await httpClient.PostAsync($"{Constants.BaseEndpoint}/api/v1/User/CheckUsernameExists", content);
                if(!result.IsSuccessStatusCode)
                {
                    throw new HttpRequestException("something went wrong");
                }
                var strresult = await result.Content.ReadAsStringAsync();
                // Convert.ToBoolean accepts true or false in any case with surrounding whitespace;
                // other text, such as a JSON-quoted value, throws FormatException.
                return Convert.ToBoolean(strresult);
            }
        }

        /// <summary>
        /// Check if resetting the password is enabled for an email address
        /// </summary>
        /// <param name="emailaddress"></param>
        /// <returns></returns>
        public static async Task<bool> ResetPasswordEnabled(string emailaddress)
        {
            using (var httpClient = new HttpClient())
            {
                var content = GetJsonContent(new AuthenticationModel() { EmailAddress = emailaddress });
                var result = await httpClient.PostAsync($"{Constants.BaseEndpoint}/api/v1/User/ResetPasswordEnabled", content);
                if(!result.IsSuccessStatusCode)
                {
                    throw new HttpRequestException("something went wrong");
                }
                var strresult = await result.Content.ReadAsStringAsync();
                // Same parsing rule as UsernameExists: a failing status throws
                // HttpRequestException, and a body other than true or false throws
                // FormatException.
                return Convert.ToBoolean(strresult);
            }
        }

        /// <summary>
        /// Check if an email address is already taken
        /// </summary>
        /// <param name="emailaddress"></param>
        /// <returns></returns>
        public static async Task<bool> EmailExists(string emailaddress)
        {
            using (var httpClient = new HttpClient())
            {
                var content = GetJsonContent(new AuthenticationModel() { EmailAddress = emailaddress });
                var result = await httpClient.PostAsync($"{Constants.BaseEndpoint}/api/v1/User/CheckEmailExists", content);
                if(!result.IsSuccessStatusCode)
                {
                    throw new HttpRequestException("something went wrong");
                }
                var strresult = await result.Content.ReadAsStringAsync();
                // Email checks use the same flow as UsernameExists, with only the email address
                // set on the posted model.
                return Convert.ToBoolean(strresult);
            }
        }
    }
}
