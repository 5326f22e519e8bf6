/*
 * Live tile visual that shows one caption in the text block named ContentBlock.
 */
using System.Windows.Controls;

namespace Dorvira.AppServices.Tiles
{
    public partial class SearchTile : UserControl
    {
        public SearchTile(string text)
        {
            InitializeComponent();
            var textBlock = (TextBlock)FindName("ContentBlock");
            textBlock.Text = text;
        }
    }
}
