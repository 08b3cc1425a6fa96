/*
 * Holds one synced asset row for SQLite, with Id as the table key. Every property stores and reads
 * its value through BaseModel's GetValue and SetValue.
 */
using SQLite;

namespace Jalvifen.Model.Sync
{
    /// <summary>
    /// A synced file or link: images by FileName, videos and links by Hyperlink.
    /// </summary>
    public class AssetModel : BaseModel, IModel
    {
        /// <summary>
        /// sqlite-net keys this table on Id.
        /// </summary>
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

        public string Description
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        public string Hyperlink
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        /// <summary>
        /// Left null when the asset is reached through Hyperlink.
        /// </summary>
        public string FileName
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        public int AssetLabelId
        {
            get => GetValue<int>();
            set => SetValue(value);
        }
    }
}
