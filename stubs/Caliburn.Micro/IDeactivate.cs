// Stand-in for Caliburn.Micro 1.x IDeactivate: leaving a screen, for a while or for good (close).
namespace Caliburn.Micro
{
    public interface IDeactivate
    {
        void Deactivate(bool close);
    }
}
