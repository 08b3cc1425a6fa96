/*
 * Returns the recently added entries by ascending SequenceNumber. It first calls CreateTableAsync
 * for their table, so the read does not fail on a database where that table has not yet been made.
 */
using Jalvifen.Model.Sync;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Jalvifen.Database.Repository
{
    public class RecentlyAddedRepository : BaseRepository
    {
        private RecentlyAddedRepository() { }

        public static async Task<List<RecentlyAddedModel>> Get()
        {
            await Connection.CreateTableAsync<RecentlyAddedModel>();
            return await Connection.Table<RecentlyAddedModel>().OrderBy(r => r.SequenceNumber).ToListAsync();
        }

    }
}
