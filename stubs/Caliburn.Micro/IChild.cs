// Stand-in for Caliburn.Micro 1.x IChild: an item that knows the conductor holding it.
namespace Caliburn.Micro
{
    public interface IChild
    {
        object Parent { get; set; }
    }
}
