// Stand-in for Silverlight's System.Windows.Deployment (Windows Phone): reached for its UI dispatcher.
namespace System.Windows
{
    public class Deployment : DependencyObject
    {
        private static readonly Deployment _current = new Deployment();

        public static Deployment Current
        {
            get { return _current; }
        }
    }
}
