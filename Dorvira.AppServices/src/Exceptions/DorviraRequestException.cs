/*
 * Exceptions for failed requests, each carrying the HTTP status and the Error body. Four
 * subclasses fix the status at 400, 403, 404 and 500, so callers can catch a case by its type or
 * inspect Status on the base type.
 */
using System.Net;
using Dorvira.Core.Exceptions;
using Dorvira.DomainEntities;

namespace Dorvira.AppServices.Exceptions
{
    public class DorviraRequestException : GenericException
    {
        public HttpStatusCode Status { get; set; }

        public Error Error { get; set; }

        public DorviraRequestException(HttpStatusCode statusCode, Error error)
        {
            Status = statusCode;
            Error = error;
        }
    }

    public class BadRequestException: DorviraRequestException
    {
        public BadRequestException(Error error)
            : base(HttpStatusCode.BadRequest, error)
        {

        }
    }

    public class ForbidenException : DorviraRequestException
    {
        public ForbidenException(Error error)
            :base(HttpStatusCode.Forbidden, error)
        {

        }
    }

    public class NotFoundException: DorviraRequestException
    {
        public NotFoundException(Error error)
            : base(HttpStatusCode.NotFound, error)
        {
            
        }
    }

    public class InternalServerException: DorviraRequestException
    {
        public InternalServerException(Error error)
            : base(HttpStatusCode.InternalServerError, error)
        {
            
        }
    }
}
