/*
 * Turns a page type into the relative XAML path that the patterns and actions match against.
 */
namespace NavigationCoercion
{
    using System;

    internal static class ExtensionMethods
    {
        internal static string GetPossibleXamlPagePath(this Type type)
        {
            // Remove the assembly name from the URL.
            var assemblyName = type.Assembly.FullName.Substring(0, type.Assembly.FullName.IndexOf(","));
            // Drops as many leading characters as the assembly name has, so assembly MyApp with
            // type MyApp.Views.Login gives /Views/Login.xaml.
            var temp = type.FullName.Remove(0, assemblyName.Length);
            temp = temp.Replace(@".", @"/");
            return temp + @".xaml";
        }
    }
}
