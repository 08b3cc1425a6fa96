/*
 * Paints a two-stop linear gradient as the view's background, and rebuilds the brush whenever any
 * of the three properties is set.
 */
using Xamarin.Forms;

namespace Jalvifen.Controls
{
    /// <summary>
    /// A view filled with a gradient from StartColor to EndColor.
    /// </summary>
    public class GradientView : BoxView
    {
        Color _startColor, _endColor;
        bool _horizontal;

        public Color StartColor { get => _startColor; set { _startColor = value; UpdateBackground(); } }
        public Color EndColor { get => _endColor; set { _endColor = value; UpdateBackground(); } }
        public bool Horizontal { get => _horizontal; set { _horizontal = value; UpdateBackground(); } }

        /// <summary>
        /// Points are relative to the view: (0,0) to (1,0) runs left to right, and (0,0) to (0,1)
        /// runs top to bottom.
        /// </summary>
        void UpdateBackground() => Background = new LinearGradientBrush(
            new GradientStopCollection { new GradientStop(StartColor, 0), new GradientStop(EndColor, 1) },
            new Point(0, 0), Horizontal ? new Point(1, 0) : new Point(0, 1));
    }
}
