/*
 * Calls the user service directly, without the UI: signing up with an email already taken must
 * throw ConflictException, and a sign-in whose request fails while the backend fixture is offline
 * must throw HttpRequestException and leave no user in the settings.
 */
using System.Net.Http;
using System.Threading.Tasks;
using Jalvifen.Services;
using Jalvifen.Model;
using Jalvifen.Services.Service;
using Jalvifen.Services.Service.Error;
using Xunit;

namespace Jalvifen.Tests
{
    [Collection("App")]
    public class ServicesTests
    {
        [Fact]
        public async Task ATakenEmailIsAConflict()
        {
            var taken = AppDriver.NewAccount();
            // Same email and user name as the taken account; only the other details differ.
            var again = new AuthenticationModel { EmailAddress = taken.EmailAddress, Username = taken.EmailAddress, Name = "Bea", Password = "other", Occupation = "Florist" };

            await Assert.ThrowsAsync<ConflictException>(() => UserService.Signup(again));
        }

        [Fact]
        public async Task ASignInWhoseLookupFailsKeepsNoCredentials()
        {
            var account = AppDriver.NewAccount();
            using (BackendFixture.Offline())
                await Assert.ThrowsAsync<HttpRequestException>(() => UserService.Signin(account));
            Assert.Null(Settings.User);
        }
    }
}
