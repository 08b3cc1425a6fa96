using System.Collections.Generic;

namespace Jalvifen.Utils
{
    /// <summary>
    /// The occupations a user picks from on the sign-up and account pages.
    /// </summary>
    public static class OccupationHelper
    {
        public static List<string> Occupations { get; } = new List<string>
        {
            "Florist", "Grower", "Breeder", "Wholesaler", "Retailer", "Consumer", "Other"
        };
    }
}
