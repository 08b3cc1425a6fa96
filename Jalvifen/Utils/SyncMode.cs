/*
 * Sync scopes: All, or one of Campaign, Product and Company.
 */
namespace Jalvifen.Utils
{
    public enum SyncMode { All, Campaign, Product, Company }
}
