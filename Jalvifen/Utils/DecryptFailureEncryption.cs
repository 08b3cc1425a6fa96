using System;

namespace Jalvifen.Utils
{
    /// <summary>
    /// An encryption failure in decrypting: its Handle shows the cannot-decrypt message instead of
    /// the cannot-encrypt one.
    /// </summary>
    public class DecryptFailureEncryption : EncryptionException
    {
        public DecryptFailureEncryption(string msg, Exception ex) : base(msg, ex) { }
    }
}
