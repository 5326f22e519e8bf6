// Stand-in helper for Microsoft.Xna.Framework.GamerServices.Guide: the pending answer of a message box.
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Microsoft.Xna.Framework.GamerServices
{
    internal class TaskAsyncResult : IAsyncResult
    {
        public TaskAsyncResult(Task<int?> task, object state)
        {
            Task = task;
            AsyncState = state;
        }

        public Task<int?> Task { get; private set; }

        public object AsyncState { get; private set; }

        public WaitHandle AsyncWaitHandle
        {
            get { return ((IAsyncResult)Task).AsyncWaitHandle; }
        }

        public bool CompletedSynchronously
        {
            get { return false; }
        }

        public bool IsCompleted
        {
            get { return Task.IsCompleted; }
        }
    }
}
