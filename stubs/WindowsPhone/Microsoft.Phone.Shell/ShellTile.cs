// Stand-in for Microsoft.Phone.Shell.ShellTile (Windows Phone): an in-memory start screen. ActiveTiles lists
// the pinned tiles, each found by its NavigationUri; Create pins, Update changes, Delete unpins.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Phone.Shell
{
    public sealed class ShellTile
    {
        private static readonly List<ShellTile> _tiles = new List<ShellTile>();

        private ShellTile(Uri navigationUri, ShellTileData data)
        {
            NavigationUri = navigationUri;
            Data = data;
        }

        public static IEnumerable<ShellTile> ActiveTiles
        {
            get
            {
                lock (_tiles)
                {
                    return _tiles.ToArray();
                }
            }
        }

        public Uri NavigationUri { get; private set; }

        /// <summary>
        /// What the tile shows, as last created or updated.
        /// </summary>
        public ShellTileData Data { get; private set; }

        /// <summary>
        /// Pins a tile that opens the URI; a URI already pinned throws, as on the phone.
        /// </summary>
        public static void Create(Uri navigationUri, ShellTileData initialData)
        {
            lock (_tiles)
            {
                if (_tiles.Any(t => t.NavigationUri.Equals(navigationUri)))
                {
                    throw new InvalidOperationException("Tiles can only be created once for each unique URI.");
                }
                _tiles.Add(new ShellTile(navigationUri, initialData));
            }
        }

        public void Update(ShellTileData data)
        {
            Data = data;
        }

        public void Delete()
        {
            lock (_tiles)
            {
                _tiles.Remove(this);
            }
        }
    }
}
