/*
 * Reads companies, which carry IsGrower and IsBreeder flags, through lookups by id, type and name,
 * and builds the product lists shown for a company's collection. Company-product links come from
 * the VCompanyProduct view (through VCompanyProductRepository) or from
 * ProductRepository.GetByCompanyId. Product details are then fetched, and each item gets an image
 * URL built from the product's first asset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Jalvifen.Database.DerivedModels;
using Jalvifen.Model;
using Jalvifen.Model.Sync;
using Jalvifen.Services;

namespace Jalvifen.Database.Repository
{
    public class CompanyRepository : BaseRepository
    {
        private CompanyRepository() { }

        public static async Task<List<CompanyModel>> GetByType(bool isGrower, bool isBreeder)
        {
            // Both flags must match exactly, e.g. (true, false) returns growers that are not also
            // breeders. Results are sorted by name.
            return await Connection.Table<CompanyModel>().Where(f => f.IsBreeder == isBreeder && f.IsGrower== isGrower).OrderBy(c => c.Name).ToListAsync();
        }

        public static async Task<List<CompanyModel>> Get(List<int> companyids)
        {
            // Contains on the id list becomes an SQL IN clause; an empty list returns no rows.
            return await Connection.Table<CompanyModel>().Where(f => companyids.Contains(f.Id)).OrderBy(c => c.Name).ToListAsync();
        }

        public static async Task<List<CompanyModel>> GetAllGrowers()
        {
            return await Connection.Table<CompanyModel>().Where(g => g.IsGrower == true).OrderBy(c => c.Name).ToListAsync();
        }

        public static async Task<List<CompanyModel>> GetAllBreeders()
        {
            return await Connection.Table<CompanyModel>().Where(b => b.IsBreeder == true).OrderBy(c => c.Name).ToListAsync();
        }

        public static async Task<CompanyModel> GetOneById(int id)
        {
            // Returns null when no company has the id.
            return await Connection.Table<CompanyModel>().Where(f => f.Id == id).FirstOrDefaultAsync();
        }

        public static async Task<CompanyModel> GetOneByJalvifenId(string jalvifenId)
        {
            return await Connection.Table<CompanyModel>().Where(f => f.JalvifenId == jalvifenId).FirstOrDefaultAsync();
        }

        public static async Task<List<CompanyAssetModel>> GetAssetsById(int id)
        {
            return await Connection.Table<CompanyAssetModel>().Where(f => f.CompanyId == id).ToListAsync();
        }


        public static async Task<List<CompanyModel>> SearchName(string name)
        {
            string query = "SELECT * FROM  CompanyModel WHERE Name LIKE ? ORDER BY Name LIMIT 100";

            // The term is wrapped in % so it matches anywhere in the name; % or _ typed by the
            // user also act as wildcards. At most 100 rows.
            return await Connection.QueryAsync<CompanyModel>(query, "%" + name + "%");
        }

        public static async Task<List<CompanyModel>> SearchCompanyByName(string name, CompanyType companyType)
        {
            List<CompanyModel> companyList = new List<CompanyModel>();
            // Any type other than Grower falls through to the breeder filter; neither branch
            // limits the row count.
            if (companyType == CompanyType.Grower)
            {
                var query = $"SELECT * FROM  {nameof(CompanyModel)} WHERE Name LIKE ? AND IsGrower == 1 ORDER BY Name ";
                companyList = await Connection.QueryAsync<CompanyModel>(query, "%" + name + "%");
            }
            else
            {
                var query = $"SELECT * FROM  {nameof(CompanyModel)} WHERE Name LIKE ? AND IsBreeder == 1 ORDER BY Name ";
                companyList = await Connection.QueryAsync<CompanyModel>(query, "%" + name + "%");
            }

            return companyList;
        }


        public static async Task<List<CompanyModel>> GetByProductId(int productId)
        {
            // Two steps: the view gives the company ids linked to the product, then the companies
            // themselves are read; no ordering is applied.
            var companyProducts = await VCompanyProductRepository.GetByProductId(productId);
            var companyIds = companyProducts.Select(g => g.CompanyId);

            return await Connection.Table<CompanyModel>().Where(g => companyIds.Contains(g.Id)).ToListAsync();
        }

        /// <summary>
        /// This way is a bit convoluted, i'm taking the SQLite VCompanyProduct view and then doing a second query to get the product,
        /// this because the VCompanyProduct view doesn't contain the complete product
        /// It might be a bit faster to create the complete VCompanyProduct view, but then I also need to add and id column to every table.
        /// </summary>
        /// <param name="companyId"></param>
        /// <returns></returns>
        public static async Task<List<CompanyCollectionItemModel>> GetCompanyCollectionItems(int companyId)
        {
            // Products come from the VCompanyProduct view, whereas GetBreederCollectionItems gets
            // them from ProductRepository.GetByCompanyId.
            var companyProducts = await VCompanyProductRepository.GetByCompanyId(companyId);

            var productIds = companyProducts.Select(p => p.ProductId).ToList();

            return await GetCollectionItems(productIds);
        }

        /// <summary>
        /// Get CompanyCollectionItemModel for the breeder collection
        /// </summary>
        /// <param name="companyId"></param>
        /// <returns></returns>
        public static async Task<List<CompanyCollectionItemModel>> GetBreederCollectionItems(int companyId)
        {
            var products = await ProductRepository.GetByCompanyId(companyId);

            var productIds = products.Select(p => p.Id).ToList();

            return await GetCollectionItems(productIds);
        }

        /// <summary>
        /// Get the collectionitems by product Id
        /// </summary>
        /// <param name="productIds"></param>
        /// <returns></returns>
        private static async Task<List<CompanyCollectionItemModel>> GetCollectionItems(List<int> productIds)
        {
            // Item order follows the list returned by ProductRepository.Get.
            var products = await ProductRepository.Get(productIds);

            var retval = new List<CompanyCollectionItemModel>();
            foreach (var product in products)
            {
                // One asset query per product. The first asset's file name has ".jpg" removed and
                // ".M.jpg" added, e.g. "rose.jpg" gives base URL + "rose.M.jpg". With no asset the
                // null-conditional yields null, which concatenates as empty, giving base URL +
                // ".M.jpg".
                retval.Add(new CompanyCollectionItemModel
                {
                    ProductId = product.Id,
                    Description = product.Description,
                    Name = product.Name,
                    URL = Constants.AmazonS3BaseUrl + (await ProductAssetRepository.GetByProductId(product.Id)).FirstOrDefault()?.FileName.Replace(".jpg","")+ ".M.jpg",
                });
            }

            return retval;
        }
    }
}
