/*
 * Queries products from the local database by breeder company, by id or JalvifenId lists, by page,
 * by name or keyword text, and by availability month. The availability search relies on twelve
 * per-month columns on ProductModel that each hold an availability type id. It compares them with
 * the id of the type whose code is MonthUnavailable.
 */
using Jalvifen.Database.DerivedModels;
using Jalvifen.Model.Constants;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Jalvifen.Database.Repository
{
    public class ProductRepository : BaseRepository
    {
        private ProductRepository() { }

        public static async Task<List<Jalvifen.Model.Sync.ProductModel>> GetByCompanyId(int companyId)
        {
            return await Connection.Table<Jalvifen.Model.Sync.ProductModel>().Where(p => p.BreederCompanyId == companyId).ToListAsync();
        }

        public static async Task<List<Jalvifen.Model.Sync.ProductModel>> Get(IEnumerable<int> productIds)
        {
            // Ids with no product are silently absent, and the result does not follow the order of
            // productIds.
            return await Connection.Table<Jalvifen.Model.Sync.ProductModel>().Where(p => productIds.Contains(p.Id)).ToListAsync();
        }

        public static async Task<List<Jalvifen.Model.Sync.ProductModel>> GetByJalvifenId(IEnumerable<string> jalvifenIds)
        {
            return await Connection.Table<Jalvifen.Model.Sync.ProductModel>().Where(p => jalvifenIds.Contains(p.JalvifenId)).ToListAsync();
        }

        /// <summary>
        /// The page of products after the first skip, at most take of them.
        /// </summary>
        public static async Task<List<Jalvifen.Model.Sync.ProductModel>> Get(int skip, int take)
        {
            // No ordering is applied before Skip, so a page is only stable while the table's row
            // order stays the same. For example, skip 20 with take 10 yields the 21st to 30th
            // rows.
            return await Connection.Table<Jalvifen.Model.Sync.ProductModel>().Skip(skip).Take(take).ToListAsync();
        }

        public static async Task<Jalvifen.Model.Sync.ProductModel> GetOneById(int id)
        {
            return await Connection.Table<Jalvifen.Model.Sync.ProductModel>().FirstOrDefaultAsync(f => f.Id == id);
        }

        public static async Task<VAvailabilityProductModel> GetOneByIdWithAvailability(int id)
        {
            // The row is read from VAvailabilityProduct rather than ProductModel. FirstOrDefault
            // returns null when no row has this id.
            var query = string.Format(
                @"SELECT * FROM VAvailabilityProduct WHERE Id = {0}", id);
            var result = (await Connection.QueryAsync<VAvailabilityProductModel>(query));
            return result.FirstOrDefault(f => f.Id == id);
        }

        public static async Task<List<Jalvifen.Model.Sync.ProductModel>> SearchName(string name)
        {
            // Both null and empty input return an empty list. Otherwise the pattern would become
            // "%%" and match every product.
            if(name == "" || name == null)
            {
                return new List<Jalvifen.Model.Sync.ProductModel>();
            }
            var query = @"SELECT * FROM  ";
            // The UNION merges products that match by name with products that match through a
            // keyword, dropping identical rows. A product that matches both ways is therefore
            // listed once.
            query = query +
                @" ( SELECT * FROM  ProductModel"
                + @" WHERE Name LIKE ? "
                + @" union select p.* from ProductModel p  inner Join " +
                @"  ProductKeywordModel pk " +
                @" on p.Id = pk.ProductId inner join KeywordModel k " +
                @" on k.Id = pk.KeywordId where k.name like ? )a" ;
            // The same pattern is bound to both ? placeholders. For example, "rose" becomes
            // "%rose%", which matches any name or keyword containing "rose".
            var pattern = "%" + name + "%";

            return await Connection.QueryAsync<Jalvifen.Model.Sync.ProductModel>(query + @" order by name", pattern, pattern);
        }

        public static async Task<List<Jalvifen.Model.Sync.ProductModel>> SearchByAvailability(List<Jalvifen.Model.Month> months)
        {
            if (months == null)
            {
                return new List<Jalvifen.Model.Sync.ProductModel>();
            }

            // With no month selected, an empty list is returned, which also keeps the WHERE clause
            // below from being empty.
            if (!months.Any(d => d.IsSelected))
            {
                return new List<Jalvifen.Model.Sync.ProductModel>();
            }

            List<string> selectedMonths = new List<string>();
            // If no MonthUnavailable type exists, the id stays 0 and each condition becomes "<>
            // 0".
            int unavailableTypeId = 0;

            var unavailableType = await Connection.Table<Jalvifen.Model.Sync.AvailabilityTypeModel>()
                .FirstOrDefaultAsync(f => f.Code == AvailabilityTypeCode.MonthUnavailable);

            if(unavailableType != null)
            {
                unavailableTypeId = unavailableType.Id;
            }

            // These conditions run January to December, and index i of months selects condition i.
            // So months must list at most twelve entries, January first.
            var availableMonths = new List<string>
            {
                $"AvailabilityTypeIdJan <> {unavailableTypeId}",
                $"AvailabilityTypeIdFeb <> {unavailableTypeId}",
                $"AvailabilityTypeIdMar <> {unavailableTypeId}",
                $"AvailabilityTypeIdApr <> {unavailableTypeId}",
                $"AvailabilityTypeIdMay <> {unavailableTypeId}",
                $"AvailabilityTypeIdJun <> {unavailableTypeId}",
                $"AvailabilityTypeIdJul <> {unavailableTypeId}",
                $"AvailabilityTypeIdAug <> {unavailableTypeId}",
                $"AvailabilityTypeIdSep <> {unavailableTypeId}",
                $"AvailabilityTypeIdOct <> {unavailableTypeId}",
                $"AvailabilityTypeIdNov <> {unavailableTypeId}",
                $"AvailabilityTypeIdDec <> {unavailableTypeId}"
            };

            for (int i = 0; i < months.Count; i++)
            {
                if (months[i].IsSelected)
                {
                    selectedMonths.Add(availableMonths[i]);
                }
            }

            // The conditions are joined with OR, so a product is returned if it is not unavailable
            // in at least one selected month. For example, with Mar and Apr selected and an
            // unavailable type id of 3, the clause is "AvailabilityTypeIdMar <> 3 OR
            // AvailabilityTypeIdApr <> 3".
            return await Connection.QueryAsync<Jalvifen.Model.Sync.ProductModel>(@"SELECT * FROM ProductModel Where " + string.Join(" OR ", selectedMonths.ToArray()));
        }
    }
}
