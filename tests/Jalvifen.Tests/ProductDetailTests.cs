using System.Linq;
using System.Threading.Tasks;
using Jalvifen.Database.Repository;
using Jalvifen.Model.Sync;
using Jalvifen.ViewModels;
using Xunit;

namespace Jalvifen.Tests
{
    [Collection("Database")]
    public class ProductDetailTests : IClassFixture<DatabaseFixture>, IAsyncLifetime
    {
        public async Task InitializeAsync()
        {
            await BaseRepository.CreateTables();
            await BaseRepository.RemoveDatabase();
            await UserListRepository.InsertFavouritesList();
        }

        public Task DisposeAsync() => Task.CompletedTask;

        [Fact]
        public async Task AProductShowsItsMonthsGrowersAndFlowerCareAndTogglesAsFavourite()
        {
            await SyncRepository.InsertData(new() { new ProductModel { Id = 7, Name = "Rose", AvailabilityTypeIdMar = 2 } },
                new(), new(), new(), new(), new(), new(), new(), new(), new(),
                new() { new AvailabilityTypeModel { Id = 2, Code = "MONTH_AVAILABLE" } }, new(),
                new() { new FlowerCareModel { Id = 5, Name = "Water" } }, new() { new ProductFlowerCareModel { Id = 1, ProductId = 7, FlowercareId = 5 } },
                new(), new(), new(), new(), new() { new CompanyModel { Id = 3, Name = "Grower", IsGrower = true } }, new(), new(),
                new() { new CompanyProductModel { Id = 1, CompanyId = 3, ProductId = 7, AvailabilityTypeIdMar = 2 } }, new(), new(), new());

            var detail = new ProductDetailViewModel(new ProductModel { Id = 7 });
            await detail.LoadDetails();

            Assert.Equal(("Rose", "MONTH_AVAILABLE", null), (detail.Name, detail.AvailabilityTypeCodeMar, detail.AvailabilityTypeCodeApr));
            Assert.Equal(5, detail.FlowerCareItems.Single().Id);
            Assert.Empty(detail.GrowerAssortmentShadow);
            detail.ToggleAssortmentListVisibility.Execute(null);
            Assert.Equal("MONTH_AVAILABLE", detail.GrowerAssortmentShadow.Single(g => g.CompanyId == 3).AvailabilityTypeCodeMar);

            await detail.ToggleFavorite();
            Assert.True(await UserListProductRepository.IsFavourite(7));
            await detail.ToggleFavorite();
            Assert.False(await UserListProductRepository.IsFavourite(7));
        }
    }
}
