// Stand-in for Silverlight's System.Windows.Media.Colors (Windows Phone).
namespace System.Windows.Media
{
    public static class Colors
    {
        public static Color Black
        {
            get { return Color.FromArgb(255, 0, 0, 0); }
        }

        public static Color White
        {
            get { return Color.FromArgb(255, 255, 255, 255); }
        }
    }
}
