using System;

namespace Jalvifen.Utils
{
    public class DecryptFailureEncryption : EncryptionException
    {
        public DecryptFailureEncryption(string msg, Exception ex) : base(msg, ex) { }
    }
}
