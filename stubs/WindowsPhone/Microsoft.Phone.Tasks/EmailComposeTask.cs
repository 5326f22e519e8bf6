// Stand-in for Microsoft.Phone.Tasks.EmailComposeTask (Windows Phone): Show records the mail it would open.
namespace Microsoft.Phone.Tasks
{
    public sealed class EmailComposeTask
    {
        public string To { get; set; }

        public string Subject { get; set; }

        public string Body { get; set; }

        public void Show()
        {
            LaunchedTasks.Record(this);
        }
    }
}
