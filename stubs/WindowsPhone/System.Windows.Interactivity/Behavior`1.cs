// Stand-in for System.Windows.Interactivity.Behavior<T> (Blend SDK for Windows Phone).
namespace System.Windows.Interactivity
{
    public abstract class Behavior<T> : Behavior
        where T : DependencyObject
    {
        protected T AssociatedObject
        {
            get { return (T)AssociatedObjectBase; }
        }
    }
}
