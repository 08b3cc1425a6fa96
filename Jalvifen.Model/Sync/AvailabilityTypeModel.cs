using SQLite;

namespace Jalvifen.Model.Sync
{
    /// <summary>
    /// Availability of a product in a month by Code (MONTH_UNAVAILABLE when not available).
    /// </summary>
    public class AvailabilityTypeModel : BaseModel, IModel
    {
        [PrimaryKey]
        public int Id
        {
            get => GetValue<int>();
            set => SetValue(value);
        }

        public string Code
        {
            get => GetValue<string>();
            set => SetValue(value);
        }
    }
}
