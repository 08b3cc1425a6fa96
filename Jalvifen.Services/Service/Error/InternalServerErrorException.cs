/*
 * Gives ServerException a separate type to catch, with no members beyond three constructors that
 * forward to the base.
 */
using System.Net.Http;

namespace Jalvifen.Services.Service.Error {
    public class InternalServerErrorException : ServerException {
        /// <summary>
        /// Internal, so code outside this assembly cannot create it.
        /// </summary>
        internal InternalServerErrorException(HttpResponseMessage httpResponseMessage)
            : base(httpResponseMessage) { }

        internal InternalServerErrorException(string message) : base(message) { }

        internal InternalServerErrorException(string result, string message) : base(result, message) { }
    }
}
