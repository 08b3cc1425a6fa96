/*
 * Adds nothing to ServerException except its own type, so a catch clause can pick it out.
 */
using System.Net.Http;

namespace Jalvifen.Services.Service.Error {
    public class FoundException : ServerException {
        /// <summary>
        /// Internal, so only this assembly can raise it.
        /// </summary>
        internal FoundException(HttpResponseMessage httpResponseMessage) : base(httpResponseMessage) { }

        internal FoundException(string message) : base(message) { }

        internal FoundException(string result, string message) : base(result, message) { }
    }
}
