/*
 * Contract for platform code that turns a string into bytes and back again.
 */
namespace Jalvifen.Model.Encryption
{
    public interface IPlatformEncryptionKeyHelper
    {
        byte[] Encrypt(string s);
        string Decrypt(byte[] b);
    }
}
