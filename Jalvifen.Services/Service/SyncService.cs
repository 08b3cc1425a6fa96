/*
 * Pulls catalogue and content data from the server's Sync API for incremental synchronisation.
 * Almost every method builds a URL from Constants.BaseEndpoint, the API version and a resource
 * route, then appends a datetimeFrom query made by GetDateTimeString. It passes that URL, with the
 * optional HttpClient, to the inherited GetServiceModelAsync helper. Routes that take a language
 * code carry it as a path segment. Most methods replace a null result with an empty list or a new
 * model, so callers can iterate without null checks; GetMutationList, GetIdsList and
 * SyncProductAttributes return the helper's result unchanged. The class is static-only, with a
 * private constructor.
 */
using Jalvifen.Model.Sync;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web;

namespace Jalvifen.Services.Service
{
    public class SyncService : BaseService
    {
        #region api call settings
        /// <summary>
        /// Version segment used by every route here except the obsolete SyncProductModels overload,
        /// which hard-codes v1.
        /// </summary>
        const string _apiVersion = "v2";
        /// <summary>
        /// Having no access modifier makes this constructor private, so callers cannot create
        /// instances; every member is static.
        /// </summary>
        SyncService()
        {
        }
        /// <summary>
        /// Formats the caller's last sync time as the URL-encoded datetimeFrom value used by every
        /// route except GetMutationList and GetIdsList.
        /// </summary>
        static string GetDateTimeString(DateTime? datetime)
        {
            // A null time falls back to midnight 1800-01-01, so the query always carries a cutoff
            // instead of an empty parameter.
            var dt = datetime ?? new DateTime(1800, 1, 1);
            // Unspecified and Local kinds are treated as local time and shifted to UTC, while a
            // Utc value comes back unchanged. The result has Kind Utc, so the K specifier below
            // always prints Z.
            dt = dt.ToUniversalTime();
            // Seconds and milliseconds are joined by an underscore rather than a dot, and
            // UrlEncode turns each colon into %3a. Example: at UTC+1 the null fallback becomes
            // 1799-12-31T23:00:00_000Z and is sent as 1799-12-31T23%3a00%3a00_000Z.
            return HttpUtility.UrlEncode(dt.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss'_'fffK"));
        }
        #endregion

        /// <summary>
        /// Get a list for all the mutations
        /// </summary>
        /// <returns>list of UpdateModel</returns>
        public static async Task<List<UpdateModel>> GetMutationList(HttpClient httpClient = null)
        {
            // Calls the GetMutationList route with no datetimeFrom filter. There is no fallback,
            // so if the helper yields null, this method returns null.
            return
              await GetServiceModelAsync<List<UpdateModel>>($"{Constants.BaseEndpoint}/api/{_apiVersion}/Sync/GetMutationList", httpClient);
        }

        /// <summary>
        /// Get list of Id's and DateTimes with no other info
        /// </summary>
        /// <returns></returns>
        public static async Task<List<UpdateModel>> GetIdsList(HttpClient httpClient = null)
        {
            // Same shape as GetMutationList but on the GetIdsList route: no date filter and no
            // empty-list fallback.
            return await GetServiceModelAsync<List<UpdateModel>>($"{Constants.BaseEndpoint}/api/{_apiVersion}/Sync/GetIdsList", httpClient);
        }


        /// <summary>
        /// Sycronize ProductAttributeModel
        /// </summary>
        /// <param name="lastDateTime"></param>
        /// <param name="languageCode"></param>
        /// <param name="httpClient"></param>
        /// <returns></returns>
        public static async Task<List<ProductAttributeModel>> SyncProductAttributes(DateTime? lastDateTime, string languageCode, HttpClient httpClient = null)
        {
            // The route is GetProductAttributes/{languageCode} plus the date filter. Unlike the
            // other filtered lists, a null result is passed through rather than replaced.
            return await GetServiceModelAsync<List<ProductAttributeModel>>($"{Constants.BaseEndpoint}/api/{_apiVersion}/Sync/GetProductAttributes/{languageCode}?datetimeFrom={GetDateTimeString(lastDateTime)}", httpClient);
        }

        /// <summary>
        /// Sync Total number of products
        /// </summary>
        /// <param name="lastDateTime"></param>
        /// <returns></returns>
        public static async Task<UpdateModel> SyncProductModelCount(DateTime? lastDateTime)
        {
            // This method takes no HttpClient, so the helper runs with its own default for that
            // parameter. A null reply becomes a fresh UpdateModel, so callers always receive an
            // object.
            var model = await GetServiceModelAsync<UpdateModel>($"{Constants.BaseEndpoint}/api/{_apiVersion}/Sync/Products/Count?datetimeFrom={GetDateTimeString(lastDateTime)}");
            return model ?? new UpdateModel();
        }

        /// <summary>
        /// Sycronize product model
        /// </summary>
        /// <param name="skip"></param>
        /// <param name="take"></param>
        /// <param name="lastDateTime"></param>
        /// <param name="languageCode"></param>
        /// <returns></returns>
        public static async Task<List<ProductModel>> SyncProductModels(int skip, int take, DateTime? lastDateTime, string languageCode, HttpClient httpClient = null)
        {
            // Paged variant in which skip and take follow the language code as path segments. For
            // example, skip 200, take 100 and code en give
            // .../Sync/Products/en/200/100?datetimeFrom=... The values are sent as given, without
            // range checks, and a null page becomes an empty list.
            var model = await GetServiceModelAsync<List<ProductModel>>($"{Constants.BaseEndpoint}/api/{_apiVersion}/Sync/Products/{languageCode}/{skip}/{take}?datetimeFrom={GetDateTimeString(lastDateTime)}", httpClient);
            return model ?? new List<ProductModel>();
        }

        /// <summary>
        /// Sycronize product model (Deprecated)
        /// </summary>
        /// <param name="lastDateTime"></param>
        /// <param name="languageCode"></param>
        /// <returns></returns>
        [Obsolete("deprecated")]
        public static async Task<List<ProductModel>> SyncProductModels(DateTime? lastDateTime, string languageCode, HttpClient httpClient = null)
        {
            // Obsolete single-request product sync. It hard-codes the v1 route instead of
            // _apiVersion and sends no skip or take segments.
            var model = await GetServiceModelAsync<List<ProductModel>>($"{Constants.BaseEndpoint}/api/v1/Sync/Products/{languageCode}?datetimeFrom={GetDateTimeString(lastDateTime)}", httpClient);
            return model ?? new List<ProductModel>();
        }


        /// <summary>
        /// Sycronize product keyword model
        /// </summary>
        /// <param name="lastDateTime"></param>
        /// <returns></returns>
        public static async Task<List<ProductKeywordModel>> SyncProductKeywordModels(DateTime? lastDateTime, HttpClient httpClient = null)
        {
            // Product keyword links are requested without a language code, with only the date
            // filter; null becomes an empty list.
            var models = await GetServiceModelAsync<List<ProductKeywordModel>>($"{Constants.BaseEndpoint}/api/{_apiVersion}/Sync/ProductKeywords?datetimeFrom={GetDateTimeString(lastDateTime)}", httpClient);
            return models ?? new List<ProductKeywordModel>();
        }

        /// <summary>
        /// Sycronize keyword model
        /// </summary>
        /// <param name="lastDateTime"></param>
        /// <param name="languageCode"></param>
        /// <param name="httpClient"></param>
        /// <returns></returns>
        public static async Task<List<KeywordModel>> SyncKeywordModels(DateTime? lastDateTime, string languageCode, HttpClient httpClient = null)
        {
            // Keywords are fetched per language, with the code placed as a path segment before the
            // date filter.
            var models = await GetServiceModelAsync<List<KeywordModel>>($"{Constants.BaseEndpoint}/api/{_apiVersion}/Sync/Keywords/{languageCode}?datetimeFrom={GetDateTimeString(lastDateTime)}", httpClient);
            return models ?? new List<KeywordModel>();
        }


        /// <summary>
        /// Sycronize product group model
        /// </summary>
        /// <param name="lastDateTime"></param>
        /// <param name="languageCode"></param>
        /// <param name="httpClient"></param>
        /// <returns></returns>
        public static async Task<List<ProductGroupModel>> SyncProductGroupModels(DateTime? lastDateTime, string languageCode, HttpClient httpClient = null)
        {
            // The ProductGroup route takes the language code; an empty list stands in for a null
            // reply.
            var models = await GetServiceModelAsync<List<ProductGroupModel>>($"{Constants.BaseEndpoint}/api/{_apiVersion}/Sync/ProductGroup/{languageCode}?datetimeFrom={GetDateTimeString(lastDateTime)}", httpClient);
            return models ?? new List<ProductGroupModel>();
        }

        /// <summary>
        /// Sycronize product group product model
        /// </summary>
        /// <param name="lastDateTime"></param>
        /// <param name="languageCode"></param>
        /// <param name="httpClient"></param>
        /// <returns></returns>
        public static async Task<List<ProductGroupProductModel>> SyncProductGroupProductsModels(DateTime? lastDateTime, string languageCode, HttpClient httpClient = null)
        {
            // Fetches group-to-product links on the ProductGroupProduct route, which, unlike
            // ProductKeywords, is language-specific.
            var models = await GetServiceModelAsync<List<ProductGroupProductModel>>($"{Constants.BaseEndpoint}/api/{_apiVersion}/Sync/ProductGroupProduct/{languageCode}?datetimeFrom={GetDateTimeString(lastDateTime)}", httpClient);
            return models ?? new List<ProductGroupProductModel>();
        }

        /// <summary>
        /// Sycronize product color model
        /// </summary>
        /// <param name="lastDateTime"></param>
        /// <param name="languageCode"></param>
        /// <param name="httpClient"></param>
        /// <returns></returns>
        public static async Task<List<ProductColorModel>> SyncProductColorModels(DateTime? lastDateTime, string languageCode, HttpClient httpClient = null)
        {
            // Product colours come from ProductColors/{languageCode}; a null reply again becomes
            // an empty list.
            var models = await GetServiceModelAsync<List<ProductColorModel>>($"{Constants.BaseEndpoint}/api/{_apiVersion}/Sync/ProductColors/{languageCode}?datetimeFrom={GetDateTimeString(lastDateTime)}", httpClient);
            return models ?? new List<ProductColorModel>();
        }

        /// <summary>
        /// Sycronize asset model
        /// </summary>
        /// <param name="lastDateTime"></param>
        /// <param name="languageCode"></param>
        /// <param name="httpClient"></param>
        /// <returns></returns>
        public static async Task<List<AssetModel>> SyncAssetModels(DateTime? lastDateTime, string languageCode, HttpClient httpClient = null)
        {
            // The Assets route is language-specific, which sets it apart from the GetProductAssets
            // and GetCompanyAssets routes further down.
            var models = await GetServiceModelAsync<List<AssetModel>>($"{Constants.BaseEndpoint}/api/{_apiVersion}/Sync/Assets/{languageCode}?datetimeFrom={GetDateTimeString(lastDateTime)}", httpClient);
            return models ?? new List<AssetModel>();
        }


        /// <summary>
        /// Sycronize AssetLabel model
        /// </summary>
        /// <param name="lastDateTime"></param>
        /// <param name="languageCode"></param>
        /// <param name="httpClient"></param>
        /// <returns></returns>
        public static async Task<List<AssetLabelModel>> SyncAssetLabelModels(DateTime? lastDateTime, string languageCode, HttpClient httpClient = null)
        {
            // Asset labels follow the same language and date pattern on the AssetLabels route.
            var models = await GetServiceModelAsync<List<AssetLabelModel>>($"{Constants.BaseEndpoint}/api/{_apiVersion}/Sync/AssetLabels/{languageCode}?datetimeFrom={GetDateTimeString(lastDateTime)}", httpClient);
            return models ?? new List<AssetLabelModel>();
        }

        /// <summary>
        /// Sycronize asset type model
        /// </summary>
        /// <param name="lastDateTime"></param>
        /// <param name="languageCode"></param>
        /// <param name="httpClient"></param>
        /// <returns></returns>
        public static async Task<List<AssetTypeModel>> SyncAssetTypeModels(DateTime? lastDateTime, string languageCode, HttpClient httpClient = null)
        {
            // Asset types use the AssetTypes route with the language code and date filter.
            var models = await GetServiceModelAsync<List<AssetTypeModel>>($"{Constants.BaseEndpoint}/api/{_apiVersion}/Sync/AssetTypes/{languageCode}?datetimeFrom={GetDateTimeString(lastDateTime)}", httpClient);
            return models ?? new List<AssetTypeModel>();
        }

        /// <summary>
        /// Sycronize AvailabilityType model
        /// </summary>
        /// <param name="lastDateTime"></param>
        /// <param name="languageCode"></param>
        /// <param name="httpClient"></param>
        /// <returns></returns>
        public static async Task<List<AvailabilityTypeModel>> SyncAvailabilityTypeModels(DateTime? lastDateTime, string languageCode, HttpClient httpClient = null)
        {
            // Availability types are fetched per language from AvailabilityTypes, with the
            // empty-list fallback.
            var models = await GetServiceModelAsync<List<AvailabilityTypeModel>>($"{Constants.BaseEndpoint}/api/{_apiVersion}/Sync/AvailabilityTypes/{languageCode}?datetimeFrom={GetDateTimeString(lastDateTime)}", httpClient);
            return models ?? new List<AvailabilityTypeModel>();
        }

        /// <summary>
        /// Sycronize Country model
        /// </summary>
        /// <param name="lastDateTime"></param>
        /// <param name="languageCode"></param>
        /// <param name="httpClient"></param>
        /// <returns></returns>
        public static async Task<List<CountryModel>> SyncCountryModels(DateTime? lastDateTime, string languageCode, HttpClient httpClient = null)
        {
            // Country names are requested per language from the Countries route.
            var models = await GetServiceModelAsync<List<CountryModel>>($"{Constants.BaseEndpoint}/api/{_apiVersion}/Sync/Countries/{languageCode}?datetimeFrom={GetDateTimeString(lastDateTime)}", httpClient);
            return models ?? new List<CountryModel>();
        }


        /// <summary>
        /// Sycronize Flower care model
        /// </summary>
        /// <param name="lastDateTime"></param>
        /// <param name="languageCode"></param>
        /// <param name="httpClient"></param>
        /// <returns></returns>
        public static async Task<List<FlowerCareModel>> SyncFlowercareModels(DateTime? lastDateTime, string languageCode, HttpClient httpClient = null)
        {
            // Flower-care records are requested from the Flowercare route, spelled as shown, with
            // the language code.
            var models = await GetServiceModelAsync<List<FlowerCareModel>>($"{Constants.BaseEndpoint}/api/{_apiVersion}/Sync/Flowercare/{languageCode}?datetimeFrom={GetDateTimeString(lastDateTime)}", httpClient);
            return models ?? new List<FlowerCareModel>();
        }

        /// <summary>
        /// Sycronize FlowerCare Assets model
        /// </summary>
        /// <param name="lastDateTime"></param>
        /// <param name="httpClient"></param>
        /// <returns></returns>
        public static async Task<List<FlowerCareAssetModel>> SyncFlowerCareAssetModels(DateTime? lastDateTime, HttpClient httpClient = null)
        {
            // Flower-care assets carry no language segment; only the date filter narrows the
            // result.
            var models = await GetServiceModelAsync<List<FlowerCareAssetModel>>($"{Constants.BaseEndpoint}/api/{_apiVersion}/Sync/GetFlowerCareAssets?datetimeFrom={GetDateTimeString(lastDateTime)}", httpClient);
            return models ?? new List<FlowerCareAssetModel>();
        }


        /// <summary>
        /// Sycronize ProductFlowerCare model
        /// </summary>
        /// <param name="lastDateTime"></param>
        /// <param name="httpClient"></param>
        /// <returns></returns>
        public static async Task<List<ProductFlowerCareModel>> SyncProductFlowerCareModels(DateTime? lastDateTime, HttpClient httpClient = null)
        {
            // Product-to-flower-care links use the ProductFlowercare route without a language
            // code.
            var models = await GetServiceModelAsync<List<ProductFlowerCareModel>>($"{Constants.BaseEndpoint}/api/{_apiVersion}/Sync/ProductFlowercare?datetimeFrom={GetDateTimeString(lastDateTime)}", httpClient);
            return models ?? new List<ProductFlowerCareModel>();
        }


        /// <summary>
        /// Sycronize HomepageItemHomepageSet model
        /// </summary>
        /// <param name="lastDateTime"></param>
        /// <param name="httpClient"></param>
        /// <returns></returns>
        public static async Task<List<HomepageItemHomepageSetModel>> SyncHomepageItemHomepageSets(DateTime? lastDateTime, HttpClient httpClient = null)
        {
            // Homepage item-to-set links have no language segment, just the date filter.
            var models = await GetServiceModelAsync<List<HomepageItemHomepageSetModel>>($"{Constants.BaseEndpoint}/api/{_apiVersion}/Sync/HomepageItemHomepageSet?datetimeFrom={GetDateTimeString(lastDateTime)}", httpClient);
            return models ?? new List<HomepageItemHomepageSetModel>();
        }


        /// <summary>
        /// Sycronize HomepageSet model
        /// </summary>
        /// <param name="lastDateTime"></param>
        /// <param name="httpClient"></param>
        /// <returns></returns>
        public static async Task<List<HomepageSetModel>> SyncHomepageSets(DateTime? lastDateTime, HttpClient httpClient = null)
        {
            // Homepage sets are fetched without a language code from the HomepageSet route.
            var models = await GetServiceModelAsync<List<HomepageSetModel>>($"{Constants.BaseEndpoint}/api/{_apiVersion}/Sync/HomepageSet?datetimeFrom={GetDateTimeString(lastDateTime)}", httpClient);
            return models ?? new List<HomepageSetModel>();
        }

        /// <summary>
        /// Sycronize HomepageItem model
        /// </summary>
        /// <param name="lastDateTime"></param>
        /// <param name="languageCode"></param>
        /// <param name="httpClient"></param>
        /// <returns></returns>
        public static async Task<List<HomepageItemModel>> SyncHomepageItemModels(DateTime? lastDateTime, string languageCode, HttpClient httpClient = null)
        {
            // Homepage items are language-specific, unlike the sets and links above, and use the
            // HomePageItem route.
            var models = await GetServiceModelAsync<List<HomepageItemModel>>($"{Constants.BaseEndpoint}/api/{_apiVersion}/Sync/HomePageItem/{languageCode}?datetimeFrom={GetDateTimeString(lastDateTime)}", httpClient);
            return models ?? new List<HomepageItemModel>();
        }


        /// <summary>
        /// SyncHomepageItemType model
        /// </summary>
        /// <param name="lastDateTime"></param>
        /// <param name="httpClient"></param>
        /// <returns></returns>
        public static async Task<List<HomepageItemTypeModel>> SyncHomepageItemTypeModels(DateTime? lastDateTime, HttpClient httpClient = null)
        {
            // Homepage item types come from GetHomepageItemType, filtered only by date.
            var models = await GetServiceModelAsync<List<HomepageItemTypeModel>>($"{Constants.BaseEndpoint}/api/{_apiVersion}/Sync/GetHomepageItemType?datetimeFrom={GetDateTimeString(lastDateTime)}", httpClient);
            return models ?? new List<HomepageItemTypeModel>();
        }

        /// <summary>
        /// Sycronize Companies
        /// </summary>
        /// <param name="lastDateTime"></param>
        /// <param name="httpClient"></param>
        /// <returns></returns>
        public static async Task<List<CompanyModel>> SyncCompanyModels(DateTime? lastDateTime, HttpClient httpClient = null)
        {
            // Companies are fetched with the date filter alone from GetCompanies.
            var models = await GetServiceModelAsync<List<CompanyModel>>($"{Constants.BaseEndpoint}/api/{_apiVersion}/Sync/GetCompanies?datetimeFrom={GetDateTimeString(lastDateTime)}", httpClient);
            return models ?? new List<CompanyModel>();
        }
        
        /// <summary>
        /// Sycronize CompanyAssets
        /// </summary>
        /// <param name="lastDateTime"></param>
        /// <param name="httpClient"></param>
        /// <returns></returns>
        public static async Task<List<CompanyAssetModel>> SyncCompanyAssetModels(DateTime? lastDateTime, HttpClient httpClient = null)
        {
            // Company assets come from GetCompanyAssets without a language segment.
            var models = await GetServiceModelAsync<List<CompanyAssetModel>>($"{Constants.BaseEndpoint}/api/{_apiVersion}/Sync/GetCompanyAssets?datetimeFrom={GetDateTimeString(lastDateTime)}", httpClient);
            return models ?? new List<CompanyAssetModel>();
        }

        /// <summary>
        /// Sycronize CompanyProducts
        /// </summary>
        /// <param name="lastDateTime"></param>
        /// <param name="httpClient"></param>
        /// <returns></returns>
        public static async Task<List<CompanyProductModel>> SyncCompanyProductModels(DateTime? lastDateTime, HttpClient httpClient = null)
        {
            // Company-to-product links use GetCompanyProducts, filtered only by date.
            var models = await GetServiceModelAsync<List<CompanyProductModel>>($"{Constants.BaseEndpoint}/api/{_apiVersion}/Sync/GetCompanyProducts?datetimeFrom={GetDateTimeString(lastDateTime)}", httpClient);
            return models ?? new List<CompanyProductModel>();
        }

        /// <summary>
        /// Sycronize ProductAssets
        /// </summary>
        /// <param name="lastDateTime"></param>
        /// <param name="httpClient"></param>
        /// <returns></returns>
        public static async Task<List<ProductAssetModel>> SyncProductAssetsModels(DateTime? lastDateTime, HttpClient httpClient = null)
        {
            // Product assets come from GetProductAssets, a route separate from the
            // language-specific Assets route above.
            var models = await GetServiceModelAsync<List<ProductAssetModel>>($"{Constants.BaseEndpoint}/api/{_apiVersion}/Sync/GetProductAssets?datetimeFrom={GetDateTimeString(lastDateTime)}", httpClient);
            return models ?? new List<ProductAssetModel>();
        }

        /// <summary>
        /// Sycronize TrendingColor model
        /// </summary>
        /// <param name="lastDateTime"></param>
        /// <param name="httpClient"></param>
        /// <returns></returns>
        public static async Task<List<TrendingColorsModel>> SyncTrendingColorsModels(DateTime? lastDateTime, HttpClient httpClient = null)
        {
            // Trending colours use GetTrendingColors, filtered by date; null becomes an empty
            // list.
            var models = await GetServiceModelAsync<List<TrendingColorsModel>>($"{Constants.BaseEndpoint}/api/{_apiVersion}/Sync/GetTrendingColors?datetimeFrom={GetDateTimeString(lastDateTime)}", httpClient);
            return models ?? new List<TrendingColorsModel>();
        }

    }
}
