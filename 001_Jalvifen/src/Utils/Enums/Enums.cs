namespace Jalvifen.Utils.Enums
{
    public enum ColorPickerVariant { Picker, Camera, Gallery }

    public enum AuthenticationAction { SignIn, SignUp, LinkAccount }
}
