using System;

namespace Jalvifen.Utils
{
    /// <summary>
    /// Thrown instead of calling the backend when there is no internet connection; its message is
    /// the no-internet text.
    /// </summary>
    public class NoConnectionException : Exception
    {
        public NoConnectionException() : base(TextResources.ErrNoInternet) { }
    }
}
