using System;

namespace Dorvira.Core.Exceptions
{
    /// <summary>
    /// Base of the application's own errors.
    /// </summary>
    public class GenericException : Exception
    {
        public GenericException()
        {
        }

        public GenericException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
