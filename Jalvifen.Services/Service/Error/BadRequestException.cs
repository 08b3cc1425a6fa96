/*
 * Defines a ServerException subtype that callers can catch on its own; each constructor forwards
 * its arguments unchanged to ServerException.
 */
using System.Net.Http;

namespace Jalvifen.Services.Service.Error {
    public class BadRequestException : ServerException {
        internal BadRequestException(HttpResponseMessage httpResponseMessage)
            : base(httpResponseMessage) { }

        internal BadRequestException(string message) : base(message) { }

        internal BadRequestException(string result, string message) : base(result, message) { }
    }
}
