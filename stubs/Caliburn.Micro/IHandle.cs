// Stand-in for Caliburn.Micro 1.x IHandle: marks an object that handles messages from the event aggregator.
namespace Caliburn.Micro
{
    public interface IHandle
    {
    }
}
