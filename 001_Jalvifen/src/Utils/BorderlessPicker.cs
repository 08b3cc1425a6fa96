using Xamarin.Forms;

namespace Jalvifen.Utils
{
    public class BorderlessPicker : Picker { }
}
