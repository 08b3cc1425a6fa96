using Xamarin.Forms;

namespace Jalvifen.Utils
{
    /// <summary>
    /// A picker meant to be drawn without a border (the sort choice on the search results and
    /// product-group pages); no renderer here changes its look.
    /// </summary>
    public class BorderlessPicker : Picker { }
}
