/*
 * Gives ServerException a separate type for catch clauses and adds no state or behaviour of its
 * own.
 */
using System.Net.Http;

namespace Jalvifen.Services.Service.Error {
    public class ConflictException : ServerException {
        /// <summary>
        /// The constructors are internal, so other assemblies can catch it but not create it.
        /// </summary>
        internal ConflictException(HttpResponseMessage httpResponseMessage)
            : base(httpResponseMessage) { }

        internal ConflictException(string message) : base(message) { }

        internal ConflictException(string result, string message) : base(result, message) { }
    }
}
