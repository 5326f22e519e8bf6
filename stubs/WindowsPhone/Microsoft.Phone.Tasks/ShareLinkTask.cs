// Stand-in for Microsoft.Phone.Tasks.ShareLinkTask (Windows Phone): Show records the link it would share.
using System;

namespace Microsoft.Phone.Tasks
{
    public sealed class ShareLinkTask
    {
        public Uri LinkUri { get; set; }

        public string Title { get; set; }

        public string Message { get; set; }

        public void Show()
        {
            LaunchedTasks.Record(this);
        }
    }
}
