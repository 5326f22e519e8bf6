// Stand-in for Silverlight's System.Windows.Controls.Panel (Windows Phone); children are kept, not laid out.
using System.Windows.Media;

namespace System.Windows.Controls
{
    public class Panel : FrameworkElement
    {
        public Panel()
        {
            Children = new UIElementCollection();
        }

        public UIElementCollection Children { get; private set; }

        public Brush Background { get; set; }
    }
}
