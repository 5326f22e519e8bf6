using System.Windows;
using System.Windows.Controls;

namespace Dorvira.AppServices.Tiles
{
    /// <summary>
    /// What the markup compiler makes of SearchTile.xaml: a field for each named element, and
    /// InitializeComponent building the tree the XAML describes, so FindName finds ContentBlock.
    /// </summary>
    public partial class SearchTile
    {
        internal Grid LayoutRoot;
        internal TextBlock ContentBlock;
        private bool _contentLoaded;

        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;

            Name = "self";
            Width = 173;
            Height = 173;
            LayoutRoot = new Grid { Name = "LayoutRoot" };
            ContentBlock = new TextBlock { Name = "ContentBlock" };
            LayoutRoot.Children.Add(ContentBlock);
            RegisterName("ContentBlock", ContentBlock);
            Content = LayoutRoot;
        }
    }
}
