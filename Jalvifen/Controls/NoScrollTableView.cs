using Xamarin.Forms;

namespace Jalvifen.Controls
{
    /// <summary>
    /// A table view that does not scroll: its Android renderer (MyTableViewRenderer) drops move
    /// events and lets a row tap through only when the finger is lifted on the row it went down on.
    /// </summary>
    public class NoScrollTableView : TableView { }
}
