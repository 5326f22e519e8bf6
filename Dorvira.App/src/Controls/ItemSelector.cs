/*
 * A titled, full-page item picker that shows `Items` through `ItemTemplate` in a list box and
 * reports the tapped item through `ItemSelected`. The main constructor fills every property,
 * preselects an item and hooks the list box's `ItemPreselected` event so the title folds away as
 * soon as an item is chosen. When the item is tapped, the list box's selection is copied into
 * `SelectedItem` and then raised to subscribers. `PlayCloseAnimation` folds the title and the list
 * together and runs the callback once the list's animation has finished.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Media.Animation;
using System.Windows.Media;
using Microsoft.Phone.Controls;

namespace Dorvira.App.Controls
{
	public partial class ItemSelector : UserControl
	{
		/// <summary>
		/// Starts with an empty handler, so it can be raised without a null check even when nobody
		/// has subscribed.
		/// </summary>
		public event EventHandler<ItemSelectedEventArgs> ItemSelected = (sender, e) => { };

		public ItemSelector()
		{
			InitializeComponent();

			// Bindings in the layout resolve against this control's own dependency properties.
			LayoutRoot.DataContext = this;
		}

		public ItemSelector(IEnumerable items, string title, EventHandler<ItemSelectedEventArgs> onItemSelected, object selectedItem, DataTemplate itemTemplate)
			: this()
		{
			Items = items;
			RefreshSelection(selectedItem);
			Title = title;
			ItemSelected += onItemSelected;
			ItemTemplate = itemTemplate;
			ListBox.ItemPreselected += PlayTitleCloseAnimation;
		}

		/// <summary>
		/// Changes only the list box's selection; `SelectedItem` is left alone until the next tap.
		/// </summary>
		public void RefreshSelection(object selectedItem)
		{
			ListBox.SelectedItem = selectedItem;
		}

		public DataTemplate ItemTemplate
		{
			get { return (DataTemplate)GetValue(ItemTemplateProperty); }
			set { SetValue(ItemTemplateProperty, value); }
		}

		public static readonly DependencyProperty ItemTemplateProperty = DependencyProperty.Register("ItemTemplate", typeof(DataTemplate), typeof(ItemSelector), new PropertyMetadata(null));

		public object SelectedItem
		{
			get { return GetValue(SelectedItemProperty); }
			set { SetValue(SelectedItemProperty, value); }
		}

		public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register("SelectedItem", typeof(object), typeof(ItemSelector), new PropertyMetadata(null));

		public string Title
		{
			get { return (string)GetValue(TitleProperty); }
			set { SetValue(TitleProperty, value); }
		}

		public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(ItemSelector), new PropertyMetadata(null));

		public IEnumerable Items
		{
			get { return (IEnumerable)GetValue(ItemsProperty); }
			set { SetValue(ItemsProperty, value); }
		}

		public static readonly DependencyProperty ItemsProperty = DependencyProperty.Register("Items", typeof(IEnumerable), typeof(ItemSelector), new PropertyMetadata(null));

		public void PlayCloseAnimation(Action callback)
		{
			PlayTitleCloseAnimation();
			ListBox.PlayCloseAnimation(callback);
		}

		/// <summary>
		/// Runs once, before the first `ItemSelector` is used, and registers list box items with
		/// Telerik's interaction effect manager so they can receive its effects.
		/// </summary>
		static ItemSelector()
		{
			Telerik.Windows.Controls.InteractionEffectManager.AllowedTypes.Add(typeof(Telerik.Windows.Controls.RadDataBoundListBoxItem));
		}

		private void ListBox_OnItemTap(object sender, Telerik.Windows.Controls.ListBoxItemTapEventArgs e)
		{
			// Reads the selection on a later dispatcher pass rather than inside the tap handler,
			// then publishes it both to `SelectedItem` and to `ItemSelected`.
			Dispatcher.BeginInvoke(() =>
			{
				var item = ListBox.SelectedItem;
				SelectedItem = item;
				ItemSelected(this, new ItemSelectedEventArgs(item));
			});
		}

		private void PlayTitleCloseAnimation()
		{
			var sb = CreateCloseStoryboard(ApplicationTitle);
			sb.Begin();
		}

		/// <summary>
		/// Folds the element away by rotating it around its X axis from 0 to 90 degrees in 0.2 s,
		/// with no start delay. A projection is created only when the element has none, so an
		/// existing projection is reused.
		/// </summary>
		private static Storyboard CreateCloseStoryboard(UIElement container)
		{
			if (container.Projection == null)
				container.Projection = new PlaneProjection();

			var sb = new Storyboard();
			var delay = TimeSpan.Zero;

			sb.Children.Add(new DoubleAnimation
			{
				From = 0,
				To = 90,
				Duration = new Duration(TimeSpan.FromSeconds(0.2)),
				BeginTime = delay
			});

			Storyboard.SetTarget(sb, container);
			Storyboard.SetTargetProperty(sb, new PropertyPath("(FrameworkElement.Projection).(PlaneProjection.RotationX)"));

			return sb;
		}

		public class ItemSelectedEventArgs : EventArgs
		{
			public ItemSelectedEventArgs(object item)
			{
				this.Item = item;
			}

			public object Item { get; private set; }
		}
	}
}
