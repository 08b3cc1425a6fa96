/*
 * Maps rows holding a product id, three nullable color components and a distance; it has no
 * primary key and no IModel Id.
 */
using SQLite;

namespace Jalvifen.Model.Sync
{
    public class VColorMatchModel : BaseModel
    {

        [Column("ProductId")]
        public int ProductId
        {
            get => GetValue<int>();
            set => SetValue(value);
        }
        public int? rpar
        {
            get => GetValue<int?>();
            set => SetValue(value);
        }
        public int? gpar
        {
            get => GetValue<int?>();
            set => SetValue(value);
        }
        public int? bpar
        {
            get => GetValue<int?>();
            set => SetValue(value);
        }
        /// <summary>
        /// Reads from the column named distance and is null until set.
        /// </summary>
        [Column("distance")]
        public float? Distance
        {
            get => GetValue<float?>();
            set => SetValue(value);
        }
    }
}
