// Stand-in for Caliburn.Micro 1.x (phone, this app's fork) IActivate: activation carries the page's
// navigation arguments.
using System.Windows.Navigation;

namespace Caliburn.Micro
{
    public interface IActivate
    {
        bool IsActive { get; }

        void Activate(NavigationEventArgs navigationArgs = null);
    }
}
