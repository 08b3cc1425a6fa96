using System;

namespace Jalvifen.Utils
{
    public class NoConnectionException : Exception
    {
        public NoConnectionException() : base(TextResources.ErrNoInternet) { }
    }
}
