using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Jalvifen.Model.Sync;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using SQLite;
using Xamarin.Forms;

namespace Jalvifen.Database.Repository
{
    /// <summary>
    /// BaseRepository contains all methods that should be handled globally or for the entire solution.
    /// This way all Access to the database will go through here
    /// </summary>
    public abstract class BaseRepository
    {
        /// <summary>
        /// Row shape for the single-column result of the COUNT query in FieldExists.
        /// </summary>
        private class ColumnCount
        {
            public int Count { get; set; }
        }

        /// <summary>
        /// Shared by every derived repository because they all read it through the static
        /// Connection property.
        /// </summary>
        private static SQLiteAsyncConnection _connection;

		protected static SQLiteAsyncConnection Connection
		{
			get
			{
				// Created on the first read and reused afterwards. The file path comes from the
				// platform's ISqliteHelper. storeDateTimeAsTicks makes DateTime values be stored
				// as tick counts.
				return _connection ?? (_connection = new SQLiteAsyncConnection(DependencyService.Get<ISqliteHelper>().DatabasePath, storeDateTimeAsTicks: true));
			}
		}

        public static async Task<bool> CheckPermissionStatus()
        {
            // Asks the user only when storage permission is not already granted.
            var statusStorage = await CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Storage);
            if (statusStorage != PermissionStatus.Granted)
            {
                var resultStorage = await CrossPermissions.Current.RequestPermissionsAsync(Plugin.Permissions.Abstractions.Permission.Storage);

                // If the request result has no Storage entry, the earlier non-granted status is
                // kept, so the method returns false.
                if (resultStorage.ContainsKey(Plugin.Permissions.Abstractions.Permission.Storage))
                    statusStorage = resultStorage[Plugin.Permissions.Abstractions.Permission.Storage];
                return (statusStorage == PermissionStatus.Granted);
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Do not add or delete tables here i am using a specific order for table creation to avoid some dependency issues
        /// </summary>
        /// <returns></returns>
        public static async Task CreateTables()
		{
            // App tables and views are created first, ahead of the synced tables; the summary
            // above asks that this order be kept.
            await BaseRepository.CreateAppTables();
            await Connection.CreateTableAsync<ProductModel>();
            await Connection.CreateTableAsync<ProductAttributeModel>();
            await Connection.CreateTableAsync<ProductKeywordModel>();
            await Connection.CreateTableAsync<KeywordModel>();
            await Connection.CreateTableAsync<ProductGroupModel>();
            await Connection.CreateTableAsync<ProductGroupProductModel>();
            await Connection.CreateTableAsync<ProductColorModel>();
            await Connection.CreateTableAsync<AssetModel>();
            await Connection.CreateTableAsync<AssetLabelModel>();
            await Connection.CreateTableAsync<AssetTypeModel>();
            await Connection.CreateTableAsync<AvailabilityTypeModel>();
            await Connection.CreateTableAsync<CountryModel>();
            await Connection.CreateTableAsync<FlowerCareModel>();
            await Connection.CreateTableAsync<ProductFlowerCareModel>();
            await Connection.CreateTableAsync<HomepageItemHomepageSetModel>();
            await Connection.CreateTableAsync<HomepageSetModel>();
            await Connection.CreateTableAsync<HomepageItemModel>();
            await Connection.CreateTableAsync<HomepageItemTypeModel>();
            await Connection.CreateTableAsync<CompanyModel>();
            await Connection.CreateTableAsync<CompanyAssetModel>();
            await Connection.CreateTableAsync<FlowerCareAssetModel>();
            await Connection.CreateTableAsync<CompanyProductModel>();
            await Connection.CreateTableAsync<ProductAssetModel>();
            await Connection.CreateTableAsync<TrendingColorsModel>();
            await Connection.CreateTableAsync<RecentlyAddedModel>();
        }
        /// <summary>
        /// Creates the literal database. Call this method if you need to create a new sqlite database
        /// </summary>
        public static void CreateDatabase()
        {

            // A zero-length file is a valid empty SQLite database, so creating the file is enough;
            // an existing file is left untouched.
            var sqliteFilename = DependencyService.Get<ISqliteHelper>().DatabasePath;

            if (!File.Exists(sqliteFilename))
            {
                // just creating an empty database, so create an empty file.
                var fs = File.Create(sqliteFilename);
                fs.Close();
                fs.Dispose();
            }
        }

        /// <summary>
        /// Public generic wrapper so callers can create a single table for their own model type.
        /// </summary>
        public static async Task CreateAppTable<TModel>() where TModel : new()
        {
            await Connection.CreateTableAsync<TModel>();
        }

        /// <summary>
        /// This method is to create the Application-specific tables that are not used for sync 
        /// </summary>
        /// <returns></returns>
        private static async Task CreateAppTables()
        {
            await BaseRepository.CreateViews();
            await CreateAppTable<ImageCacheModel>();
            await CreateAppTable<HomepageItemModel>();
            await CreateAppTable<UserListModel>();
            await CreateAppTable<UserListProductModel>();
            await CreateAppTable<NotificationModel>();
            // Runs after UserListModel is created, because it inserts a row into that table.
            await UserListRepository.InsertFavouritesList();
        }

        /// <summary>
        /// Drop all tables to be able to resync all data from the server
        /// </summary>
        /// <returns></returns>
        public static async Task RemoveDatabase()
        {
            // Removes every row but keeps the tables and views, so the schema can be refilled by a
            // full resync without CreateTables running again.
            await Connection.DeleteAllAsync<ImageCacheModel>();
            await Connection.DeleteAllAsync<HomepageItemModel>();
            await Connection.DeleteAllAsync<UserListModel>();
            await Connection.DeleteAllAsync<UserListProductModel>();
            await Connection.DeleteAllAsync<RecentlyAddedModel>();
            await Connection.DeleteAllAsync<NotificationModel>();

            await Connection.DeleteAllAsync<ProductModel>();
            await Connection.DeleteAllAsync<ProductAttributeModel>();
            await Connection.DeleteAllAsync<ProductKeywordModel>();
            await Connection.DeleteAllAsync<KeywordModel>();
            await Connection.DeleteAllAsync<ProductColorModel>();
            await Connection.DeleteAllAsync<AssetTypeModel>();
            await Connection.DeleteAllAsync<AssetModel>();
            await Connection.DeleteAllAsync<AssetLabelModel>();
            await Connection.DeleteAllAsync<AvailabilityTypeModel>();
            await Connection.DeleteAllAsync<CountryModel>();
            await Connection.DeleteAllAsync<FlowerCareModel>();
            await Connection.DeleteAllAsync<ProductFlowerCareModel>();
            await Connection.DeleteAllAsync<HomepageItemHomepageSetModel>();
            await Connection.DeleteAllAsync<HomepageSetModel>();
            await Connection.DeleteAllAsync<HomepageItemModel>();
            await Connection.DeleteAllAsync<HomepageItemTypeModel>();
            await Connection.DeleteAllAsync<ProductGroupModel>();
            await Connection.DeleteAllAsync<ProductGroupProductModel>();
            await Connection.DeleteAllAsync<CompanyAssetModel>();
            await Connection.DeleteAllAsync<FlowerCareAssetModel>();
            await Connection.DeleteAllAsync<CompanyProductModel>();
            await Connection.DeleteAllAsync<ProductAssetModel>();
            await Connection.DeleteAllAsync<TrendingColorsModel>();
            await Connection.DeleteAllAsync<CompanyModel>();
        }

        protected static async Task CreateViews()
        {
            // Each name is both the embedded resource file and, without ".sql", the name of the
            // view it creates, e.g. "VSearch.sql" creates view VSearch.
            string[] viewScripts = new[] {"VColorMatch.sql", "VCompanyAssets.sql", "VCompanyProduct.sql", "VAvailabilityProduct.sql", "VSearch.sql"};
            foreach (var viewScript in viewScripts)
            {
                try
                {
                    // The old view is dropped first so that changed SQL in the resource replaces
                    // it; a failed drop is ignored and the create statement still runs.
                    await Connection.ExecuteAsync($"DROP VIEW IF EXISTS {viewScript.Replace(".sql", "")}");
                }
                catch (Exception)
                {
                    //pass, probably because the view is used in the moment and we cannot drop
                }

                await Connection.ExecuteAsync(GetViewStatement(viewScript));
            }
        }

        private static string GetViewStatement(string sqlfile)
        {
            var assembly = typeof(BaseRepository).GetTypeInfo().Assembly;

            // The resource name is the assembly's "Jalvifen.Database.Views." prefix plus the file
            // name; if no such resource exists the stream is null and the StreamReader constructor
            // throws.
            using (var file = assembly.GetManifestResourceStream("Jalvifen.Database.Views."+sqlfile))
            using (var reader = new StreamReader(file))
            {
                return reader.ReadToEnd();
            }
        }

        public static async Task AlterTables()
        {
            // Each call only adds columns that are missing, so running this on every start changes
            // nothing once the schema matches the models.
            await AlterTable<HomepageItemModel>();
            await AlterTable<UserListModel>();
            await AlterTable<UserListProductModel>();
            await AlterTable<RecentlyAddedModel>();
            await AlterTable<NotificationModel>();

            await AlterTable<ProductModel>();
            await AlterTable<ProductAttributeModel>();
            await AlterTable<ProductKeywordModel>();
            await AlterTable<KeywordModel>();
            await AlterTable<ProductColorModel>();
            await AlterTable<AssetTypeModel>();
            await AlterTable<AssetModel>();
            await AlterTable<AssetLabelModel>();
            await AlterTable<AvailabilityTypeModel>();
            await AlterTable<CountryModel>();
            await AlterTable<ProductFlowerCareModel>();
            await AlterTable<FlowerCareModel>();
            await AlterTable<HomepageItemHomepageSetModel>();
            await AlterTable<HomepageSetModel>();
            await AlterTable<HomepageItemModel>();
            await AlterTable<HomepageItemModel>();
            await AlterTable<ProductGroupModel>();
            await AlterTable<ProductGroupProductModel>();
            await AlterTable<CompanyAssetModel>();
            await AlterTable<FlowerCareAssetModel>();
            await AlterTable<CompanyProductModel>();
            await AlterTable<ProductAssetModel>();
            await AlterTable<TrendingColorsModel>();
            await AlterTable<CompanyModel>();
        }

        public static async Task AlterTable<TModel>() where TModel : new()
        {
            // The table name is taken as the class name and each column name as the property name;
            // properties marked [Ignore] are skipped.
            var properties = typeof(TModel).GetProperties().ToArray();
            var table = typeof(TModel).Name;

            foreach (var property in properties)
            {
                if (!Attribute.IsDefined(property, typeof(IgnoreAttribute)))
                {
                    // One query per property. Columns added before an exception in this loop stay
                    // added.
                    var exists = await FieldExists<TModel>(property.Name).ConfigureAwait(true);
                    if (!exists)
                    {
                        var columnType = string.Empty;
                        // Maps the CLR type to a SQLite column type. Any other type, including
                        // bool, DateTime, enums and nullable types such as int?, throws
                        // NotSupportedException.
                        if (property.PropertyType == typeof(string))
                        {
                            columnType = "TEXT";
                        }
                        else if (property.PropertyType == typeof(int))
                        {
                            columnType = "INTEGER";
                        }
                        else if (property.PropertyType == typeof(long) ||
                            property.PropertyType == typeof(short) ||
                            property.PropertyType == typeof(decimal) ||
                            property.PropertyType == typeof(double))
                        {
                            columnType = "NUMERIC";
                        }
                        else if (property.PropertyType == typeof(float))
                        {
                            columnType = "REAL";
                        }
                        else if (property.PropertyType == typeof(byte[]))
                        {
                            columnType = "BLOB";
                        }
                        else
                        {
                            throw new NotSupportedException("column definition " + property.Name + " does not exists in SQLite (table " + table +").");
                        }

                        var notNull = string.Empty;
                        // Number columns added here get NOT NULL, because the types that reach
                        // this line are never nullable; SQLite adds a NOT NULL column to an
                        // existing table only with a default, so the rows already there get 0.
                        // TEXT and BLOB columns hold references, which may be null.
                        if (columnType != "TEXT" && columnType != "BLOB" && Nullable.GetUnderlyingType(property.PropertyType) == null)
                        {
                            notNull = " NOT NULL DEFAULT 0";
                        }

                        // Example: a new string property Notes on CompanyModel gives "ALTER TABLE
                        // CompanyModel ADD Notes TEXT;", and a new int Rank gives "ALTER TABLE
                        // CompanyModel ADD Rank INTEGER NOT NULL DEFAULT 0;".
                        await Connection.ExecuteAsync($"ALTER TABLE {table} ADD {property.Name} {columnType}{notNull};").ConfigureAwait(true);
                    }
                }
            }
        }

        private static async Task<bool> FieldExists<TModel>(string fieldName) where TModel : new()
        {
            var table = typeof(TModel).Name;
            var result = await Connection.QueryAsync<ColumnCount>("SELECT COUNT(*) AS Count FROM pragma_table_info(?) WHERE name=?", table, fieldName).ConfigureAwait(true);
            // An empty or null result is treated as a missing column.
            if (result == null || !result.Any())
                return false;
            return result.First().Count > 0;
        }
    }
}
