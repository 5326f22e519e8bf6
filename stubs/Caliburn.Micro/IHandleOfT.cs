// Stand-in for Caliburn.Micro 1.x IHandle<TMessage>: receives each published message of that type.
namespace Caliburn.Micro
{
    public interface IHandle<TMessage> : IHandle
    {
        void Handle(TMessage message);
    }
}
