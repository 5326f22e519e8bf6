/*
 * Common base for actions that remove entries from a frame's back stack.
 */
namespace NavigationCoercion.Actions
{
    using Microsoft.Phone.Controls;

    internal abstract class RemoveActionBase
    {
        internal abstract void PerformRemoval(PhoneApplicationFrame frame);
    }
}
