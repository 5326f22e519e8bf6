// Stand-in for Silverlight's System.Windows.Controls.UIElementCollection (Windows Phone).
using System.Collections.ObjectModel;

namespace System.Windows.Controls
{
    public class UIElementCollection : Collection<UIElement>
    {
    }
}
