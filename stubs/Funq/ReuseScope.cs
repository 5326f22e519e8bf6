// Stand-in for the Funq container's ReuseScope: how long a resolved instance is kept.
namespace Funq
{
    public enum ReuseScope
    {
        /// <summary>One instance per container, made on the first Resolve (the default).</summary>
        Container,
        /// <summary>A new instance on every Resolve.</summary>
        None
    }
}
