// Stand-in for the Caliburn.Micro.Contrib namespace that 007 imports and never uses: a namespace only
// exists for an importer when it holds a type, so it holds this empty one.
namespace Caliburn.Micro.Contrib
{
    internal static class ContribNamespace
    {
    }
}
