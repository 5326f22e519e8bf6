/*
 * Extracts the version number from an assembly's display name.
 */
using System.Reflection;

namespace Dorvira.Core
{
    public static class Extensions
    {
        public static string GetVersion(this Assembly assembly)
        {
            var version = assembly.FullName.Split('=')[1];
            return version.Split(',')[0];
        }
    }
}
