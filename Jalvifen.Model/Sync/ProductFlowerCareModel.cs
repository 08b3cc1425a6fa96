/*
 * Link row joining a product id to a flower care id (the column is named FlowercareId), keyed by
 * its own Id.
 */
using SQLite;

namespace Jalvifen.Model.Sync
{
    public class ProductFlowerCareModel : BaseModel, IModel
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

        public int FlowercareId
        {
            get => GetValue<int>();
            set => SetValue(value);
        }
    }
}
