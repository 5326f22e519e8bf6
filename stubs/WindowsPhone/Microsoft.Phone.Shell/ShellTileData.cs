// Stand-in for Microsoft.Phone.Shell.ShellTileData (Windows Phone): what a start screen tile shows.
namespace Microsoft.Phone.Shell
{
    public abstract class ShellTileData
    {
        public string Title { get; set; }
    }
}
