using System;

namespace Jalvifen.Utils
{
    public class DecryptFailureEncryption : EncryptionException
    {
        public DecryptFailureEncryption(string msg, Exception ex) : base(msg, ex) { }
    }

    public class NoConnectionException : Exception
    {
        public NoConnectionException() : base(TextResources.ErrNoInternet) { }
    }

    /// <summary>A table's sync failed on every retry.</summary>
    public class SyncRetryFailedException : Exception
    {
        public SyncRetryFailedException(Type type, Exception innerException)
            : base($"Syncing {type.Name} failed: {innerException.Message}", innerException) { }
    }
}
