/*
 * Common base for redirect actions that send a frame to another page.
 */
namespace NavigationCoercion.Actions
{
    using Microsoft.Phone.Controls;

    internal abstract class RedirectActionBase
    {
        internal abstract void PerformRedirect(PhoneApplicationFrame frame);
    }
}
