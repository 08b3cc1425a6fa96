/*
 * A SQLite link row tying a flower care entry id to an asset id, with its own Id as primary key
 * and change notification through BaseModel.
 */
using SQLite;

namespace Jalvifen.Model.Sync
{
    public class FlowerCareAssetModel : BaseModel, IModel
    {
        [PrimaryKey]
        public int Id
        {
            get => GetValue<int>();
            set => SetValue(value);
        }

        public int FlowerCareId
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
