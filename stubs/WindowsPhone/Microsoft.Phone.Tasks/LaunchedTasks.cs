// Stand-in log of the Windows Phone launchers (Microsoft.Phone.Tasks): no other app is opened; each task
// shown is recorded here instead, oldest first.
using System.Collections.Generic;

namespace Microsoft.Phone.Tasks
{
    public static class LaunchedTasks
    {
        private static readonly List<object> _shown = new List<object>();

        public static IList<object> Shown
        {
            get { return _shown; }
        }

        internal static void Record(object task)
        {
            lock (_shown)
            {
                _shown.Add(task);
            }
        }
    }
}
