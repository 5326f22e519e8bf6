// Stand-in for System.Windows.Interactivity.Behavior (Blend SDK for Windows Phone).
namespace System.Windows.Interactivity
{
    public abstract class Behavior : DependencyObject
    {
        protected DependencyObject AssociatedObjectBase { get; private set; }

        /// <summary>
        /// Attaches the behavior to the element, as the markup does; then calls OnAttached.
        /// </summary>
        public void Attach(DependencyObject dependencyObject)
        {
            AssociatedObjectBase = dependencyObject;
            OnAttached();
        }

        protected virtual void OnAttached()
        {
        }
    }
}
