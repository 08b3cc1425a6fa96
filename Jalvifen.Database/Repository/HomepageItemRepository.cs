/*
 * Reads homepage items from the local database and returns them sorted by descending
 * SequenceNumber. GetAll leaves out every item whose type is the one named "CampaignPage" and
 * breaks ties by newest PublishedOn. The two campaign methods first pick item ids through the
 * homepage-set join tables, then reload those rows through Get, so their final order comes from
 * Get's sort and not from their own. Most queries run through the base class's Invoke, but
 * GetTypeById does not.
 */
using Jalvifen.Model.Sync;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Jalvifen.Database.Repository
{
    public class HomepageItemRepository : AppTableRepository<HomepageItemModel>
    {
        private HomepageItemRepository() { }

        public static async Task<List<HomepageItemModel>> GetAll()
        {
            // The type row is looked up by name. If no "CampaignPage" type exists, the method
            // returns an empty list rather than every item.
            var homepageItemType = await Connection.Table<HomepageItemTypeModel>().FirstOrDefaultAsync(f => f.Name == "CampaignPage");
            
            if (homepageItemType != null)
            {
                int homepageItemTypeId = homepageItemType.Id;
                return await Invoke(async () => await 
                    Connection.Table<HomepageItemModel>().Where(p => p.HomepageItemTypeId != homepageItemTypeId).OrderByDescending(a => a.SequenceNumber).ThenByDescending(a => a.PublishedOn).ToListAsync());
            }
            else
            {
                return new List<HomepageItemModel>();
            }
        }
       
        public static async Task<List<HomepageItemModel>> Get(IEnumerable<int> itemIds)
        {
            // The order of itemIds is not kept, because the rows come back sorted by
            // SequenceNumber alone. Ids with no matching item are simply absent.
            return await Invoke(async () => await
                  Connection.Table<HomepageItemModel>().Where(p => itemIds.Contains(p.Id)).OrderByDescending(a => a.SequenceNumber).ToListAsync());
        }

        public static async Task<HomepageItemModel> GetOneById(int id)
        {
            // FirstAsync, unlike the FirstOrDefaultAsync lookups elsewhere, fails when no item has
            // this id, and so does GetTypeById below.
            return await Invoke(async () => await Connection.Table<HomepageItemModel>().FirstAsync(f => f.Id == id));
        }

        public static async Task<HomepageItemTypeModel> GetTypeById(int id)
        {
            return await Connection.Table<HomepageItemTypeModel>().FirstAsync(f => f.Id == id);
        }

        #region By Campaign
        public static async Task<List<HomepageItemModel>> GetCampaignHomepageItems(string campaignId)
        {
            return await Invoke(async () =>
            {
                // campaignId is bound to the ? placeholder and compared with the set's Name, not
                // its Id. An item linked to the set more than once yields one row per link, and
                // the Distinct below collapses these.
                string sql = "SELECT HI.* FROM HomepageItemModel HI " +
                              "INNER JOIN HomepageItemHomepageSetModel HS ON HI.Id = HS.HomepageItemId " +
                              "INNER JOIN HomepageSetModel ST ON ST.Id = HS.HomepageSetId " +
                              " WHERE ST.Name = ?";
                // This sort only shapes the id list. Get reloads the rows and orders them again by
                // SequenceNumber alone, so the PublishedOn tiebreak does not survive into the
                // result.
                return await Get((await Connection.QueryAsync<HomepageItemModel>(sql, campaignId)).OrderByDescending(t => t.SequenceNumber).ThenByDescending(t => t.PublishedOn).Select(p => p.Id).Distinct());
            });
        }

        public static async Task<List<HomepageItemModel>> GetWithoutCampaign()
        {
            return await Invoke(async () =>
            {
                // With the LEFT JOIN, HS.Id is null only for items that have no link row at all,
                // so only items in no homepage set are kept.
                string sql = "SELECT HI.* FROM HomepageItemModel HI " +
                              "LEFT JOIN HomepageItemHomepageSetModel HS ON HI.Id = HS.HomepageItemId " +
                              "WHERE HS.Id IS NULL";
                return await Get((await Connection.QueryAsync<HomepageItemModel>(sql)).OrderByDescending(t => t.SequenceNumber).ThenByDescending(t => t.PublishedOn).Select(p => p.Id).Distinct());
            });
        }
        #endregion
    }
}
