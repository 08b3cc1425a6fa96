/*
 * Link row pairing a HomepageSetId with a HomepageItemId, plus its own Id; all three are
 * change-notifying ints.
 */
using SQLite;

namespace Jalvifen.Model.Sync
{
    public class HomepageItemHomepageSetModel : BaseModel, IModel
    {
        public int HomepageSetId { get => GetValue<int>(); set => SetValue(value); }
        public int HomepageItemId { get => GetValue<int>(); set => SetValue(value); }

        public int Id { get => GetValue<int>(); set => SetValue(value); }
    }
}
