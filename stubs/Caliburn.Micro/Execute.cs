// Stand-in for Caliburn.Micro 1.x Execute: runs work on the UI thread. The stand-in phone has one UI
// dispatcher that runs work on the calling thread, so the work runs at once.
using System;

namespace Caliburn.Micro
{
    public static class Execute
    {
        /// <summary>
        /// Nothing to keep: the stand-in phone's one dispatcher runs work on the calling thread.
        /// </summary>
        public static void InitializeWithDispatcher()
        {
        }

        public static void OnUIThread(Action action)
        {
            action();
        }
    }
}
