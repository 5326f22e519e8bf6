using System;

namespace Dorvira.Core.Utils.Impl
{
    /// <summary>
    /// Writes to the debug output, each line headed by the name of the logging type.
    /// </summary>
    public class DebugLogger : ILogger
    {
        private readonly string _name;

        public DebugLogger(string name)
        {
            _name = name;
        }

        public void Debug(string message)
        {
            System.Diagnostics.Debug.WriteLine("{0}: {1}", _name, message);
        }

        public void Error(string message, Exception exception)
        {
            System.Diagnostics.Debug.WriteLine("{0}: {1} {2}", _name, message, exception);
        }
    }
}
