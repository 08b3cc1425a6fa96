/*
 * The three colour picker variants: Picker, Camera and Gallery.
 */
namespace Jalvifen.Utils.Enums
{
    public enum ColorPickerVariant { Picker, Camera, Gallery }
}
