/*
 * Stores a titled color block with a sort position, RGB components and an asset id, and carries a
 * Url that is never saved.
 */
using SQLite;

namespace Jalvifen.Model.Sync
{
    /// <summary>
    /// Color blocks on home page with URL link to external browser
    /// </summary>
    public class TrendingColorsModel : BaseModel, IModel
    {
        [PrimaryKey]
        public int Id
        {
            get => GetValue<int>();
            set => SetValue(value);
        }
        public string Title
        {
            get => GetValue<string>();
            set => SetValue(value);
        }
        public string Subtitle
        {
            get => GetValue<string>();
            set => SetValue(value);
        }
        public string Description
        {
            get => GetValue<string>();
            set => SetValue(value);
        }
        /// <summary>
        /// SequenceNumber is a plain int and reads 0 until set.
        /// </summary>
        public int SequenceNumber
        {
            get => GetValue<int>();
            set => SetValue(value);
        }
        /// <summary>
        /// Color is kept only as three separate integer components, with no hex text column.
        /// </summary>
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
        public int AssetId
        {
            get => GetValue<int>();
            set => SetValue(value);
        }
        /// <summary>
        /// Ignored by SQLite, so Url must be set at runtime after loading and is lost when the row
        /// is reloaded. Setting it still raises PropertyChanged.
        /// </summary>
        [Ignore]
        public string Url
        {
            get => GetValue<string>();
            set => SetValue(value);
        }
    }
}
