// Stand-in for the Funq container's IRegistration: the reuse setting of one registration.
namespace Funq
{
    public interface IRegistration
    {
        void ReusedWithin(ReuseScope scope);
    }
}
