// Stand-in for Telerik's phone controls: the busy indicator's animation styles (nothing is drawn).
namespace Telerik.Windows.Controls
{
    public enum AnimationStyle
    {
        AnimationStyle9
    }
}
