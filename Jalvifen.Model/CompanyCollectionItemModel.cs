using System.IO;
using Jalvifen.Model.Sync;
using Xamarin.Forms;

namespace Jalvifen.Model
{
    /// <summary>
    /// A product shown in a company's collection; its image bytes arrive after it is shown.
    /// </summary>
    public class CompanyCollectionItemModel : BaseModel
    {
        public int ProductId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string URL { get; set; }

        public string NameWithoutQuotes => Name?.Replace("'", "").Replace("\"", "");

        public byte[] ImageBytes
        {
            get => GetValue<byte[]>();
            set
            {
                SetValue(value);
                OnPropertyChanged(nameof(ImageSource));
            }
        }

        public ImageSource ImageSource => ImageBytes == null ? null : ImageSource.FromStream(() => new MemoryStream(ImageBytes));
    }
}
