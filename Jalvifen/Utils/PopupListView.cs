using Xamarin.Forms;

namespace Jalvifen.Utils
{
    /// <summary>
    /// A list inside a popup.
    /// </summary>
    public class PopupListView : ListView { }
}
