// Stand-in for Microsoft.Xna.Framework.GamerServices.MessageBoxIcon (XNA on Windows Phone).
namespace Microsoft.Xna.Framework.GamerServices
{
    public enum MessageBoxIcon
    {
        None,
        Error,
        Warning,
        Alert
    }
}
