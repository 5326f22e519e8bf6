// Stand-in for Telerik's phone LiveTileHelper: start screen tiles found by their navigation URI, on the
// phone's tile registry (ShellTile).
using System;
using System.Linq;
using Microsoft.Phone.Shell;

namespace Telerik.Windows.Controls
{
    public static class LiveTileHelper
    {
        /// <summary>
        /// The pinned tile whose URI equals navigationUri, or null.
        /// </summary>
        public static ShellTile GetTile(Uri navigationUri)
        {
            return ShellTile.ActiveTiles.FirstOrDefault(t => t.NavigationUri.Equals(navigationUri));
        }

        /// <summary>
        /// Updates the tile pinned for the URI, or pins a new one.
        /// </summary>
        public static void CreateOrUpdateTile(RadExtendedTileData tileData, Uri navigationUri)
        {
            var tile = GetTile(navigationUri);
            if (tile != null)
                tile.Update(tileData);
            else
                ShellTile.Create(navigationUri, tileData);
        }
    }
}
