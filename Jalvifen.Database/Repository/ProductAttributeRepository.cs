/*
 * Returns the attribute rows of one product, matched by ProductId, in whatever order the table
 * yields them. An unknown id gives an empty list.
 */
using Jalvifen.Database.Repository;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Jalvifen.Database.Repository
{
    public class ProductAttributeRepository : BaseRepository
    {
        private ProductAttributeRepository() { }

        public static async Task<List<Jalvifen.Model.Sync.ProductAttributeModel>> Get(int productId)
        {
            return await Connection.Table<Jalvifen.Model.Sync.ProductAttributeModel>().
                                        Where(p => p.ProductId == productId).
                                            ToListAsync();
        }
    }
}
