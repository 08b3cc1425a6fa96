/*
 * A country row with a name and a description, stored in SQLite and raising change notifications
 * through BaseModel. Strings that were never set read back as null.
 */
using SQLite;

namespace Jalvifen.Model.Sync
{
    /// <summary>
    /// Country of company
    /// </summary>
    public class CountryModel : BaseModel, IModel
    {
        [PrimaryKey]
        public int Id
        {
            get => GetValue<int>();
            set => SetValue(value);
        }
        public string Name
        {
            get => GetValue<string>();
            set => SetValue(value);
        }
        public string Description
        {
            get => GetValue<string>();
            set => SetValue(value);
        }
    }
}
