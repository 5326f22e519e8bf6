using System;

namespace Dorvira.Core.Exceptions
{
    /// <summary>
    /// The exchange with the server failed or gave a reply the application can't use.
    /// </summary>
    public class ServerCommunicationException : GenericException
    {
        public ServerCommunicationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
