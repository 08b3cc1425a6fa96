/*
 * Runs the SQLite repositories against the database file that DatabaseFixture sets up, with no app
 * or backend started. Each test writes rows through SyncRepository.InsertData, as a download
 * would, by way of the Sync helper. It then reads them back through a repository's queries.
 * InitializeAsync runs on a fresh instance before every test, calling CreateTables and then
 * RemoveDatabase, so each test starts from what those two calls leave. Product fills the twelve
 * month columns by reflection, and the availability test reads those columns back.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Jalvifen.Database;
using Jalvifen.Database.Repository;
using Jalvifen.Model;
using Jalvifen.Model.Sync;
using Xamarin.Forms;
using Xunit;

namespace Jalvifen.Tests
{
    [Collection("Database")] // one static connection: test classes that use the database must not run in parallel
    public class DatabaseTests : IClassFixture<DatabaseFixture>, IAsyncLifetime
    {
        /// <summary>
        /// Index i names month column i. Product sets property "AvailabilityTypeId" + Months[i],
        /// and the availability test builds its Month list from this same array, so index 11 is
        /// December in both.
        /// </summary>
        static readonly string[] Months = { "Jan", "Feb", "Mar", "Apr", "May", "Jun", "Jul", "Aug", "Sep", "Oct", "Nov", "Dec" };

        public async Task InitializeAsync()
        {
            await BaseRepository.CreateTables();
            await BaseRepository.RemoveDatabase();
        }

        public Task DisposeAsync() => Task.CompletedTask;

        /// <summary>
        /// Lists go to InsertData's 25 parameters by position, so their order here must follow that
        /// signature. A list left out, and every table this file never fills, goes in as an empty
        /// list. The keys list goes last.
        /// </summary>
        static Task Sync(List<ProductModel> products, List<UpdateModel> keys = null, List<KeywordModel> keywords = null,
            List<ProductKeywordModel> productKeywords = null, List<ProductColorModel> colors = null, List<AvailabilityTypeModel> types = null,
            List<ProductGroupProductModel> groupProducts = null, List<AssetModel> assets = null, List<CompanyModel> companies = null, List<CompanyProductModel> companyProducts = null) =>
            SyncRepository.InsertData(products, new(), productKeywords ?? new(), keywords ?? new(), new(), groupProducts ?? new(), colors ?? new(), assets ?? new(), new(), new(),
                types ?? new(), new(), new(), new(), new(), new(), new(), new(), companies ?? new(), new(), new(), companyProducts ?? new(), new(), new(), keys ?? new());

        /// <summary>A product available (type 2) in the given month indexes and unavailable (type 1) in the others.</summary>
        static ProductModel Product(int id, string name, params int[] availableMonths)
        {
            var product = new ProductModel { Id = id, Name = name };
            // Every month is written. With availableMonths {11}, AvailabilityTypeIdDec gets 2 and
            // the other eleven get 1; with no months given, all twelve get 1.
            for (int i = 0; i < 12; i++)
                typeof(ProductModel).GetProperty("AvailabilityTypeId" + Months[i]).SetValue(product, availableMonths.Contains(i) ? 2 : 1);
            return product;
        }

        [Fact]
        public async Task SyncReplacesChangedRowsAndPrunesIdsTheServerNoLongerLists()
        {
            // The first sync stores ids 1 to 3. The second sends only id 2, renamed, plus an
            // UpdateModel for ProductModel listing ids 1 and 2. The expected rows show id 2
            // replaced, id 1 kept though not resent, and id 3 gone because the list leaves it out.
            await Sync(new() { Product(1, "Avalanche"), Product(2, "Naomi"), Product(3, "Ruby") });
            await Sync(new() { Product(2, "Red Naomi") }, new() { new UpdateModel { UpdatedTable = nameof(ProductModel), Ids = new() { 1, 2 } } });

            var products = await ProductRepository.Get(0, 10);
            Assert.Equal(new[] { "1 Avalanche", "2 Red Naomi" }, products.OrderBy(p => p.Id).Select(p => $"{p.Id} {p.Name}"));
        }

        [Fact]
        public async Task AlterTablesAddsTheColumnsThatAModelGainedToItsOlderTable()
        {
            await Sync(new() { Product(1, "Avalanche") }, groupProducts: new() { new() { Id = 1, ProductGroupId = 2, ProductId = 1 } });
            // The link table as it was made before the model had ProductGroupId.
            using (var db = new SQLite.SQLiteConnection(DependencyService.Get<ISqliteHelper>().DatabasePath))
                db.Execute("ALTER TABLE ProductGroupProductModel DROP COLUMN ProductGroupId");

            // The column that was dropped comes back. The existing row reads it as 0, hence "1 0".
            await BaseRepository.AlterTables();

            Assert.Equal(new[] { "1 0" }, (await ProductGroupProductRepository.Get()).Select(g => $"{g.ProductId} {g.ProductGroupId}"));
        }

        [Fact]
        public async Task AssetsAndProductsComeAPageAtATime()
        {
            // With three rows each, Get(1, 1) yields only the second row, id 2, from both
            // repositories.
            await Sync(new() { Product(1, "Avalanche"), Product(2, "Red Naomi"), Product(3, "Ruby") }, assets: new() { new() { Id = 1 }, new() { Id = 2 }, new() { Id = 3 } });

            Assert.Equal(new[] { 2 }, (await AssetRepository.Get(1, 1)).Select(a => a.Id));
            Assert.Equal(new[] { 2 }, (await ProductRepository.Get(1, 1)).Select(p => p.Id));
        }

        [Fact]
        public async Task TextSearchFindsProductsByNameOrKeywordOnce()
        {
            // Avalanche has the keyword "white", while Red Naomi and Ruby have "red". "ALANCH"
            // finding Avalanche shows a case-insensitive match inside the name. "red" matches Red
            // Naomi by name and by keyword but lists it once, and matches Ruby by keyword alone.
            await Sync(new() { Product(1, "Avalanche"), Product(2, "Red Naomi"), Product(3, "Ruby") },
                keywords: new() { new KeywordModel { Id = 1, Name = "red" }, new KeywordModel { Id = 2, Name = "white" } },
                productKeywords: new() { new ProductKeywordModel { Id = 1, ProductId = 1, KeywordId = 2 }, new ProductKeywordModel { Id = 2, ProductId = 2, KeywordId = 1 }, new ProductKeywordModel { Id = 3, ProductId = 3, KeywordId = 1 } });

            Assert.Equal(new[] { "Avalanche" }, (await ProductRepository.SearchName("ALANCH")).Select(p => p.Name));
            Assert.Equal(new[] { "Red Naomi", "Ruby" }, (await ProductRepository.SearchName("red")).Select(p => p.Name));
        }

        [Fact]
        public async Task ColourMatchListsProductsWithinTheDistanceByTheirNearestColour()
        {
            await Sync(new() { Product(1, "Far green"), Product(2, "Dark red"), Product(3, "Red") }, colors: new()
            {
                new ProductColorModel { Id = 1, ProductId = 1, RValue = 0, GValue = 255, BValue = 0 },
                new ProductColorModel { Id = 2, ProductId = 2, RValue = 230, GValue = 60, BValue = 0 },
                new ProductColorModel { Id = 3, ProductId = 2, RValue = 200, GValue = 30, BValue = 30 },
                new ProductColorModel { Id = 4, ProductId = 3, RValue = 250, GValue = 0, BValue = 0 },
            });

            // The expected figures are squared distances to (255, 0, 0). Red gives 5² = 25. Dark
            // red's colours give 25² + 60² = 4225 and 55² + 30² + 30² = 4825, and the nearer one
            // is kept. Far green gives 255² + 255² = 130050, whose root (about 361) is past 100,
            // while roots 65 and 5 are within it. Results come nearest first.
            var matches = await ColorMatchRepository.GetMatches(new ColorSearchRGB { Red = 255, Green = 0, Blue = 0 }, 100);

            Assert.Equal(new[] { "Red 25", "Dark red 4225" }, matches.Select(p => $"{p.Name} {p.ColorDistance}"));
        }

        [Fact]
        public async Task AvailabilitySearchReadsMonthIAsMonthColumnI()
        {
            await Sync(new() { Product(1, "January", 0), Product(2, "December", 11), Product(3, "Never") },
                types: new() { new AvailabilityTypeModel { Id = 1, Code = "MONTH_UNAVAILABLE" }, new AvailabilityTypeModel { Id = 2, Code = "MONTH_AVAILABLE" } });
            // Only December starts selected, so only product 2 matches. Selecting January as well
            // adds product 1, and Never matches neither.
            var months = Months.Select(m => new Month(m, m == "Dec")).ToList();

            Assert.Equal(new[] { 2 }, (await ProductRepository.SearchByAvailability(months)).Select(p => p.Id));
            months[0].IsSelected = true;
            Assert.Equal(new[] { 1, 2 }, (await ProductRepository.SearchByAvailability(months)).Select(p => p.Id).OrderBy(i => i));

            // The query turns each month's type id into its code, so for product 2 January reads
            // unavailable and December reads available.
            var december = await ProductRepository.GetOneByIdWithAvailability(2);
            Assert.Equal(("December", "MONTH_UNAVAILABLE", "MONTH_AVAILABLE"), (december.ProductName, december.AvailabilityTypeCodeJan, december.AvailabilityTypeCodeDec));
        }

        [Fact]
        public async Task ProductGroupSearchListsEachCompanyOnceHoweverManyOfItsProductsAreInTheGroups()
        {
            // One grower sells both products, and each product sits in a different selected group.
            // The company is expected once, not once per matching product.
            await Sync(new() { Product(1, "Avalanche"), Product(2, "Strong Gold") },
                groupProducts: new() { new() { Id = 1, ProductGroupId = 2, ProductId = 1 }, new() { Id = 2, ProductGroupId = 3, ProductId = 2 } },
                companies: new() { new CompanyModel { Id = 1, Name = "Bloemhof Kwekerij", IsGrower = true } },
                companyProducts: new() { new() { Id = 1, CompanyId = 1, ProductId = 1 }, new() { Id = 2, CompanyId = 1, ProductId = 2 } });
            var groups = new List<ProductGroupModel> { new() { Id = 2, IsSelected = true }, new() { Id = 3, IsSelected = true } };

            Assert.Equal(new[] { "Bloemhof Kwekerij" }, (await ProductGroupProductRepository.GetCompanies(CompanyType.Grower, groups)).Select(c => c.Name));
        }

        [Fact]
        public async Task FavouritesAndUserListsKeepWhatIsAddedUntilItIsDeleted()
        {
            await Sync(new() { Product(1, "Avalanche") });

            await UserListProductRepository.AddToFavourites(1);
            Assert.True(await UserListProductRepository.IsFavourite(1));
            await UserListProductRepository.RemoveFromFavourites(1);
            Assert.False(await UserListProductRepository.IsFavourite(1));
            await UserListProductRepository.RemoveFromFavourites(1); // no longer a favourite: nothing to remove

            var list = new UserListModel { Description = "Wedding" };
            // Save fills in list.Id, which the link row and the checks below depend on.
            await UserListRepository.Save(list);
            await UserListProductRepository.Save(new UserListProductModel { UserListId = list.Id, ProductId = 1 });
            Assert.True(await UserListProductRepository.IsInList(1, list.Id));
            Assert.Equal(new[] { "Avalanche" }, (await UserListProductRepository.GetUserListProductsAll(list.Id)).Select(p => p.Name));

            // After the delete, IsInList reads false for the list's product and GetAll no longer
            // returns the list.
            await UserListRepository.Delete(list);
            Assert.False(await UserListProductRepository.IsInList(1, list.Id));
            Assert.DoesNotContain(await UserListRepository.GetAll(), l => l.Id == list.Id);
        }
    }
}
