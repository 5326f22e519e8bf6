// Stand-in for Caliburn.Micro 1.x (phone) INavigationService: page navigation over the phone's frame.
using System;
using System.Windows.Navigation;

namespace Caliburn.Micro
{
    public interface INavigationService : INavigate
    {
        Uri CurrentSource { get; }

        bool CanGoBack { get; }

        void GoBack();
    }
}
