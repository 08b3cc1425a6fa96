/*
 * A named homepage set stored in SQLite, keyed by Id.
 */
using SQLite;

namespace Jalvifen.Model.Sync
{
    public class HomepageSetModel : BaseModel, IModel
    {
        [PrimaryKey]
        public int Id { get => GetValue<int>(); set => SetValue(value); }
        public string Name { get => GetValue<string>(); set => SetValue(value); }
    }
}
