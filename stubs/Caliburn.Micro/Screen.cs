// Stand-in for Caliburn.Micro 1.x (phone, this app's fork) Screen: OnInitialize once on the first
// activation, then OnActivate with the page's navigation arguments; OnDeactivate(close) on leaving.
using System.Windows.Navigation;

namespace Caliburn.Micro
{
    public class Screen : ViewAware, IActivate, IDeactivate, IChild
    {
        private string _displayName;
        private bool _isActive;

        public virtual string DisplayName
        {
            get { return _displayName; }
            set
            {
                _displayName = value;
                NotifyOfPropertyChange("DisplayName");
            }
        }

        public object Parent { get; set; }

        public bool IsInitialized { get; private set; }

        public bool IsActive
        {
            get { return _isActive; }
            private set
            {
                _isActive = value;
                NotifyOfPropertyChange("IsActive");
            }
        }

        /// <summary>
        /// Does nothing while active. Otherwise runs OnInitialize the first time, then OnActivate.
        /// </summary>
        public void Activate(NavigationEventArgs navigationArgs = null)
        {
            if (IsActive)
                return;
            if (!IsInitialized)
            {
                IsInitialized = true;
                OnInitialize();
            }
            IsActive = true;
            OnActivate(navigationArgs);
        }

        /// <summary>
        /// Runs OnDeactivate when active, or when closing a screen that was initialized.
        /// </summary>
        public void Deactivate(bool close)
        {
            if (!IsActive && !(close && IsInitialized))
                return;
            IsActive = false;
            OnDeactivate(close);
        }

        protected virtual void OnInitialize()
        {
        }

        protected virtual void OnActivate(NavigationEventArgs navMode = null)
        {
        }

        protected virtual void OnDeactivate(bool close)
        {
        }
    }
}
