/*
 * A recently added product entry with a title, position and thumbnail bytes, which it also exposes
 * as an image.
 */
using SQLite;
using System.IO;
using Xamarin.Forms;

namespace Jalvifen.Model.Sync
{
    public class RecentlyAddedModel : BaseModel, IModel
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

        public byte[] Thumbnail { get => GetValue<byte[]>(); set => SetValue(value); }

        public string Title
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        public int SequenceNumber
        {
            get => GetValue<int>();
            set => SetValue(value);
        }

        /// <summary>
        /// Each read builds a new ImageSource whose factory opens a fresh MemoryStream over
        /// Thumbnail when the image loads. SQLite ignores this property.
        /// </summary>
        [Ignore]
        public ImageSource Image => ImageSource.FromStream(() => new MemoryStream(Thumbnail));
    }
}
