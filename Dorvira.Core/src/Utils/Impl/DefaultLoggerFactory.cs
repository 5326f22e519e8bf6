/*
 * Returns a new DebugLogger on each call, labelled with the type's short name.
 */
using System;

namespace Dorvira.Core.Utils.Impl
{
    public class DefaultLoggerFactory : ILoggerFactory
    {
        public ILogger GetLogger(Type type)
        {
            return new DebugLogger(type.Name);
        }
    }
}
