// Stand-in for Caliburn.Micro 1.x ViewAware: keeps the attached view and tells the view model when one
// is attached. No view is built or bound here; the host attaches the page it shows.
namespace Caliburn.Micro
{
    public class ViewAware : PropertyChangedBase, IViewAware
    {
        private object _view;

        /// <summary>
        /// Keeps the view, then calls OnViewLoaded and OnViewReady with it.
        /// </summary>
        public void AttachView(object view)
        {
            _view = view;
            OnViewLoaded(view);
            OnViewReady(view);
        }

        public object GetView()
        {
            return _view;
        }

        protected virtual void OnViewLoaded(object view)
        {
        }

        protected virtual void OnViewReady(object view)
        {
        }
    }
}
