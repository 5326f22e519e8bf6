using System;

namespace Dorvira.Core.Exceptions
{
    /// <summary>
    /// No connection to the server could be made.
    /// </summary>
    public class NoInternetException : ServerCommunicationException
    {
        public NoInternetException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
