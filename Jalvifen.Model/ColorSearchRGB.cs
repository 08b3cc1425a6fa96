namespace Jalvifen.Model
{
    /// <summary>
    /// The colour searched for, as red, green and blue from 0 to 255.
    /// </summary>
    public class ColorSearchRGB
    {
        public int Red { get; set; }
        public int Green { get; set; }
        public int Blue { get; set; }
    }
}
