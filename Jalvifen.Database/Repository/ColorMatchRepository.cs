/*
 * Finds products whose colours lie within a given distance of an RGB value, using the VColorMatch
 * view joined to ProductModel and sorted nearest first. The two overloads run the same query: one
 * takes a ColorSearchRGB and caps the list at 200 rows, the other takes separate channel values
 * and has no cap.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using Jalvifen.Model;
using Jalvifen.Model.Sync;

namespace Jalvifen.Database.Repository
{
    public class ColorMatchRepository : BaseRepository
    {
        /// <summary>
        /// Private constructor; all members are static.
        /// </summary>
        private ColorMatchRepository(){}
		
		public static async Task<List<ProductModel>> GetMatches(ColorSearchRGB colorSearch, int distance)
        {
            // A null search gives an empty list without querying.
            if (colorSearch == null)
            {
                return new List<ProductModel>();
            }

            // The view's distance column is compared with the square of the argument, e.g. a
            // distance of 10 matches rows with CM.distance up to 100.
            distance = distance*distance;

            // rpar, gpar and bpar filter the view to rows for the requested colour; PM.* plus the
            // ColorDistance alias are mapped onto ProductModel.
            string query = "SELECT PM.*, CM.distance as ColorDistance FROM VColorMatch CM INNER JOIN ProductModel PM ON CM.ProductId = PM.Id "+
                           " WHERE rpar = ? AND gpar = ? AND bpar = ? AND CM.distance <= ? ORDER BY CM.distance LIMIT 200";

            return await Connection.QueryAsync<ProductModel>(query, colorSearch.Red, colorSearch.Green, colorSearch.Blue, distance);
        }

        public static async Task<List<ProductModel>> GetMatches(int r, int g, int b, int distance)
        {
            // Same squaring as the other overload; no null check is needed because the channels
            // are plain ints.
            distance = distance*distance;

            string query = "SELECT PM.*, CM.distance as ColorDistance FROM VColorMatch CM INNER JOIN ProductModel PM ON CM.ProductId = PM.Id " +
                           " WHERE rpar = ? AND gpar = ? AND bpar = ? AND CM.distance <= ? ORDER BY CM.distance";

            return await Connection.QueryAsync<ProductModel>(query, r, g, b, distance);
        }
    }
}
