// Stand-in for Caliburn.Micro 1.x IViewAware: a view model told which view shows it.
namespace Caliburn.Micro
{
    public interface IViewAware
    {
        void AttachView(object view);

        object GetView();
    }
}
