/*
 * Declares a chainable builder for a phone application bar. It attaches click handlers, optional
 * enabled-state expressions and optional icon selectors to icon buttons through First to Fourth,
 * and to menu items through MenuItem. Each call returns the builder so the calls can be chained,
 * and the builder is disposable.
 */
using System;
using System.Linq.Expressions;
using Microsoft.Phone.Shell;

namespace Dorvira.App.Controls.AppBarBind
{

    public interface IFluentAppBar<T> : IDisposable
    {

        /// <summary>
        /// Every callback receives the button and the view model of type T. isEnabledProperty is an
        /// expression tree rather than a delegate, so it can be inspected as well as evaluated.
        /// NewAdPage passes vm =&gt; vm.CanProceedWithAdSubmission. All parameters but onClick
        /// default to null.
        /// </summary>
        IFluentAppBar<T> First(Action<IApplicationBarIconButton, T> onClick, Expression<Func<T, bool>> isEnabledProperty = null, Action<IApplicationBarIconButton, T> isEnabledChanged = null, Func<IApplicationBarIconButton, T, Uri> iconUri = null);

        IFluentAppBar<T> Second(Action<IApplicationBarIconButton, T> onClick, Expression<Func<T, bool>> isEnabledProperty = null, Action<IApplicationBarIconButton, T> isEnabledChanged = null, Func<IApplicationBarIconButton, T, Uri> iconUri = null);

        IFluentAppBar<T> Third(Action<IApplicationBarIconButton, T> onClick, Expression<Func<T, bool>> isEnabledProperty = null, Action<IApplicationBarIconButton, T> isEnabledChanged = null, Func<IApplicationBarIconButton, T, Uri> iconUri = null);

        IFluentAppBar<T> Fourth(Action<IApplicationBarIconButton, T> onClick, Expression<Func<T, bool>> isEnabledProperty = null,Action<IApplicationBarIconButton, T> isEnabledChanged = null, Func<IApplicationBarIconButton, T, Uri> iconUri = null);

        /// <summary>
        /// Unlike the button methods, this takes no icon selector.
        /// </summary>
        IFluentAppBar<T> MenuItem(Action<IApplicationBarMenuItem, T> onClick, Expression<Func<T, bool>> isEnabledProperty = null, Action<IApplicationBarMenuItem, T> isEnabledChanged = null);
    }
}
