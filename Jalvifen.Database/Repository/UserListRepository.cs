/*
 * Reads, saves and deletes user lists, and makes sure the favourites list exists. That list is the
 * row with an empty Description, which UserListProductRepository also looks up. Deleting a list
 * removes its product links first.
 */
using Jalvifen.Model.Sync;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Jalvifen.Database.Repository
{
    public class UserListRepository : AppTableRepository<UserListModel>
    {
        private UserListRepository() { }

        public static async Task<List<UserListModel>> GetAll()
        {
            return await Invoke(async () =>
            {
                return await Connection.Table<UserListModel>().ToListAsync();
            });
        }

        public static async Task<UserListModel> GetOneById(int id)
        {
            return await Invoke(async () =>
            {
                return await Connection.Table<UserListModel>().FirstAsync(f => f.Id == id);
            });
        }

        /// <summary>
        /// An Id of 0 means a new list, which is inserted; otherwise the existing row is updated.
        /// </summary>
        public static async Task<int> Save(UserListModel ul)
        {
            return await Invoke(async () =>
            {
                if (ul.Id == 0)
                {
                    return await Connection.InsertAsync(ul);
                }

                return await Connection.UpdateAsync(ul);
            });
        }

        /// <summary>
        /// CreateAppTable runs first so the table exists before the deletes. Links are removed
        /// before the list row, so no link is left pointing at a deleted list.
        /// </summary>
        public static async Task<int> Delete(UserListModel ul)
        {
            await CreateAppTable<UserListModel>();

            await Connection.Table<UserListProductModel>().DeleteAsync(f => f.UserListId == ul.Id);
            return await Invoke(async () =>
            {
                return await Connection.DeleteAsync(ul);
            });
        }

        /// <summary>
        /// Creates the favourites list only when no list with an empty Description exists, so
        /// repeated calls add nothing more.
        /// </summary>
        public static async Task InsertFavouritesList()
        {
            await CreateAppTable<UserListModel>();

            var ul = await Connection.Table<UserListModel>().FirstOrDefaultAsync(f => f.Description == string.Empty);
            if (ul == null)
            {
                ul = new UserListModel
                {
                    Description = string.Empty,
                    CreateDateTime = DateTime.Now
                };
                await Connection.InsertAsync(ul);
            }
        }
    }
};
