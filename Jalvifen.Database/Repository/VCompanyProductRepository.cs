/*
 * Reads rows from the VCompanyProduct view by product Id or by company Id. The integer Id is
 * formatted straight into the SQL text, and the result is an empty list when nothing matches.
 */
using Jalvifen.Database.DerivedModels;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Jalvifen.Database.Repository
{
    public class VCompanyProductRepository : BaseRepository
    {
        private VCompanyProductRepository() { }

        public static async Task<List<VCompanyProductModel>> GetByProductId(int productId)
        {
            return await Connection.QueryAsync<VCompanyProductModel>($"select * from VCompanyProduct where ProductId={productId}");
            
        }

        public static async Task<List<VCompanyProductModel>> GetByCompanyId(int companyId)
        {
            return await Connection.QueryAsync<VCompanyProductModel>($"select * from VCompanyProduct where CompanyId={companyId}");
        }
    }
}
