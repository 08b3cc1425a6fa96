/*
 * Manages links between user lists and products in the local database. The favourites list is the
 * UserListModel row whose Description is empty. The favourite methods look that row up first and
 * do nothing, or return false, when it is absent. The other methods query, save or delete links
 * directly, some of them wrapped in Invoke.
 */
using Jalvifen.Model.Sync;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Jalvifen.Database.Repository
{
    public class UserListProductRepository : AppTableRepository<UserListProductModel>
    {
        private UserListProductRepository() { }

        /// <summary>
        /// Joins UserListProductModel to ProductModel on ProductId and returns the product rows
        /// linked to the given list Id.
        /// </summary>
        public static async Task<List<ProductModel>> GetUserListProductsAll(int userListId)
        {
            string query = $"SELECT P.* FROM UserListProductModel UP INNER JOIN ProductModel P ON UP.ProductId = P.Id "
                + $"WHERE UP.UserListId = '{userListId}'";
            await Connection.QueryAsync<ProductModel>(query);

            return await Connection.QueryAsync<ProductModel>(query);
        }

        /// <summary>
        /// FirstAsync throws when no link has this Id.
        /// </summary>
        public static async Task<UserListProductModel> GetOneById(int id)
        {
            return await Invoke(async () =>
            {
                return await Connection.Table<UserListProductModel>().FirstAsync(f => f.Id == id);
            });
        }
        /// <summary>
        /// Returns true when at least one link pairs this product with this list.
        /// </summary>
        public static async Task<bool> IsInList(int productId, int listId)
        {
            var userListProduct = await Connection.Table<UserListProductModel>().FirstOrDefaultAsync(u => u.UserListId == listId && u.ProductId == productId);
            if (userListProduct == null)
                return false;

            return true;
        }

        public static async Task<bool> IsFavourite(int productId)
        {
            var favList = await Connection.Table<UserListModel>().FirstOrDefaultAsync(f => f.Description == string.Empty);
            if (favList == null)
                return false;

            var userListProduct = await Connection.Table<UserListProductModel>().FirstOrDefaultAsync(u => u.UserListId == favList.Id && u.ProductId == productId);
            if (userListProduct == null)
                return false;

            return true;
        }

        /// <summary>
        /// Does nothing when the favourites list has not been created yet, which
        /// InsertFavouritesList in UserListRepository does.
        /// </summary>
        public static async Task AddToFavourites(int productId)
        {
            var favList = await Connection.Table<UserListModel>().FirstOrDefaultAsync(f => f.Description == string.Empty);
            if (favList == null)
                return;

            UserListProductModel ulp = new UserListProductModel
            {
                UserListId = favList.Id,
                ProductId = productId
            };
            await Connection.InsertAsync(ulp);
        }

        /// <summary>
        /// Deletes only the first matching link for this product in the favourites list.
        /// </summary>
        public static async Task RemoveFromFavourites(int productId)
        {
            var favList = await Connection.Table<UserListModel>().FirstOrDefaultAsync(f => f.Description == string.Empty);
            if (favList == null)
                return;

            var ulp = await Connection.Table<UserListProductModel>().FirstOrDefaultAsync(f => f.ProductId == productId && f.UserListId == favList.Id);
            // A product that is not a favourite leaves nothing to remove.
            if (ulp == null)
                return;

            await Connection.DeleteAsync(ulp);
        }

        /// <summary>
        /// An Id of 0 marks a new link, which is inserted; any other Id updates the existing row.
        /// The result is the affected row count reported by sqlite-net.
        /// </summary>
        public static async Task<int> Save(UserListProductModel userListProduct)
        {
            return await Invoke(async () =>
            {
                if (userListProduct.Id == 0)
                {
                    return await Connection.InsertAsync(userListProduct);
                }

                return await Connection.UpdateAsync(userListProduct);
            });
        }

        /// <summary>
        /// Matches by ProductId and UserListId rather than by Id, so every link between that
        /// product and that list is removed, whatever Id the argument carries.
        /// </summary>
        public static async Task<int> Delete(UserListProductModel userListProduct)
        {
            return await Connection.Table<UserListProductModel>().Where(f => f.ProductId == userListProduct.ProductId && f.UserListId == userListProduct.UserListId).DeleteAsync();
        }

        /// <summary>
        /// Removes the product from every list except the favourites list. Example: a product
        /// linked to the favourites list and two other lists keeps only its favourites link.
        /// </summary>
        public static async Task<int> DeleteAllNotFavorite(int productId)
        {
            var favoriteList = await Connection.Table<UserListModel>().FirstOrDefaultAsync(a => a.Description == string.Empty);
            return await Connection.Table<UserListProductModel>().Where(f => f.ProductId == productId && f.UserListId != favoriteList.Id).DeleteAsync();
        }
    }
}
