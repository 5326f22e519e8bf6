/*
 * Answers Telerik string lookups: the busy indicator key gets a fixed Russian loading text, and
 * every other key gets null.
 */
using Telerik.Windows.Controls;

namespace Dorvira.App.Resources.TelerikLocalization
{
    public class ResourceLoader : IStringResourceLoader
    {
        public string GetString(string key)
        {
            if (key == PrimitivesLocalizationManager.BusyIndicatorContentKey)
            {
                return "Загрузка...";
            }

            return null;
        }
    }
}
