/*
 * Link row tying a product id to a keyword id, keyed by its own Id and raising change
 * notifications.
 */
using SQLite;

namespace Jalvifen.Model.Sync
{
    public class ProductKeywordModel : BaseModel, IModel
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

        public int KeywordId
        {
            get => GetValue<int>();
            set => SetValue(value);
        }
    }
}
