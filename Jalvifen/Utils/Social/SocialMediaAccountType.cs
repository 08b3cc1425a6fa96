/*
 * The three social account types: Facebook, Instagram and LinkedIn.
 */
namespace Jalvifen.Utils.Social
{
    public enum SocialMediaAccountType { Facebook, Instagram, LinkedIn }
}
