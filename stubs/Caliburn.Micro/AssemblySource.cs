// Stand-in for Caliburn.Micro 1.x AssemblySource: the assemblies searched for view model types.
using System.Reflection;

namespace Caliburn.Micro
{
    public static class AssemblySource
    {
        public static readonly IObservableCollection<Assembly> Instance = new BindableCollection<Assembly>();
    }
}
