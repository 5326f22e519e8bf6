// Stand-in for Microsoft.Phone.Tasks.PhoneCallTask (Windows Phone): Show records the call it would place.
namespace Microsoft.Phone.Tasks
{
    public sealed class PhoneCallTask
    {
        public string PhoneNumber { get; set; }

        public string DisplayName { get; set; }

        public void Show()
        {
            LaunchedTasks.Record(this);
        }
    }
}
