/*
 * Marks one kind of ServerException by type alone; all three internal constructors hand their
 * arguments straight to the base class.
 */
using System.Net.Http;

namespace Jalvifen.Services.Service.Error {
    public class UnauthorizedException : ServerException {
        internal UnauthorizedException(HttpResponseMessage httpResponseMessage) : base(httpResponseMessage) { }

        internal UnauthorizedException(string message) : base(message) { }

        internal UnauthorizedException(string result, string message) : base(result, message) { }
    }
}
