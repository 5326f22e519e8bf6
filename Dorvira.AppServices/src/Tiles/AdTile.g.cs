using System.Windows;
using System.Windows.Controls;

namespace Dorvira.AppServices.Tiles
{
    /// <summary>
    /// What the markup compiler makes of AdTile.xaml: a field for each named element, and
    /// InitializeComponent building the tree the XAML describes (no XAML loader runs here).
    /// </summary>
    public partial class AdTile
    {
        internal Grid LayoutRoot;
        internal Image Image;
        internal Border Overlay;
        internal TextBlock ContentBlock;
        private bool _contentLoaded;

        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;

            Width = 173;
            Height = 173;
            LayoutRoot = new Grid { Name = "LayoutRoot" };
            Image = new Image { Name = "Image" };
            Overlay = new Border { Name = "Overlay" };
            ContentBlock = new TextBlock { Name = "ContentBlock" };
            LayoutRoot.Children.Add(Image);
            LayoutRoot.Children.Add(Overlay);
            LayoutRoot.Children.Add(ContentBlock);
            Content = LayoutRoot;
        }
    }
}
