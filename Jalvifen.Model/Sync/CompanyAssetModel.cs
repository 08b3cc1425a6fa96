using SQLite;

namespace Jalvifen.Model.Sync
{
    /// <summary>
    /// Link row tying a company to an asset by id.
    /// </summary>
    public class CompanyAssetModel : BaseModel, IModel
    {
        [PrimaryKey]
        public int Id
        {
            get => GetValue<int>();
            set => SetValue(value);
        }

        public int CompanyId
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
