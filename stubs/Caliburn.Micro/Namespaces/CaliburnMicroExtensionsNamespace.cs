// Stand-in for the CaliburnMicroExtensions namespace that 007 imports and never uses: a namespace only
// exists for an importer when it holds a type, so it holds this empty one.
namespace CaliburnMicroExtensions
{
    internal static class CaliburnMicroExtensionsNamespace
    {
    }
}
