using SQLite;

namespace Jalvifen.Model.Sync
{
    /// <summary>
    /// Label grouping assets by purpose (for example CompanyHeader); it belongs to an asset type.
    /// </summary>
    public class AssetLabelModel : BaseModel, IModel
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

        public int AssetTypeId
        {
            get => GetValue<int>();
            set => SetValue(value);
        }
    }
}
