using System;

namespace Dorvira.Core.Exceptions
{
    /// <summary>
    /// The server was reached but gave no reply in time (it is busy).
    /// </summary>
    public class HttpsRequestFailedException : ServerCommunicationException
    {
        public HttpsRequestFailedException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
