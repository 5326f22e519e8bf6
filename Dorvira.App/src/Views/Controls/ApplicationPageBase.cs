/*
 * Base page that sets each derived page's XAML language from the current culture's name, so bound
 * values are formatted in that culture.
 */
namespace Dorvira.App.Views.Controls
{
    using System.Globalization;
    using System.Windows.Markup;

    using Microsoft.Phone.Controls;

    public class ApplicationPageBase : PhoneApplicationPage
    {
        public ApplicationPageBase()
        {
            this.Language = XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.Name);
        }
    }
}
