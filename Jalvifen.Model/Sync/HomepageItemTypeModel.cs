/*
 * Lookup row that gives a homepage item type Id its name.
 */
using SQLite;

namespace Jalvifen.Model.Sync
{
    public class HomepageItemTypeModel : BaseModel, IModel
    {
        [PrimaryKey]
        public int Id { get => GetValue<int>(); set => SetValue(value); }
        public string Name { get => GetValue<string>(); set => SetValue(value); }
    }
}
