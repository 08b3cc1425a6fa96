/*
 * One color assigned to a product, kept both as hex text and as separate R, G and B integers,
 * together with a percentage.
 */
using SQLite;

namespace Jalvifen.Model.Sync
{
    /// <summary>
    /// RGB color model to be assigned to products for use with color coding
    /// </summary>
    public class ProductColorModel : BaseModel, IModel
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
        /// <summary>
        /// HexValue and the R, G and B fields are independent columns, so setting one never updates
        /// the others.
        /// </summary>
        public string HexValue
        {
            get => GetValue<string>();
            set => SetValue(value);
        }
        public int RValue
        {
            get => GetValue<int>();
            set => SetValue(value);
        }
        public int GValue
        {
            get => GetValue<int>();
            set => SetValue(value);
        }
        public int BValue
        {
            get => GetValue<int>();
            set => SetValue(value);
        }
        /// <summary>
        /// Percentage is an int, so fractions cannot be stored.
        /// </summary>
        public int Percentage
        {
            get => GetValue<int>();
            set => SetValue(value);
        }
    }
}
