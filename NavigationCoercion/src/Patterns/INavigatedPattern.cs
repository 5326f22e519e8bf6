/*
 * Fluent builder for a sequence of pages, oldest first, and the back-stack removal to run when a
 * frame's history matches it.
 */
namespace NavigationCoercion.Patterns
{
    public interface INavigatedPattern
    {
        INavigatedPattern ThenTo<TPage>();
        INavigatedPattern ThenOptionallyTo<TPage>();
        INavigatedPattern ThenToAnyPage();
        void RemoveEntriesFromBackStack(int count);
        void RemoveEntriesFromBackStackTill<TPage>();
    }
}
