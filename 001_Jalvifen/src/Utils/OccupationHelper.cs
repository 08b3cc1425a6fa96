using System.Collections.Generic;

namespace Jalvifen.Utils
{
    public static class OccupationHelper
    {
        public static List<string> Occupations { get; } = new List<string>
        {
            "Florist", "Grower", "Breeder", "Wholesaler", "Retailer", "Consumer", "Other"
        };
    }
}
