using System;

namespace Jalvifen.Utils
{
    /// <summary>
    /// A table's sync failed on every retry.
    /// </summary>
    public class SyncRetryFailedException : Exception
    {
        public SyncRetryFailedException(Type type, Exception innerException)
            : base($"Syncing {type.Name} failed: {innerException.Message}", innerException) { }
    }
}
