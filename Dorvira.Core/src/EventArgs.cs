using System;

namespace Dorvira.Core
{
    /// <summary>
    /// Event arguments carrying one value of type T.
    /// </summary>
    public class EventArgs<T> : EventArgs
    {
        public EventArgs(T data)
        {
            Data = data;
        }

        public T Data { get; private set; }
    }
}
