/*
 * Event arguments that hand an HttpRequestException to error subscribers; only this assembly can
 * create them.
 */
using System;
using System.Net.Http;

namespace Jalvifen.Services.Service.Error
{
    public class ServiceErrorEventArgs : EventArgs
    {
        public HttpRequestException Exception { get; }
        internal ServiceErrorEventArgs(HttpRequestException ex)
        {
            Exception = ex;
        }
    }
}
