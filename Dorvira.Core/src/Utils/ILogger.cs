/*
 * Log sink: Debug for trace lines, Error with the failing exception.
 */
using System;

namespace Dorvira.Core.Utils
{
    public interface ILogger
    {
        void Debug(string message);

        void Error(string message, Exception exception);
    }
}
