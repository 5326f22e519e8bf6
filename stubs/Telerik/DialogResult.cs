// Stand-in for Telerik's phone controls: how a RadMessageBox was closed; OK is its first button.
namespace Telerik.Windows.Controls
{
    public enum DialogResult
    {
        OK,
        Cancel
    }
}
