using Jalvifen.Model.Sync;

namespace Jalvifen.Model
{
    /// <summary>
    /// A month that can be ticked in the availability search.
    /// </summary>
    public class Month : BaseModel
    {
        public Month(string description, bool isSelected)
        {
            Description = description;
            IsSelected = isSelected;
        }

        public string Description
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        public bool IsSelected
        {
            get => GetValue<bool>();
            set => SetValue(value);
        }
    }
}
