/*
 * Subclasses RadTextBox so that, once its template is applied, the watermark TextBlock gets a
 * fixed margin and a half-transparent grey foreground.
 */
using System.Windows.Media;
using System.Windows.Controls;
using Telerik.Windows.Controls;
namespace Dorvira.App.Controls
{
    public class RadTextBoxWithNormalMargin : RadTextBox
    {
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            //обходим стили Telerik
            TextBlock watermark = (TextBlock)GetTemplateChild("PART_Watermark");
            watermark.Margin = new System.Windows.Thickness(5, 2.0, 1, 2.0);
            // Alpha 128 of 255 makes the watermark about half opaque.
            watermark.Foreground = new SolidColorBrush(Color.FromArgb(128, 64, 67, 74));
        }
    }
}
