/*
 * Binds the buttons and menu items already on a phone application bar to a view model through
 * chained calls. The constructor takes lists of the bar's current buttons and menu items. First to
 * Fourth pick a button by its position, while MenuItem takes menu items in call order using a
 * running index. Each binding becomes a SetupButtonContainer, which hooks its events at once and
 * is kept in a list so that Dispose can unhook every binding.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using Microsoft.Phone.Shell;

namespace Dorvira.App.Controls.AppBarBind
{
	internal class FluentAppBar<T> : IFluentAppBar<T> where T : INotifyPropertyChanged
	{
		private readonly IApplicationBar _applicationBar;
		private readonly T _viewModel;
		private readonly List<IDisposable> _buttonContainers = new List<IDisposable>();
		/// <summary>
		/// Position of the next menu item MenuItem will bind; it advances by one per successful
		/// call.
		/// </summary>
		private int _menuItemIndex;
		private readonly List<IApplicationBarIconButton> _appBarButtons;
		private readonly List<IApplicationBarMenuItem> _appBarMenuItems;

		internal FluentAppBar(IApplicationBar applicationBar, T viewModel)
		{
			_applicationBar = applicationBar;
			_viewModel = viewModel;
			_menuItemIndex = 0;
			// ToList makes new lists at construction, so buttons or menu items added to the bar
			// later are not seen here. OfType keeps only entries that implement the interfaces.
			_appBarButtons = _applicationBar.Buttons.OfType<IApplicationBarIconButton>().ToList();
			_appBarMenuItems = _applicationBar.MenuItems.OfType<IApplicationBarMenuItem>().ToList();
		}

		public IFluentAppBar<T> First(Action<IApplicationBarIconButton, T> onClick,
									  Expression<Func<T, Boolean>> isEnabledProperty = null,
									  Action<IApplicationBarIconButton, T> isEnabledChanged = null,
									  Func<IApplicationBarIconButton, T, Uri> iconUri = null)
		{
			// Throws when the bar has fewer buttons than this position, before anything is hooked.
			if (_appBarButtons.Count == 0)
				throw new InvalidOperationException("First button not found");
			SetupButton(_appBarButtons[0], onClick, isEnabledProperty, isEnabledChanged);
			// Runs after the binding is set up; it does nothing when no iconUri function is given.
			ChangeIcon(_appBarButtons[0], iconUri);
			return this;
		}

		public IFluentAppBar<T> Second(Action<IApplicationBarIconButton, T> onClick,
									   Expression<Func<T, Boolean>> isEnabledProperty = null,
									   Action<IApplicationBarIconButton, T> isEnabledChanged = null,
									   Func<IApplicationBarIconButton, T, Uri> iconUri = null)
		{
			if (_appBarButtons.Count < 2)
				throw new InvalidOperationException("Second button not found");
			SetupButton(_appBarButtons[1], onClick, isEnabledProperty, isEnabledChanged);
			ChangeIcon(_appBarButtons[1], iconUri);
			return this;
		}

		public IFluentAppBar<T> Third(Action<IApplicationBarIconButton, T> onClick,
									  Expression<Func<T, Boolean>> isEnabledProperty = null,
									  Action<IApplicationBarIconButton, T> isEnabledChanged = null,
									  Func<IApplicationBarIconButton, T, Uri> iconUri = null)
		{
			if (_appBarButtons.Count < 3)
				throw new InvalidOperationException("Third button not found");
			SetupButton(_appBarButtons[2], onClick, isEnabledProperty, isEnabledChanged);
			ChangeIcon(_appBarButtons[2], iconUri);
			return this;
		}

		public IFluentAppBar<T> Fourth(Action<IApplicationBarIconButton, T> onClick,
									   Expression<Func<T, Boolean>> isEnabledProperty = null,
									   Action<IApplicationBarIconButton, T> isEnabledChanged = null,
									   Func<IApplicationBarIconButton, T, Uri> iconUri = null)
		{
			if (_appBarButtons.Count < 4)
				throw new InvalidOperationException("Fourth button not found");
			SetupButton(_appBarButtons[3], onClick, isEnabledProperty, isEnabledChanged);
			ChangeIcon(_appBarButtons[3], iconUri);
			return this;
		}

		public IFluentAppBar<T> MenuItem(Action<IApplicationBarMenuItem, T> onClick,
										 Expression<Func<T, Boolean>> isEnabledProperty = null,
										 Action<IApplicationBarMenuItem, T> isEnabledChanged = null)
		{
			// Example: with two menu items, a third MenuItem call finds index 2, and since 2 <= 2
			// it throws "menu item 2 not found".
			if (_appBarMenuItems.Count <= _menuItemIndex)
				throw new InvalidOperationException(string.Format("menu item {0} not found", _menuItemIndex));
			SetupButton(_appBarMenuItems[_menuItemIndex], onClick, isEnabledProperty, isEnabledChanged);
			// Advances only after setup succeeds, so a thrown call leaves the index unchanged.
			_menuItemIndex++;
			return this;
		}

		private void SetupButton<TButton>(TButton btn,
										  Action<TButton, T> onClick,
										  Expression<Func<T, Boolean>> isEnabledProperty = null,
										  Action<TButton, T> isEnabledChanged = null)
			where TButton : IApplicationBarMenuItem
		{
			// The container subscribes to click and property events in its constructor, so the
			// binding is live from here on. Keeping it in the list is what lets Dispose remove
			// those handlers.
			var container = new SetupButtonContainer<T, TButton>(btn, _viewModel, onClick, isEnabledProperty,
																 isEnabledChanged);
			_buttonContainers.Add(container);
		}

		private void ChangeIcon(IApplicationBarIconButton button, Func<IApplicationBarIconButton, T, Uri> iconUri)
		{
			if (iconUri == null)
				return;
			// The icon is computed once, at setup. Later view model changes do not recompute it.
			button.IconUri = iconUri(button, _viewModel);
		}

		public void Dispose()
		{
			foreach (var buttonContainer in _buttonContainers)
				buttonContainer.Dispose();
			// Resetting the index makes the next MenuItem call bind the first menu item again.
			_menuItemIndex = 0;
		}
	}
}
