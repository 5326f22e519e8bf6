// Stand-in for Microsoft.Phone.Tasks.MarketplaceReviewTask (Windows Phone): Show records that the store's
// review page would open.
namespace Microsoft.Phone.Tasks
{
    public sealed class MarketplaceReviewTask
    {
        public void Show()
        {
            LaunchedTasks.Record(this);
        }
    }
}
