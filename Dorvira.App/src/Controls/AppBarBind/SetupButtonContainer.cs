/*
 * Connects one app bar button or menu item to a view model. Each click invokes the callback with
 * the button and the view model. When an enabled-property expression is given, its value sets the
 * button's enabled state, first at construction and again whenever the view model raises
 * PropertyChanged for that property's name. Dispose removes both handlers.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using Caliburn.Micro;
using Microsoft.Phone.Shell;

namespace Dorvira.App.Controls.AppBarBind
{
	internal class SetupButtonContainer<T, TButton> : IDisposable
		where T : INotifyPropertyChanged
		where TButton : IApplicationBarMenuItem
	{
		private readonly T _viewModel;
		private readonly Action<TButton, T> _onClick;
		private readonly string _propertyName;
		private readonly Action<TButton, T> _isEnabledChanged;
		private readonly TButton _button;
		private readonly Func<T, bool> _getEnabled;

		public SetupButtonContainer(TButton button,
									T viewModel,
									Action<TButton, T> onClick,
									Expression<Func<T, Boolean>> isEnabledProperty = null,
									Action<TButton, T> isEnabledChanged = null)
		{
			_button = button;
			_viewModel = viewModel;
			_onClick = onClick;
			_isEnabledChanged = isEnabledChanged;
			if (isEnabledProperty != null)
			{
				// The member name is used to match PropertyChanged events. The compiled delegate
				// reads the current value.
				_propertyName = isEnabledProperty.GetMemberInfo().Name;
				_getEnabled = isEnabledProperty.Compile();
				// Applies the state once right away, so the button matches the view model before
				// any change event arrives.
				ChangeButtonState();
				_viewModel.PropertyChanged += ViewModelOnPropertyChanged;
			}
			button.Click += ButtonOnClick;
		}

		private void ViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
		{
			// Events for other names, including a null or empty name, are ignored.
			if (propertyChangedEventArgs.PropertyName != _propertyName)
				return;
			ChangeButtonState();
		}

		private void ButtonOnClick(object sender, EventArgs eventArgs)
		{
			_onClick(_button, _viewModel);
		}

		private void ChangeButtonState()
		{
			var isEnabled = _getEnabled(_viewModel);
			// If an isEnabledChanged callback is supplied, the computed value is not written to
			// the button; the callback decides what to do.
			if (_isEnabledChanged == null)
			{
				_button.IsEnabled = isEnabled;
				return;
			}
			_isEnabledChanged(_button, _viewModel);
		}

		public void Dispose()
		{
			_button.Click -= ButtonOnClick;
			// Removing a handler that was never added, as when no enabled expression was given,
			// has no effect.
			_viewModel.PropertyChanged -= ViewModelOnPropertyChanged;
		}
	}
}
