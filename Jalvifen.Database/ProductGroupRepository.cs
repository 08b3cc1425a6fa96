/*
 * Reads product groups sorted by name, optionally narrowed by a name filter, and lists the
 * products of one group. GetProducts joins the group-product link table to products with raw SQL
 * ordered by product name.
 */
using Jalvifen.Database.Repository;
using Jalvifen.Model.Sync;
using SQLite;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Jalvifen.Database
{
    public class ProductGroupRepository : BaseRepository
    {
        private ProductGroupRepository() { }

        public static async Task<List<ProductGroupModel>> Get(string nameFilter = null)
        {
            AsyncTableQuery<ProductGroupModel> query =
                Connection.Table<ProductGroupModel>()
                .OrderBy(p => p.Name);

            // A null or empty filter returns every group; otherwise both sides are lowered, so
            // "ros" matches both "Roses" and "Primrose".
            if (!string.IsNullOrEmpty(nameFilter))
            {
                query =
                    query.Where(a => a.Name.ToLower().Contains(nameFilter.ToLower()));
            }
            return await query.ToListAsync();
        }

        public static async Task<ProductGroupModel> GetOneById(int id)
        {
            return await Connection.Table<ProductGroupModel>()
                .FirstAsync(f => f.Id == id);
        }

        public static async Task<List<ProductModel>> GetProducts(int id)
        {
            var sql =
                @"SELECT P.* FROM " +
                nameof(ProductGroupProductModel) +
                " UP " +
                "INNER JOIN " +
                nameof(ProductModel) +
                " P ON UP.ProductId = P.Id " +
                "WHERE UP.ProductGroupId = '{0}' " +
                "ORDER BY P.Name";
            // The id is formatted into the quoted placeholder, so group 12 gives WHERE
            // UP.ProductGroupId = '12'.
            var formattedSql = string.Format(sql, id);
            return await Connection.QueryAsync<ProductModel>(formattedSql);
        }
    }
}
