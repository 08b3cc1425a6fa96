/*
 * Lets repositories for one model type run a query only after CreateAppTable has been awaited for
 * that model's table.
 */
using System;
using System.Threading.Tasks;

namespace Jalvifen.Database.Repository
{
    public abstract class AppTableRepository<TModel> : BaseRepository where TModel : new()
    {
        protected static async Task<TRetval> Invoke<TRetval>(Func<Task<TRetval>> func) where TRetval : new()
        {
            await CreateAppTable<TModel>();
            return await func();
        }
    }
}
