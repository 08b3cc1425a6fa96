using Xamarin.Forms;

namespace Jalvifen.Controls
{
    public class NoScrollTableView : TableView { }
}
