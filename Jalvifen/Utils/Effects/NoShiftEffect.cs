using Xamarin.Forms;

namespace Jalvifen.Utils.Effects
{
    /// <summary>
    /// Keeps the bottom tabs from shifting; no platform registers it, so it does nothing here.
    /// </summary>
    public class NoShiftEffect : RoutingEffect
    {
        public NoShiftEffect() : base("Jalvifen.NoShiftEffect") { }
    }
}
