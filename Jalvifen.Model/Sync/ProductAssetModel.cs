/*
 * Link row tying a product id to an asset id, keyed by its own Id and raising change
 * notifications.
 */
using SQLite;

namespace Jalvifen.Model.Sync
{
    public class ProductAssetModel : BaseModel, IModel
    {
        [PrimaryKey]
        public int Id
        {
            get => GetValue<int>();
            set => SetValue(value);
        }

        public int ProductId
        {
            get => GetValue<int>();
            set => SetValue(value);
        }

        public int AssetId
        {
            get => GetValue<int>();
            set => SetValue(value);
        }
    }
}
