/*
 * Reads trending color rows from the local database. GetAll returns every row, and GetOneById uses
 * FirstAsync, which throws when no row has the given Id.
 */
using Jalvifen.Model.Sync;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Jalvifen.Database.Repository
{
    public class TrendingColorsRepository : BaseRepository
    {
        private TrendingColorsRepository() { }

        public static async Task<List<TrendingColorsModel>> GetAll()
        {            
            return await Connection.Table<TrendingColorsModel>().ToListAsync();                        
        }

        public static async Task<TrendingColorsModel> GetOneById(int id)
        {
            return await Connection.Table<TrendingColorsModel>().FirstAsync(f => f.Id == id);
        }
    }
}
