/*
 * Reads flower-care entries, all at once, by id, or for a product through the
 * ProductFlowerCareModel link table, and reads the assets attached to an entry. The product lookup
 * runs two queries, link rows then entries, and sorts by name in memory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Jalvifen.Model.Sync;

namespace Jalvifen.Database.Repository
{
    public class FlowerCareRepository : BaseRepository
    {
        private FlowerCareRepository() { }


        public static async Task<List<FlowerCareModel>> GetAll()
        {
            return await Connection.Table<FlowerCareModel>().ToListAsync();
        }


        public static async Task<List<FlowerCareModel>> GetByProductId(int productId)
        {
            // The link table maps product ids to FlowercareId values; those ids drive the second
            // query.
            var productFlowerCares = await BaseRepository.Connection.Table<ProductFlowerCareModel>().Where(f => f.ProductId == productId).ToListAsync();
            var ids = productFlowerCares.Select(a => a.FlowercareId).ToList();

            var results = await Connection.Table<FlowerCareModel>().Where(f => ids.Contains(f.Id)).ToListAsync();
            // Sorted after loading rather than in SQL; a product with no link rows returns an
            // empty list.
            return results.OrderBy(f => f.Name).ToList();
        }

        public static async Task<FlowerCareModel> GetOneById(int id)
        {
            // FirstAsync throws when no entry has the id, unlike CompanyRepository.GetOneById,
            // which returns null.
            return await Connection.Table<FlowerCareModel>().Where(f => f.Id == id).FirstAsync();
        }

        public static async Task<List<FlowerCareAssetModel>> GetAssetsById(int id)
        {
            // Returns every asset row for the flower-care id, in no specified order.
            return await Connection.Table<FlowerCareAssetModel>().Where(f => f.FlowerCareId == id).ToListAsync();
        }
    }
}
