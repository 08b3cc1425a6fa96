/*
 * Resolves the product groups marked as selected into the products or companies linked to them,
 * and also reads the group-to-product link rows directly. Both resolving methods join the selected
 * group ids with commas and splice them into the IN clause of raw SQL. Most table names come from
 * nameof on the model classes, so they match those class names exactly. Company results can then
 * be narrowed in memory to growers or breeders.
 */
using Jalvifen.Database.DerivedModels;
using Jalvifen.Database.Repository;
using Jalvifen.Model;
using Jalvifen.Model.Sync;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Jalvifen.Database
{
    public class ProductGroupProductRepository : BaseRepository
    {
        private ProductGroupProductRepository() { }

        public static async Task<List<ProductGroupProductModel>> Get()
        {
            return await Connection.Table<ProductGroupProductModel>()
                .ToListAsync();
        }

        /// <summary>
        /// FirstAsync throws when no row has this id, so callers must expect an exception rather
        /// than null.
        /// </summary>
        public static async Task<ProductGroupProductModel> GetOneById(int id)
        {
            return await Connection.Table<ProductGroupProductModel>()
                .FirstAsync(f => f.Id == id);
        }

        public static async Task<List<VAvailabilityProductModel>> GetProducts(List<ProductGroupModel> productGroups)
        {
            // A null list returns an empty list without querying; a list with no selected groups
            // still reaches the query.
            if (productGroups == null) return new List<VAvailabilityProductModel>() { };
            // Only groups whose IsSelected is exactly true count; selected ids 3 and 7 give the
            // text "3,7".
            var pgIds = string.Join(",", productGroups.Where(d => d.IsSelected == true).Select(i => i.Id).ToList());
            // The product side is the VAvailabilityProduct table named literally, and its rows are
            // mapped onto VAvailabilityProductModel.
            var sql =
                @"SELECT P.* FROM " +
                nameof(ProductGroupProductModel) +
                " UP INNER JOIN VAvailabilityProduct P ON UP.ProductId = P.Id WHERE UP.ProductGroupId IN (" +
                pgIds + ")";
            var getProducts = await Connection.QueryAsync<VAvailabilityProductModel>(sql);
            return await Connection.QueryAsync<VAvailabilityProductModel>(sql);
        }
        public static async Task<List<CompanyModel>> GetCompanies(CompanyType? companyType, List<ProductGroupModel> productGroups)
        {
            if (productGroups == null) return new List<CompanyModel>() { };
            // Same selection rule as GetProducts: only groups with IsSelected true contribute ids.
            var pgIds = string.Join(",", productGroups.Where(d => d.IsSelected == true).Select(i => i.Id).ToList());
            // DISTINCT lists a company once however many of its products match.
            var sql =
                @"SELECT DISTINCT CM.* FROM " +
                nameof(ProductGroupProductModel) +
                " UP INNER JOIN ProductModel P ON UP.ProductId = P.Id INNER JOIN " +
                nameof(CompanyProductModel) +
                " CPM ON CPM.ProductId = P.Id INNER JOIN " +
                nameof(CompanyModel) +
                " CM ON CM.Id = CPM.CompanyId WHERE UP.ProductGroupId IN (" +
                pgIds + ")";
            List<CompanyModel> companies = await Connection.QueryAsync<CompanyModel>(sql);
            // A null type, or a type other than Grower and Breeder, returns every matched company
            // unfiltered.
            if (companyType.HasValue)
            {
                switch (companyType)
                {
                    case CompanyType.Grower:
                        companies = companies.Where(r => r.IsGrower == true).ToList();
                        break;
                    case CompanyType.Breeder:
                        companies = companies.Where(r => r.IsBreeder == true).ToList();
                        break;
                    default:
                        break;
                }
            }
            return companies;
        }
    }
}
