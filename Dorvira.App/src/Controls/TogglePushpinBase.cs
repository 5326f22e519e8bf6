/*
 * Marker that switches between a closed pin image and an expanded control supplied by
 * CreateControl. A tap on a closed pin opens it, and a tap on an open one raises Selected with the
 * model. Setting IsOpened swaps the content and z-order, then raises Toggled. Both events start
 * with an empty handler, so raising them needs no null check.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Dorvira.Core;
using ClusteredMap;

namespace Dorvira.App.Controls
{
	public abstract class TogglePushpinBase : PushpinBase
	{
		private bool _isOpened;

		#region Events

		public event EventHandler<EventArgs<bool>> Toggled = delegate { };
		public event EventHandler<EventArgs<object>> Selected = delegate { };

		#endregion

		#region Properties

		public bool IsOpened
		{
			get { return _isOpened; }
			set
			{
				// The field must be set first, because SetOpenState checks IsOpened rather than
				// its flag argument.
				_isOpened = value;
				SetOpenState(value);
				// Raised on every set, even when the value does not change.
				Toggled(this, new EventArgs<bool>(value));
			}
		}

		#endregion

		protected TogglePushpinBase(IGeoLocatable model)
			: base(model)
		{
		}

		protected override void CreateInnerControls()
		{
			Content = new Grid
			          	{
			          		Children =
			          			{
			          				new Image
			          					{
			          						// The shadow sits centred at the bottom and is shifted
			          						// 5 pixels down behind the pin image.
			          						Source = new BitmapImage(new Uri("/Resources/Images/Pushpin_shadow.png", UriKind.Relative)),
			          						Stretch = Stretch.None,
			          						HorizontalAlignment = HorizontalAlignment.Center,
			          						VerticalAlignment = VerticalAlignment.Bottom,
			          						RenderTransform = new TranslateTransform {Y = 5}
			          					},
			          				new Image
			          					{
			          						Source = new BitmapImage(new Uri("/Resources/Images/Pushpin.png", UriKind.Relative)),
			          						Stretch = Stretch.None
			          					}
			          			}
			          	};
		}

		protected abstract FrameworkElement CreateControl();

		protected override void OnTap(GestureEventArgs e)
		{
			if (IsOpened)
			{
				Selected(this, new EventArgs<object>(Tag));
			}
			else
				IsOpened = true;
			// Marked handled so the tap is not passed on to the map underneath.
			e.Handled = true;
			base.OnTap(e);
		}

		private void SetOpenState(bool flag)
		{
			if (IsOpened)
			{
				// Z-index 1 puts the open marker above closed ones at 0 within a Canvas.
				Canvas.SetZIndex(this, 1);
				Content = CreateControl();
			}
			else
			{
				// Closing rebuilds the pin images from scratch in place of the expanded control.
				CreateInnerControls();
				Canvas.SetZIndex(this, 0);
			}
			UpdateLayout();
		}
	}
}
