/*
 * Holds three string codes for a month being available, having limited availability, or being
 * unavailable.
 */
namespace Jalvifen.Model.Constants
{
    public static class AvailabilityTypeCode
    {
        public const string MonthAvailable = "MONTH_AVAILABLE";
        public const string MonthLimitedAvailable = "MONTH_LIMITED_AVAILABILITY";
        public const string MonthUnavailable = "MONTH_UNAVAILABLE";
    }
}
