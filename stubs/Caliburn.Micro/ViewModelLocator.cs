// Stand-in for Caliburn.Micro 1.x ViewModelLocator, reduced to what page navigation needs: the view model
// type for a page URI, by the namespace mappings the bootstrapper registers, searched in AssemblySource.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Caliburn.Micro
{
    public static class ViewModelLocator
    {
        private static readonly List<Tuple<string, string, string>> _mappings = new List<Tuple<string, string, string>>();

        public static void AddNamespaceMapping(string nsSource, string nsTarget, string viewSuffix = "View")
        {
            _mappings.Add(Tuple.Create(nsSource, nsTarget, viewSuffix ?? ""));
        }

        /// <summary>
        /// For "/Views/Pages/AdsListPage.xaml?Id=1" looks for AdsListPageViewModel, then (the suffix taken
        /// off) AdsListViewModel, in each mapped namespace; null when no such type is found.
        /// </summary>
        public static Type LocateTypeForUri(Uri uri)
        {
            var path = uri.OriginalString.Split('?')[0];
            var component = path.IndexOf(";component/", StringComparison.Ordinal);
            if (component >= 0)
                path = path.Substring(component + ";component/".Length);
            path = path.Trim('/');
            if (path.EndsWith(".xaml", StringComparison.OrdinalIgnoreCase))
                path = path.Substring(0, path.Length - ".xaml".Length);
            var parts = path.Split('/');
            var viewName = parts[parts.Length - 1];
            var relativeNamespace = string.Join(".", parts.Take(parts.Length - 1));

            foreach (var mapping in _mappings)
            {
                var root = ViewLocator.RootOf(mapping.Item1);
                var relative = root.Length == 0 ? mapping.Item1 : mapping.Item1.Substring(root.Length).TrimStart('.');
                if (relative != relativeNamespace)
                    continue;
                var names = new List<string> {viewName};
                if (mapping.Item3.Length > 0 && viewName.Length > mapping.Item3.Length && viewName.EndsWith(mapping.Item3, StringComparison.Ordinal))
                    names.Add(viewName.Substring(0, viewName.Length - mapping.Item3.Length));
                foreach (var name in names)
                {
                    var fullName = mapping.Item2 + "." + name + "ViewModel";
                    var type = AssemblySource.Instance.Select(a => a.GetType(fullName)).FirstOrDefault(t => t != null);
                    if (type != null)
                        return type;
                }
            }
            return null;
        }
    }
}
