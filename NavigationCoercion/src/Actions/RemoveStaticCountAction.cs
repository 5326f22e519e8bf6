/*
 * Removes a fixed number of back-stack entries from a frame.
 */
namespace NavigationCoercion.Actions
{
    using Microsoft.Phone.Controls;

    internal class RemoveStaticCountAction : RemoveActionBase
    {
        private readonly int _count;

        internal RemoveStaticCountAction(int count)
        {
            this._count = count;
        }

        internal override void PerformRemoval(PhoneApplicationFrame frame)
        {
            // Each pass removes the newest remaining entry, and a count of zero or less removes
            // nothing.
            for (var i = 0; i < this._count; i++)
            {
                frame.RemoveBackEntry();
            }
        }
    }
}
