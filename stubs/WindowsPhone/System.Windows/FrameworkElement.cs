// Stand-in for Silverlight's System.Windows.FrameworkElement (Windows Phone); no layout, sizes are what is set.
using System.Collections.Generic;

namespace System.Windows
{
    public class FrameworkElement : UIElement
    {
        private readonly Dictionary<string, object> _names = new Dictionary<string, object>();

        public event RoutedEventHandler Loaded;

        public event RoutedEventHandler Unloaded;

        public string Name { get; set; }

        public object DataContext { get; set; }

        public object Tag { get; set; }

        public DependencyObject Parent { get; set; }

        public double Width { get; set; } = double.NaN;

        public double Height { get; set; } = double.NaN;

        public double ActualWidth { get; set; }

        public double ActualHeight { get; set; }

        public HorizontalAlignment HorizontalAlignment { get; set; }

        public VerticalAlignment VerticalAlignment { get; set; }

        /// <summary>
        /// Finds an element registered under the name (the markup's x:Name), or null.
        /// </summary>
        public object FindName(string name)
        {
            object element;
            return _names.TryGetValue(name, out element) ? element : null;
        }

        /// <summary>
        /// Stand-in hook for generated markup code: makes an element findable by FindName.
        /// </summary>
        public void RegisterName(string name, object element)
        {
            _names[name] = element;
        }

        /// <summary>
        /// Stand-in hook for the host: raises Loaded, as the phone does once the element is in the visual tree.
        /// </summary>
        public void RaiseLoaded()
        {
            if (Loaded != null)
            {
                Loaded(this, new RoutedEventArgs());
            }
        }

        /// <summary>
        /// Stand-in hook for the host: raises Unloaded, as the phone does when the element leaves the visual tree.
        /// </summary>
        public void RaiseUnloaded()
        {
            if (Unloaded != null)
            {
                Unloaded(this, new RoutedEventArgs());
            }
        }
    }
}
