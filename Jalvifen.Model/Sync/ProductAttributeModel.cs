/*
 * Stores one label and value text pair for a product, so a product has as many rows as it has
 * pairs. Both strings read back as null until set.
 */
using SQLite;

namespace Jalvifen.Model.Sync
{
    public class ProductAttributeModel : BaseModel, IModel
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

        public string Label
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        public string Value
        {
            get => GetValue<string>();
            set => SetValue(value);
        }
    }
}
