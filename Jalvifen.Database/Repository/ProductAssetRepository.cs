/*
 * Lists the assets linked to one product through the product-asset join table. File assets are
 * those with a non-empty FileName, and video assets are those with a non-empty Hyperlink. Table
 * names in the SQL come from the model class names, so renaming a model class changes which table
 * is queried.
 */
using Jalvifen.Database.Repository;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Jalvifen.Database.Repository
{
    public class ProductAssetRepository : BaseRepository
    {
        private ProductAssetRepository() { }
        /// <summary>
        /// An asset with both a FileName and a Hyperlink appears in both lists, and one with
        /// neither appears in neither.
        /// </summary>
        public static async Task<List<Jalvifen.Model.Sync.AssetModel>> GetByProductId(int productId)
        {
            return await Connection.QueryAsync<Jalvifen.Model.Sync.AssetModel>
                    (string.Format(@"SELECT a.* 
				FROM  {0} a
				JOIN {1} p on p.AssetId = a.Id
				WHERE p.ProductId = {2} AND a.FileName is not null AND a.FileName <> ''"
                        , typeof(Jalvifen.Model.Sync.AssetModel).Name
                        , typeof(Jalvifen.Model.Sync.ProductAssetModel).Name
                        , productId));
        }

        public static async Task<List<Jalvifen.Model.Sync.AssetModel>> GetVideoByProductId(int productId)
        {
            return await Connection.QueryAsync<Jalvifen.Model.Sync.AssetModel>
                    (string.Format(@"SELECT a.* 
				FROM  {0} a
				JOIN {1} p on p.AssetId = a.Id
				WHERE p.ProductId = {2} AND a.Hyperlink is not null AND a.Hyperlink <> ''"
                        , typeof(Jalvifen.Model.Sync.AssetModel).Name
                        , typeof(Jalvifen.Model.Sync.ProductAssetModel).Name
                        , productId));
        }
    }
}
