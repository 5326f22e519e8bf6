/*
 * Code-behind for the ad pushpin view; it only loads its XAML.
 */
namespace Dorvira.App.Views.Controls.Pushpins
{
    public partial class AdPushpinControl
    {
        public AdPushpinControl()
        {
            this.InitializeComponent();
        }
    }
}
