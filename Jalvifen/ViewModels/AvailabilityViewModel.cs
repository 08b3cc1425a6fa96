/*
 * Supplies the availability popup with the twelve months, each with a selection flag, and turns
 * the selected ones into a single comma-separated text.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Jalvifen.Model;

namespace Jalvifen.ViewModels
{
    public class AvailabilityViewModel : BasePopupViewModel
    {
        public ObservableCollection<Month> Months { get; set; }

        public AvailabilityViewModel()
        {
            Title = TextResources.LblAvailability;
            // All twelve start unselected, in calendar order January to December.
            Months = new ObservableCollection<Month>
            {
                new Month(TextResources.MthJanuary, false),
                new Month(TextResources.MthFebruary, false),
                new Month(TextResources.MthMarch, false),
                new Month(TextResources.MthApril, false),
                new Month(TextResources.MthMay, false),
                new Month(TextResources.MthJune, false),
                new Month(TextResources.MthJuly, false),
                new Month(TextResources.MthAugust, false),
                new Month(TextResources.MthSeptember, false),
                new Month(TextResources.MthOctober, false),
                new Month(TextResources.MthNovember, false),
                new Month(TextResources.MthDecember, false)
            };
        }

        /// <summary>
        /// Keeps list order and separates with ", "; e.g. January and March selected gives their
        /// two descriptions joined by ", ", and no selection gives an empty string.
        /// </summary>
        public string GetSelectedMonths() => string.Join(", ", Months.Where(x => x.IsSelected).Select(i => i.Description));
    }
}
