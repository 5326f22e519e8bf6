using System.Reflection;

namespace Dorvira.Core
{
    public static class Extensions
    {
        public static string GetVersion(this Assembly assembly)
        {
            var position = assembly.FullName.Split('=')[1];
            return position.Split(',')[0];
        }
    }
}
