/*
 * Looks up stored assets and turns them into image addresses, hyperlinks or file names for
 * companies, flower-care entries, products and trending colours. Most lookups follow one path:
 * find a label id by name, fetch the linked asset ids from CompanyRepository, FlowerCareRepository
 * or ProductAssetRepository, then keep the assets whose id is in that set and whose label matches.
 * Addresses come either from ProductImage thumbnail helpers given the file name without ".jpg", or
 * from Constants.AmazonS3BaseUrl plus the file name with a size suffix such as ".S" or ".M" placed
 * before ".jpg". Most single-item lookups return an empty string, null or 0 when nothing matches;
 * GetOneById throws instead.
 */
using Jalvifen.Model;
using Jalvifen.Model.Sync;
using Jalvifen.Services;
using Jalvifen.Services.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Jalvifen.Database.Repository
{
    public class AssetRepository : BaseRepository
    {
        private AssetRepository()
        {
        }

        /// <summary>
        /// Returns the assets whose ids appear in assetIds; ids with no stored asset are simply
        /// absent from the result.
        /// </summary>
        public static async Task<List<AssetModel>> Get(IEnumerable<int> assetIds)
        {
            return await Connection.Table<AssetModel>()
                .Where(a => assetIds.Contains(a.Id))
                .ToListAsync();
        }

        /// <summary>
        /// The page of assets after the first skip, at most take of them.
        /// </summary>
        public static async Task<List<AssetModel>> Get(int skip, int take)
        {
            // No ordering is applied before Skip and Take, so page contents follow whatever row
            // order the table query yields.
            return await Connection.Table<AssetModel>()
                .Skip(skip)
                .Take(take)
                .ToListAsync();
        }

        public static async Task<AssetModel> GetOneById(int id)
        {
            return await Connection.Table<AssetModel>()
                .FirstAsync(a => a.Id == id);
        }

        /// <summary>
        /// FirstOrDefaultAsync makes a missing id return an empty string instead of the exception
        /// GetOneById would raise.
        /// </summary>
        public static async Task<string> GetUriById(int id)
        {
            var asset = await Connection.Table<AssetModel>()
                .FirstOrDefaultAsync(a => a.Id == id);

            if (asset == null)
                return string.Empty;

            return BuildUri(asset);
        }
        public static async Task<string> GetCompanyLogoUri(int assetId)
        {
            var asset = await Connection.Table<AssetModel>()
                .FirstOrDefaultAsync(a => a.Id == assetId);

            if (asset == null)
                return null;

            // Example: file name "logo" first gains ".jpg", then becomes base + "logo.S.jpg";
            // "logo.jpg" ends up the same.
            string uri = Constants.AmazonS3BaseUrl + asset.FileName;
            if (!uri.EndsWith(".jpg")) uri += ".jpg";
            uri = uri.Replace(".jpg", ".S.jpg");
            return uri;
        }
        public static async Task<string> GetHomePageUriById(int id)
        {
            var asset = await Connection.Table<AssetModel>()
                .FirstOrDefaultAsync(a => a.Id == id);

            if (asset == null)
                return string.Empty;

            return BuildHomePageUri(asset);
        }

        public static async Task<string> GetHomePageUriByCompanyId(int id)
        {
            // The label is found by case-insensitive substring; if none matches, the id is 0 and
            // only assets with label 0 can match.
            int assetLabelId = await GetAssetLabelId("CompanyHomepage");
            var companyAsset = await CompanyRepository.GetAssetsById(id);
            var assetIds = companyAsset.Select(d => d.AssetId);
            var assets = await Connection.Table<AssetModel>()
            .Where(a =>
                assetIds.Contains(a.Id) && a.AssetLabelId == assetLabelId
            ).ToListAsync();
            // Returns the hyperlink of the first matching asset, or null when none match.
            return assets.Select(a => a.Hyperlink).FirstOrDefault();
        }

        /// <summary>
        /// Same path as the company variant, but the asset ids come from FlowerCareRepository and
        /// the label from "FlowercareLinks".
        /// </summary>
        public static async Task<string> GetHomePageUriByFlowerCareId(int id)
        {
            int assetLabelId = await GetAssetLabelId("FlowercareLinks");
            var flowerCareAssets = await FlowerCareRepository.GetAssetsById(id);
            var assetIds = flowerCareAssets.Select(d => d.AssetId);
            var assets = await Connection.Table<AssetModel>()
            .Where(a =>
                assetIds.Contains(a.Id) && a.AssetLabelId == assetLabelId
            ).ToListAsync();
            return assets.Select(a => a.Hyperlink).FirstOrDefault();
        }



        /// <summary>
        /// Removes every ".jpg" from the file name before calling ProductImage.GetThumbnail;
        /// "rose.jpg" is passed as "rose".
        /// </summary>
        private static string BuildUri(AssetModel asset)
        {
            return ProductImage.GetThumbnail(asset.FileName.Replace(".jpg", ""));
        }

        /// <summary>
        /// Same stripping as BuildUri, but the bare name goes to the home-page thumbnail helper.
        /// </summary>
        private static string BuildHomePageUri(AssetModel asset)
        {
            return ProductImage.GetHomePageItemThumbnail(asset.FileName.Replace(".jpg", ""));
        }

        public static async Task<string> GetTrendingColorUriById(int id)
        {
            var asset = await Connection.Table<AssetModel>()
                .FirstOrDefaultAsync(a => a.Id == id);

            if (asset == null)
                return string.Empty;

            return BuildTrendingColorUri(asset);
        }
        /// <summary>
        /// Produces the same thumbnail address BuildUri would for this asset.
        /// </summary>
        private static string BuildTrendingColorUri(AssetModel asset)
        {
            return ProductImage.GetThumbnail(asset.FileName.Replace(".jpg", ""));
        }

        /// <summary>
        /// Returns the raw file name of the first asset among assetIds that has the named label, or
        /// null; unlike the company-id overload, it adds no base URL and no size suffix.
        /// </summary>
        public static async Task<string> GetCompanyHeaderLogo(IEnumerable<int> assetIds, string assetLabelName)
        {
            int assetLabelId = await GetAssetLabelId(assetLabelName);

            var assets = await Connection.Table<AssetModel>()
                .Where(a =>
                    assetIds.Contains(a.Id) && a.AssetLabelId == assetLabelId
                ).ToListAsync();
            return assets.FirstOrDefault()?.FileName;

        }
        /// <summary>
        /// The first label whose lowered name contains the lowered search text wins, so a search
        /// for "CompanyHeader" also matches any longer name that contains it; no match gives 0.
        /// </summary>
        private static async Task<int> GetAssetLabelId(string name)
        {
            var assetLabel = await Connection.Table<AssetLabelModel>()
                .FirstOrDefaultAsync(a => a.Name.ToLower().Contains(name.ToLower()));
            if (assetLabel == null)
                return 0;
            return assetLabel.Id;

        }


        /// <summary>
        /// Gets the company's linked asset ids, keeps the assets under the named label and returns
        /// their file names; the three helpers below use the same steps to return flower-care file
        /// names, flower-care hyperlinks and product video assets.
        /// </summary>
        private static async Task<List<string>> GetCompanyAssets(int companyId, string assetLabelName)
        {
            int assetLabelId = await GetAssetLabelId(assetLabelName);

            var companyAsset = await CompanyRepository.GetAssetsById(companyId);
            var assetIds = companyAsset.Select(d => d.AssetId);
            var assets = await Connection.Table<AssetModel>()
                .Where(a =>
                    assetIds.Contains(a.Id) && a.AssetLabelId == assetLabelId
                ).ToListAsync();
            return assets.Select(a => a.FileName).ToList();
        }
        private static async Task<List<string>> GetFlowerCareAssets(int flowercareId, string assetLabelName)
        {
            int assetLabelId = await GetAssetLabelId(assetLabelName);

            var flowerCareAssets = await FlowerCareRepository.GetAssetsById(flowercareId);
            var assetIds = flowerCareAssets.Select(d => d.AssetId);
            var assets = await Connection.Table<AssetModel>()
                .Where(a =>
                    assetIds.Contains(a.Id) && a.AssetLabelId == assetLabelId
                ).ToListAsync();
            return assets.Select(a => a.FileName).ToList();
        }
        private static async Task<List<string>> GetFlowerCareVideoLink(int flowercareId, string assetLabelName)
        {
            int assetLabelId = await GetAssetLabelId(assetLabelName);
            var flowerCareAssets = await FlowerCareRepository.GetAssetsById(flowercareId);
            var assetIds = flowerCareAssets.Select(d => d.AssetId);
            var assets = await Connection.Table<AssetModel>()
                .Where(a =>
                    assetIds.Contains(a.Id) && a.AssetLabelId == assetLabelId
                ).ToListAsync();
            return assets.Select(a => a.Hyperlink).ToList();
        }
        private static async Task<List<AssetModel>> GetProductVideo(int productId, string assetLabelName)
        {
            int assetLabelId = await GetAssetLabelId(assetLabelName);
            var productAsset = await ProductAssetRepository.GetVideoByProductId(productId);
            var assetIds = productAsset.Select(d => d.Id);
            var assets = await Connection.Table<AssetModel>()
                .Where(a =>
                    assetIds.Contains(a.Id) && a.AssetLabelId == assetLabelId
                ).ToListAsync();
            return assets.ToList();

        }
        public static async Task<List<string>> GetCompanyInspiration(int companyId)
        {
            return await GetCompanyAssets(companyId, "CompanyInspirations");
        }
        public static async Task<List<string>> GetFlowerCareItems(int flowercareId)
        {
            return await GetFlowerCareAssets(flowercareId, "FlowercareProductinfo");
        }


        public static async Task<List<string>> GetCompanyCertificates(int companyId)
        {
            return await GetCompanyAssets(companyId, "CompanyCertificate");
        }

        /// <summary>
        /// Example: file name "hdr" becomes base + "hdr.jpg", then base + "hdr.M.jpg"; with no
        /// file, the empty string passes through Replace unchanged.
        /// </summary>
        public static async Task<string> GetCompanyHeaderLogo(int companyId)
        {
            var fileNames = await GetCompanyAssets(companyId, "CompanyHeader");
            var file = fileNames.Any() ? Constants.AmazonS3BaseUrl + fileNames.First() : string.Empty;
            if (!string.IsNullOrEmpty(file) && !file.EndsWith(".jpg")) file += ".jpg";
            file = file.Replace(".jpg", ".M.jpg");
            return file;
        }

        public static async Task<AssetTypeModel> GetAssetType(int assetTypeId)
        {
            return await Connection.Table<AssetTypeModel>()
             .Where(l => l.Id == assetTypeId)
                .FirstOrDefaultAsync();
        }
        public static async Task<AssetLabelModel> GetAssetLabel(int assetLabelId)
        {
            return await Connection.Table<AssetLabelModel>()
             .Where(l => l.Id == assetLabelId)
                .FirstOrDefaultAsync();
        }
        public static async Task<string> GetFlowerCareHeader(int flowercareId)
        {
            var fileNames = await GetFlowerCareAssets(flowercareId, "FlowercareHeader");
            // ".jpg" is removed before ".S.jpg" is appended, so "care.jpg" and "care" both give
            // base + "care.S.jpg".
            return fileNames.Any() ? (Constants.AmazonS3BaseUrl + fileNames.First()).Replace(".jpg", String.Empty) + ".S.jpg" : string.Empty;
        }

        public static async Task<string> GetFlowerCareLogo(int flowercareId)
        {
            var fileNames = await GetFlowerCareAssets(flowercareId, "FlowercareLogo");
            return fileNames.Any() ? (Constants.AmazonS3BaseUrl + fileNames.First()).Replace(".jpg", String.Empty) + ".S.jpg" : string.Empty;
        }
        public static async Task<string> GetFlowerCareVideo(int flowercareId)
        {
            var links = await GetFlowerCareVideoLink(flowercareId, "FlowercareVideo");
            // Concatenating "" turns a null first hyperlink into an empty string.
            return links.Any() ? links.First() + "" : string.Empty;
        }
        /// <summary>
        /// Returns the first asset labelled "ProductVideo" for the product, or null.
        /// </summary>
        public static async Task<AssetModel> GetProductVideo(int productId)
        {
            var productVideo = await GetProductVideo(productId, "ProductVideo");
            return productVideo.FirstOrDefault();
        }




        public static async Task<List<string>> GetUris(IEnumerable<int> assetIds, string type)
        {
            // The type code selects an asset type id, and the first label of that type supplies
            // the label id; a miss at either step yields 0, which is then passed to the next step.
            int assetLabelId = await GetAssetLabelTypeId(await GetAssetTypeId(type));

            var assets = await Connection.Table<AssetModel>()
                .Where(a =>
                    assetIds.Contains(a.Id) && a.AssetLabelId == assetLabelId
                ).ToListAsync();
            var uriList = new List<string>();
            // Each matching asset becomes a thumbnail address through BuildUri, in the order the
            // query returned them.
            assets.ForEach(g => uriList.Add(BuildUri(g)));
            return uriList;
        }

        /// <summary>
        /// The code is compared for equality in the query, with no lowering applied on either side.
        /// </summary>
        private static async Task<int> GetAssetTypeId(string type)
        {
            var assetType = await Connection.Table<AssetTypeModel>()
                .FirstOrDefaultAsync(a => a.Code == type);
            if (assetType == null)
                return 0;
            return assetType.Id;
        }

        /// <summary>
        /// When several labels share the type, the first one returned is used.
        /// </summary>
        private static async Task<int> GetAssetLabelTypeId(int assetTypeId)
        {
            var assetLabel = await Connection.Table<AssetLabelModel>()
                .FirstOrDefaultAsync(a => a.AssetTypeId == assetTypeId);
            if (assetLabel == null)
                return 0;
            return assetLabel.Id;
        }
    }
}
