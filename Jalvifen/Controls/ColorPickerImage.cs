using System;
using Xamarin.Forms;

namespace Jalvifen.Controls
{
    /// <summary>
    /// An image the platform renderer reports touches on: the point and the colour under it.
    /// </summary>
    public class ColorPickerImage : Image
    {
        public event EventHandler Pressed;
        public event EventHandler Released;
        public event EventHandler Moved;

        public double PressedX { get; set; }
        public double PressedY { get; set; }

        /// <summary>
        /// The touched colour as "#RRGGBB".
        /// </summary>
        public string HEXValue { get; set; }

        public void OnPressed(string hexValue)
        {
            HEXValue = hexValue;
            Pressed?.Invoke(this, EventArgs.Empty);
        }
    }
}
