/*
 * Link row placing one product in one group, keyed by its own Id rather than by the pair.
 */
using SQLite;

namespace Jalvifen.Model.Sync
{
    /// <summary>
    /// Product Groups can contain many products 
    /// </summary>
    public class ProductGroupProductModel : BaseModel, IModel
    {
        [PrimaryKey]
        public int Id
        {
            get => GetValue<int>();
            set => SetValue(value);
        }
        /// <summary>
        /// A product that belongs to several groups appears in several rows.
        /// </summary>
        public int ProductGroupId
        {
            get => GetValue<int>();
            set => SetValue(value);
        }
        public int ProductId
        {
            get => GetValue<int>();
            set => SetValue(value);
        }
    }
}
