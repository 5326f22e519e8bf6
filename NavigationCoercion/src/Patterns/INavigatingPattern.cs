/*
 * Fluent builder that picks a redirect, optionally conditional, for navigation toward one page.
 */
namespace NavigationCoercion.Patterns
{
    using System;

    public interface INavigatingPattern
    {
        void RedirectTo<T>();
        void RedirectWithReturnUri<T>(string paramKey);
        INavigatingPattern If(Func<bool> func);
    }
}
