// Stand-in for the Funq container's IRegistration<TService>, returned by Container.Register.
namespace Funq
{
    public interface IRegistration<TService> : IRegistration
    {
    }
}
