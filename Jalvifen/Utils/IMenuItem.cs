/*
 * A menu or list row as views bind it; ImageSource is its only settable member.
 */
using Xamarin.Forms;

namespace Jalvifen.Utils
{
    public interface IMenuItem
    {
        string Title { get; }
        byte[] Thumbnail { get; }
        string Icon { get; }
        ImageSource ImageSource { get; set; }
        string ImageUrl { get; }
        int Distance { get; }
        object DataItem { get; }
    }
}
