using System.Windows;

namespace Dorvira.AppServices
{
    public static class DeviceTheme
    {
        /// <summary>
        /// Тема плэйера - темная или светлая
        /// </summary>
        public static bool IsDarkTheme
        {
            // The phone resource PhoneLightThemeVisibility is Collapsed under the dark theme, so
            // it serves as the dark-theme test.
            get { return (Visibility)Application.Current.Resources["PhoneLightThemeVisibility"] == Visibility.Collapsed; }
        }
    }
}
