using SQLite;

namespace Jalvifen.Model.Sync
{
    /// <summary>
    /// Kind of asset by Code (IMAGE, VIDEO, URL).
    /// </summary>
    public class AssetTypeModel : BaseModel, IModel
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
