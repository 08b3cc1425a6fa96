/*
 * Exception that carries details of a failed server call: either the HttpResponseMessage itself or
 * a raw result string beside a message. Each constructor fills at most one of the two and leaves
 * the other null. All constructors are internal, so only this assembly creates them.
 */
using System;
using System.Net.Http;

namespace Jalvifen.Services.Service.Error
{
    public class ServerException : Exception
    {
        public HttpResponseMessage HttpResponseMessage { get; }
        public string Result { get; }
        internal ServerException(HttpResponseMessage httpResponseMessage)
        {
            HttpResponseMessage = httpResponseMessage;
        }
        internal ServerException(string message) : base(message)
        {
        }
        internal ServerException(string result, string message) : base(message)
        {
            Result = result;
        }
    }
}
