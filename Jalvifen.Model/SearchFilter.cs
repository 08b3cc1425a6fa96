using System.Collections.Generic;
using System.Linq;
using Jalvifen.Model.Sync;

namespace Jalvifen.Model
{
    /// <summary>
    /// What the user searches for: text, colour, months, product groups and company type.
    /// A null criterion is not applied.
    /// </summary>
    public class SearchFilter
    {
        public string TextSearch { get; set; } = "";
        public ColorSearchRGB ColorSearch { get; set; }
        public List<Month> AvailabilitySearch { get; set; }
        public List<ProductGroupModel> ProductGroupSearch { get; set; }
        public CompanyType CompanyType { get; set; }

        /// <summary>
        /// The label formatted with the number of selected product groups.
        /// </summary>
        public string GetSelectedProductGroups(string label) =>
            string.Format(label, ProductGroupSearch?.Count(p => p.IsSelected) ?? 0);
    }
}
