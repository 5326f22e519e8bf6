// Stand-in for Caliburn.Micro 1.x IEventAggregator: publish/subscribe between view models and services.
namespace Caliburn.Micro
{
    public interface IEventAggregator
    {
        void Subscribe(object instance);

        void Unsubscribe(object instance);

        void Publish(object message);
    }
}
