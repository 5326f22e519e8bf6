/*
 * Gives each type its ILogger; DefaultLoggerFactory names it after the type.
 */
using System;

namespace Dorvira.Core.Utils
{
    public interface ILoggerFactory
    {
        ILogger GetLogger(Type type);
    }
}
