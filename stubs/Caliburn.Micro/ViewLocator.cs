// Stand-in for Caliburn.Micro 1.x ViewLocator, reduced to what page navigation needs: the view (page) a
// view model is shown in, found by name from the namespace mappings the bootstrapper registers, and the
// page's URI. The views themselves are never loaded here.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Caliburn.Micro
{
    public static class ViewLocator
    {
        private static readonly List<Tuple<string, string, string>> _mappings = new List<Tuple<string, string, string>>();

        /// <summary>
        /// View models in nsSource are shown by views in nsTarget named after the view model without
        /// "ViewModel", plus viewSuffix unless the name already ends with it.
        /// </summary>
        public static void AddNamespaceMapping(string nsSource, string nsTarget, string viewSuffix = "View")
        {
            _mappings.Add(Tuple.Create(nsSource, nsTarget, viewSuffix ?? ""));
        }

        /// <summary>
        /// The page URI for the view model type: the view's full name without the application's root
        /// namespace (the part before ".Views"), dots turned to slashes, plus ".xaml";
        /// e.g. Dorvira.AppServices.ViewModels.Pages.AdsListPageViewModel gives "/Views/Pages/AdsListPage.xaml"
        /// under the mapping to Dorvira.App.Views.Pages with suffix "Page". When several mappings match, the
        /// one that keeps the name as it is ("AdsListPage", "MainPanorama") wins, since pages carry no
        /// suffix of their own; without any mapping, ".ViewModels" becomes ".Views".
        /// </summary>
        public static string DeterminePackUri(Type viewModelType)
        {
            var name = viewModelType.Name;
            var baseName = name.EndsWith("ViewModel", StringComparison.Ordinal) ? name.Substring(0, name.Length - "ViewModel".Length) : name;
            var candidates = _mappings
                .Where(m => m.Item1 == viewModelType.Namespace)
                .Select(m => Tuple.Create(m.Item2, baseName.EndsWith(m.Item3, StringComparison.Ordinal) ? baseName : baseName + m.Item3))
                .ToList();
            var chosen = candidates.FirstOrDefault(c => c.Item2 == baseName) ?? candidates.FirstOrDefault()
                         ?? Tuple.Create(viewModelType.Namespace.Replace(".ViewModels", ".Views"), baseName);
            var root = RootOf(chosen.Item1);
            var relative = root.Length == 0 ? chosen.Item1 : chosen.Item1.Substring(root.Length).TrimStart('.');
            return "/" + (relative.Length == 0 ? "" : relative.Replace('.', '/') + "/") + chosen.Item2 + ".xaml";
        }

        /// <summary>
        /// The application's root namespace in a view namespace: what comes before its "Views" part.
        /// </summary>
        internal static string RootOf(string viewNamespace)
        {
            var parts = viewNamespace.Split('.');
            var index = Array.IndexOf(parts, "Views");
            return index <= 0 ? "" : string.Join(".", parts.Take(index));
        }
    }
}
