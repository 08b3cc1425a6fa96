/*
 * Writes the data received from a sync into the local SQLite database and prunes rows the server
 * no longer lists. Both public entry points do nothing unless CheckPermissionStatus passes. They
 * then create the database, tables and views before touching any rows. Each table is refreshed by
 * deleting stored rows whose Id appears in the incoming list and then inserting the whole list, so
 * incoming rows replace stored ones. RemoveDbItems keeps, for each named table, only the Ids the
 * server sent. A full sync ends by rebuilding the recently-added list from the ten newest
 * products, and CleanUpCachedImages separately drops old image cache entries.
 */
using Jalvifen.Database.Images;
using Jalvifen.Model.Sync;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Jalvifen.Database.Repository
{
    public class SyncRepository : BaseRepository
    {
        private SyncRepository() { }

        /// <summary>
        /// Counts all rows of the table mapped to TTable.
        /// </summary>
        public static async Task<int> RecordCount<TTable>() where TTable : new()
        {
            return await Connection.Table<TTable>().CountAsync();
        }

        /// <summary>
        /// Full sync entry point. RemoveDbItems runs before the writes, so rows inserted by this
        /// call are never pruned by it, even when their Ids are missing from primaryKeys. Swapping
        /// the two steps would delete such new rows straight away.
        /// </summary>
        public static async Task InsertData(
            List<ProductModel> productModels,
            List<ProductAttributeModel> productAttributes,
            List<ProductKeywordModel> productKeywordModels,
            List<KeywordModel> keywordModels,
            List<ProductGroupModel> productGroupModels,
            List<ProductGroupProductModel> productGroupProductModels,
            List<ProductColorModel> productColorModels,
            List<AssetModel> assetModels,
            List<AssetLabelModel> assetLabelModels,
            List<AssetTypeModel> assetTypeModels,
            List<AvailabilityTypeModel> availabilityTypeModels,
            List<CountryModel> countryModels,
            List<FlowerCareModel> flowercareModels,
            List<ProductFlowerCareModel> productflowercare,
            List<HomepageItemHomepageSetModel> homepageItemHomepageSetModels,
            List<HomepageSetModel> homepageSetModels,
            List<HomepageItemModel> homepageItemModels,
            List<HomepageItemTypeModel> homepageItemTypeModels,
            List<CompanyModel> companyModels,
            List<CompanyAssetModel> companyAssetModels,
            List<FlowerCareAssetModel> flowerCareAssetModels,
            List<CompanyProductModel> companyProductModels,
            List<ProductAssetModel> productAssetModels,
            List<TrendingColorsModel> trendingColorsModels,
            List<UpdateModel> primaryKeys)
        {
            if (await CheckPermissionStatus())
            {
                // The database, tables and views must exist before the DELETE statements below,
                // which SQLite rejects when the named table is missing.
                CreateDatabase();

                await CreateTables();
                await CreateViews();
                await RemoveDbItems(primaryKeys);
                await UpdateData(
                    productModels,
                    productAttributes,
                    productKeywordModels,
                    keywordModels,
                    productGroupModels,
                    productGroupProductModels,
                    productColorModels,
                    assetModels,
                    assetLabelModels,
                    assetTypeModels,
                    availabilityTypeModels,
                    countryModels,
                    flowercareModels,
                    productflowercare,
                    homepageItemHomepageSetModels,
                    homepageSetModels,
                    homepageItemModels,
                    homepageItemTypeModels,
                    companyModels,
                    companyAssetModels,
                    flowerCareAssetModels,
                    companyProductModels,
                    productAssetModels,
                    trendingColorsModels);
            }
        }

        /// <summary>
        /// For each UpdateModel, deletes every row of its table whose Id is not among its Ids.
        /// Example: UpdatedTable ProductModel with Ids 3 and 7 runs DELETE FROM "ProductModel"
        /// WHERE Id NOT IN (3,7), keeping only rows 3 and 7. The table name is double-quoted, with
        /// any embedded double quote doubled. An empty Ids list gives NOT IN (), which SQLite
        /// accepts and which matches every row.
        /// </summary>
        private static async Task RemoveDbItems(List<UpdateModel> primaryKeys)
        {
            if (primaryKeys.Any())
            {
                foreach (var updateModel in primaryKeys)
                {
                    var ids = string.Join(",", updateModel.Ids);
                    await Connection.ExecuteAsync($"DELETE FROM \"{updateModel.UpdatedTable.Replace("\"", "\"\"")}\" WHERE Id NOT IN ({ids})");
                }
            }
        }

        /// <summary>
        /// Refreshes every table in a fixed order after AlterTables. SaveRecentlyAddedProducts
        /// comes last because it reads ProductModel and must see the newly written products.
        /// </summary>
        private static async Task UpdateData(
            List<ProductModel> productModels,
            List<ProductAttributeModel> productAttributes,
            List<ProductKeywordModel> productKeywordModels,
            List<KeywordModel> keywordModels,
            List<ProductGroupModel> productGroupModels,
            List<ProductGroupProductModel> productGroupProductModels,
            List<ProductColorModel> productColorModels,
            List<AssetModel> assetModels,
            List<AssetLabelModel> assetLabelModels,
            List<AssetTypeModel> assetTypeModels,
            List<AvailabilityTypeModel> availabilityTypeModels,
            List<CountryModel> countryModels,
            List<FlowerCareModel> flowercareModels,
            List<ProductFlowerCareModel> productflowercareModels,
            List<HomepageItemHomepageSetModel> homepageItemHomepageSetModels,
            List<HomepageSetModel> homepageSetModels,
            List<HomepageItemModel> homepageItemModels,
            List<HomepageItemTypeModel> homepageItemTypeModels,
            List<CompanyModel> companyModels,
            List<CompanyAssetModel> companyAssetModels,
            List<FlowerCareAssetModel> flowerCareAssetModels,
            List<CompanyProductModel> companyProductModels,
            List<ProductAssetModel> productAssetModels,
            List<TrendingColorsModel> trendingColorsModels)
        {
            await AlterTables();

            // update product model
            await UpdateData(productModels);

            // update productattribute model
            await UpdateData(productAttributes);

            // update productkeyword model
            await UpdateData(productKeywordModels);
            await UpdateData(keywordModels);
            await UpdateData(productColorModels);
            await UpdateData(assetTypeModels);
            await UpdateData(assetModels);
            await UpdateData(assetLabelModels);
            await UpdateData(companyModels);
            await UpdateData(availabilityTypeModels);
            await UpdateData(countryModels);
            await UpdateData(flowercareModels);
            await UpdateData(productflowercareModels);
            await UpdateData(homepageItemHomepageSetModels);
            await UpdateData(homepageSetModels);
            await UpdateData(homepageItemModels);
            await UpdateData(homepageItemTypeModels);

            await UpdateData(productGroupModels);
            await UpdateData(productGroupProductModels);

            await UpdateData(companyAssetModels);
            await UpdateData(flowerCareAssetModels);
            await UpdateData(companyProductModels);
            await UpdateData(productAssetModels);
            await UpdateData(trendingColorsModels);
            await SaveRecentlyAddedProducts();
        }

        /// <summary>
        /// Replaces rows by Id in the table named after TModel. Stored rows whose Id matches any
        /// incoming model are deleted, then the whole list is inserted, and InsertAllAsync's second
        /// argument runs that insert in one transaction. Example: models with Ids 4 and 9 give
        /// DELETE FROM ProductModel WHERE Id IN (4, 9), followed by two inserts. Both catch blocks
        /// rethrow, so a failure stops the remaining tables and reaches the caller.
        /// </summary>
        private static async Task UpdateData<TModel>(List<TModel> models) where TModel : IModel, new()
        {
            var tableName = typeof(TModel).Name;

            try
            {
                await Connection.ExecuteAsync(
                    $"DELETE FROM {tableName} WHERE Id IN ({string.Join(", ", models.Select(mo => mo.Id))})");
                await Connection.InsertAllAsync(models, true);
            }
            catch (SQLiteException ex)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Rebuilds RecentlyAddedModel from scratch. All rows are cleared, then the ten products
        /// with the latest CreatedOn are written, each reusing its product Id as its own Id.
        /// </summary>
        private static async Task SaveRecentlyAddedProducts()
        {
            await Connection.DeleteAllAsync<RecentlyAddedModel>();

            var seqNo = 1;
            var products = await Connection
                .Table<ProductModel>()
                .OrderByDescending(r => r.CreatedOn)
                .Take(10).ToListAsync();
            // The projection is lazy and reads seqNo only when each item is produced inside the
            // loop below. The increment after each insert therefore numbers the rows 1, 2, 3 and
            // so on, newest product first. Materialising it early, for example with ToList, would
            // give every row 1.
            var recentlyAdded = products.Select(p => new RecentlyAddedModel
            {
                SequenceNumber = seqNo,
                Id = p.Id,
                ProductId = p.Id,
                Thumbnail = p.Thumbnail,
                Title = p.Name
            });
            foreach (var recentlyAddedItem in recentlyAdded)
            {
                await Connection.InsertAsync(recentlyAddedItem);
                seqNo++;
            }
        }

        /// <summary>
        /// Refreshes only the homepage and asset tables. Unlike InsertData, pruning runs after the
        /// writes, so any Id written here but absent from the matching primaryKeys entry is deleted
        /// again.
        /// </summary>
        public static async Task InsertHomePageData(List<HomepageItemHomepageSetModel> homepageitemhomepagesets,
                                                    List<HomepageItemModel> homepageitems,
                                                    List<HomepageItemTypeModel> homepageitemtypes,
                                                    List<HomepageSetModel> homepagesets,
                                                    List<AssetModel> assets,
                                                    List<AssetLabelModel> assetlabels,
                                                    List<AssetTypeModel> assettypes,
                                                    List<UpdateModel> primaryKeys)
        {
            if (await CheckPermissionStatus())
            {
                CreateDatabase();
                await CreateTables();
                await CreateViews();

                await AlterTables();

                // create the dynamic homepage tables as well
                // to save the homepage result
                await UpdateData(homepageitemhomepagesets);
                await UpdateData(homepageitems);
                await UpdateData(homepageitemtypes);
                await UpdateData(homepagesets);
                await UpdateData(assets);
                await UpdateData(assetlabels);
                await UpdateData(assettypes);
                await RemoveDbItems(primaryKeys);
            }
        }

        /// <summary>
        /// Deletes image cache entries created before the cutoff, which defaults to
        /// CacheLifetimeDays before now. Example: with no argument, an entry created eight days ago
        /// is deleted and one created six days ago is kept. Each Id is written as a SQL string
        /// literal with single quotes doubled. On any exception the whole image cache is cleared
        /// through ImageCacheRepository.Clear instead.
        /// </summary>
        public static async Task CleanUpCachedImages(DateTime? datetime = null)
        {
            // Get current date
            try
            {
                var cutoff = datetime ?? DateTime.Now.AddDays(-ImageCache.CacheLifetimeDays);
                var images = await Connection.Table<ImageCacheModel>().Where(
                        r => r.CreatedOnDateTime < cutoff
                ).ToListAsync();
                var idSet = images.Select(r => "'" + $"{r.Id}".Replace("'", "''") + "'").ToList();
                await Connection.ExecuteAsync($"DELETE FROM ImageCacheModel WHERE Id IN ({string.Join(", ", idSet)})");
            }
            catch (Exception ex)
            {
                await ImageCacheRepository.Clear();
            }


        }
    }
}
