/*
 * Map toggle pushpin for an ad. It passes its geo-located model to the base and, when asked for
 * its visual, builds an AdPushpinControl bound to the pushpin's Tag, with small fixed margins.
 */
namespace Dorvira.App.Views.Controls.Pushpins
{
    using System.Windows;
    using Dorvira.App.Controls;
    using ClusteredMap;

    public class AdTogglePushpin: TogglePushpinBase
    {
        public AdTogglePushpin(IGeoLocatable model) : base(model)
        {
        }

        protected override FrameworkElement CreateControl()
        {
            return new AdPushpinControl
                       {
                           DataContext = this.Tag,
                           Margin = new Thickness(6, 4, 6, 4)
                       };
        }
    }
}
