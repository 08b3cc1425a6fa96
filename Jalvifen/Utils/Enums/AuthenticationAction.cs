/*
 * Which authentication flow runs: sign in, sign up or link account.
 */
namespace Jalvifen.Utils.Enums
{
    public enum AuthenticationAction { SignIn, SignUp, LinkAccount }
}
