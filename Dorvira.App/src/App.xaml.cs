using System;
using System.Windows;
using System.Windows.Media;
using Dorvira.Core;

namespace Dorvira.App
{
    /// <summary>
    /// Реализует поведение приложения по умолчанию.
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Создает экземпляр приложения.
        /// </summary>
        public App()
        {
            TimeLog.Init();
            InitializeComponent();
            // Runs after InitializeComponent so the theme brushes already exist in
            // Application.Current.Resources; earlier, every lookup would return null and nothing
            // would change.
            MergeCustomColors();
        }

        /// <summary>
        /// Объединяем цветовые ресурсы приложения.
        /// </summary>
        private void MergeCustomColors()
        {
            // Only the palette dictionary is iterated, through MergedDictionaries[0].
            var newColors = new ResourceDictionary();
            var mergedColors = new ResourceDictionary
            {
                Source = new Uri("/Dorvira.App;component/Resources/DorviraThemeResources.xaml", UriKind.Relative)
            };

            // объединим цвета темы в единый элемент
            newColors.MergedDictionaries.Add(mergedColors);

            // основные ресурсы приложения
            var mainResources = Application.Current.Resources;

            // перебираем новые значения
            foreach (System.Collections.DictionaryEntry item in newColors.MergedDictionaries[0])
            {
                var newValue = item.Value as SolidColorBrush;
                var oldValue = mainResources[item.Key] as SolidColorBrush;
                // Keys missing from the app resources, or non-SolidColorBrush values on either
                // side, are skipped silently.
                if (oldValue != null && newValue != null)
                {
                    // The existing brush's Color is changed in place instead of replacing the
                    // resource, so controls already bound to that brush pick up the brand color.
                    oldValue.Color = newValue.Color;
                }
            }
        }
    }
}
