using System;
using System.Linq;
using System.Threading.Tasks;
using Jalvifen.Model;
using Jalvifen.Services;
using Jalvifen.Services.Service;
using Jalvifen.Services.Service.Error;
using Xunit;

namespace Jalvifen.Tests
{
    [Collection("App")]
    public class ServicesTests
    {
        static AuthenticationModel NewAccount(string password = "secret") => new AuthenticationModel
        {
            EmailAddress = $"{Guid.NewGuid():N}@example.com",
            Name = "Anna",
            Password = password,
            Occupation = "Florist"
        };

        [Fact]
        public async Task SignUpThenSignInStoresTheUserAndAWrongPasswordIsRefused()
        {
            var account = NewAccount();
            account.Username = account.EmailAddress;
            var signedUp = await UserService.Signup(account);
            Assert.Equal(account.EmailAddress, signedUp.Email);

            var user = await UserService.Signin(new AuthenticationModel { Username = account.EmailAddress, Password = "secret" });
            Assert.Equal(signedUp.Id, user.Id);
            Assert.Equal("Florist", Settings.User.Occupation);
            Assert.True(await UserService.EmailExists(account.EmailAddress));

            var raised = 0;
            EventHandler onUnauthorized = (s, a) => raised++;
            BaseService.UnauthorizedRaised += onUnauthorized;
            try
            {
                await Assert.ThrowsAsync<UnauthorizedException>(() =>
                    UserService.Signin(new AuthenticationModel { Username = account.EmailAddress, Password = "wrong" }));
            }
            finally
            {
                BaseService.UnauthorizedRaised -= onUnauthorized;
            }
            Assert.Equal(1, raised);
        }

        [Fact]
        public async Task ATakenEmailIsAConflict()
        {
            var account = NewAccount();
            account.Username = account.EmailAddress;
            await UserService.Signup(account);
            var again = NewAccount();
            again.EmailAddress = again.Username = account.EmailAddress;

            await Assert.ThrowsAsync<ConflictException>(() => UserService.Signup(again));
        }

        [Fact]
        public async Task ProductSyncReturnsOnlyRowsChangedSinceTheDateInPages()
        {
            var account = NewAccount();
            account.Username = account.EmailAddress;
            await UserService.Signup(account);
            await UserService.Signin(new AuthenticationModel { Username = account.EmailAddress, Password = "secret" });
            var since = new DateTime(2026, 1, 10, 0, 0, 0, DateTimeKind.Utc);

            var all = await SyncService.SyncProductModelCount(null);
            var changed = await SyncService.SyncProductModelCount(since);
            var firstPage = await SyncService.SyncProductModels(0, 2, null, "EN");
            var secondPage = await SyncService.SyncProductModels(2, 2, null, "EN");
            var changedRows = await SyncService.SyncProductModels(0, 10, since, "EN");

            Assert.True(changed.AmountOfRecords < all.AmountOfRecords);
            Assert.Equal(changed.AmountOfRecords, changedRows.Count);
            Assert.Equal(2, firstPage.Count);
            Assert.Equal(all.AmountOfRecords, firstPage.Count + secondPage.Count);
            Assert.Empty(firstPage.Select(p => p.Id).Intersect(secondPage.Select(p => p.Id)));
        }
    }
}
