// Stand-in for Silverlight's System.Windows.MessageBoxResult (Windows Phone).
namespace System.Windows
{
    public enum MessageBoxResult
    {
        None = 0,
        OK = 1,
        Cancel = 2
    }
}
