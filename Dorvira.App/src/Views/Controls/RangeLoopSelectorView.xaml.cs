/*
 * Code-behind for a two-wheel range picker built on Telerik looping lists, FromLoop and ToLoop.
 * The two item sources feed the wheels, FromValue and ToValue hold the chosen items, and
 * TextExtractor supplies each row's text. Setting either source rebuilds both wheels, with From
 * set to the first item and To set to the last. When a wheel's index changes, its handler writes
 * the item at that index into the matching value. Setting a value moves the wheel to that item's
 * index.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections;
using Telerik.Windows.Controls;

namespace Dorvira.App.Views.Controls
{
	public partial class RangeLoopSelectorView
	{
		public static readonly DependencyProperty FromItemsSourceProperty =
			DependencyProperty.Register("FromItemsSource", typeof (IList), typeof (RangeLoopSelectorView), new PropertyMetadata(null, ItemsSourceChanged));

		public static readonly DependencyProperty ToItemsSourceProperty =
			DependencyProperty.Register("ToItemsSource", typeof(IList), typeof(RangeLoopSelectorView), new PropertyMetadata(null, ItemsSourceChanged));

		public static readonly DependencyProperty FromValueProperty =
			DependencyProperty.Register("FromValue", typeof(object), typeof(RangeLoopSelectorView), new PropertyMetadata(null, ValueChangedCallback));

		public static readonly DependencyProperty ToValueProperty =
			DependencyProperty.Register("ToValue", typeof(object), typeof(RangeLoopSelectorView), new PropertyMetadata(null, ValueChangedCallback));

		public static readonly DependencyProperty TextExtractorProperty =
			DependencyProperty.Register("TextExtractor", typeof (ITextExtractor), typeof (RangeLoopSelectorView), new PropertyMetadata(null));

		private static void ItemsSourceChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
		{
			var view = (RangeLoopSelectorView) dependencyObject;

			// Both wheels are rebuilt whenever either source changes, so changing ToItemsSource
			// also resets the From wheel to index 0.
			view.UpdateFromSource();
			view.UpdateToSource();
		}

		private static void ValueChangedCallback(DependencyObject sender, DependencyPropertyChangedEventArgs e)
		{
			var view = (RangeLoopSelectorView)sender;
			view.UpdateSelectedIndicies();
		}

		public ITextExtractor TextExtractor
		{
			get { return (ITextExtractor)GetValue(TextExtractorProperty); }
			set { SetValue(TextExtractorProperty, value); }
		}

		public IList FromItemsSource
		{
			get { return (IList) GetValue(FromItemsSourceProperty); }
			set { SetValue(FromItemsSourceProperty, value); }
		}

		public IList ToItemsSource
		{
			get { return (IList)GetValue(ToItemsSourceProperty); }
			set { SetValue(ToItemsSourceProperty, value); }
		}

		public object ToValue
		{
			get { return GetValue(ToValueProperty); }
			set { SetValue(ToValueProperty, value); }
		}

		public object FromValue
		{
			get { return GetValue(FromValueProperty); }
			set { SetValue(FromValueProperty, value); }
		}

		public RangeLoopSelectorView()
		{
			InitializeComponent();
		}

		private void UpdateFromSource()
		{
			if (FromItemsSource != null)
			{
				// The data source holds only a row count. Row text is filled on demand through
				// ItemUpdated, which reads the FromItemsSource property at that moment and indexes
				// into it.
				var source = new LoopingListDataSource(FromItemsSource.Count);
				source.ItemUpdated += (object sender, LoopingListDataItemEventArgs args) => OnItemTextRequired(args, FromItemsSource);
				FromLoop.DataSource = source;
				// Selecting index 0 makes the first item the default lower bound.
				FromLoop.SelectedIndex = 0;
			}
		}

		private void OnItemTextRequired(LoopingListDataItemEventArgs e, IList list)
		{
			var item = list[e.Index];
			// TextExtractor has to be set by the time rows are drawn, because it is read for each
			// row.
			e.Item.Text = TextExtractor.GetDisplayText(item);
		}

		private void UpdateToSource()
		{
			if (ToItemsSource != null)
			{
				var source = new LoopingListDataSource(ToItemsSource.Count);
				source.ItemUpdated += (object sender, LoopingListDataItemEventArgs args) => OnItemTextRequired(args, ToItemsSource);
				ToLoop.DataSource = source;
				// The To wheel starts on the last item, so the default range spans the whole list.
				// For example, with 5 items it starts at index 4.
				ToLoop.SelectedIndex = ToItemsSource.Count - 1;
			}
		}

		private void FromLoop_OnSelectedIndexChanged(object sender, EventArgs e)
		{
			// An index of -1 means no selection, so the previous FromValue is kept rather than
			// indexing with -1.
			if (FromLoop.SelectedIndex != -1)
			{
				FromValue = FromItemsSource[FromLoop.SelectedIndex];
			}
		}

		private void ToLoop_OnSelectedIndexChanged(object sender, EventArgs e)
		{
			// The same -1 check keeps ToValue unchanged when the To wheel has no selection.
			if (ToLoop.SelectedIndex != -1)
			{
				ToValue = ToItemsSource[ToLoop.SelectedIndex];
			}
		}

		private void UpdateSelectedIndicies()
		{
			// A wheel whose source is not set yet is left alone. A value missing from its source
			// gives -1 and leaves that wheel unselected.
			if (FromItemsSource != null)
				FromLoop.SelectedIndex = FromItemsSource.IndexOf(FromValue);
			if (ToItemsSource != null)
				ToLoop.SelectedIndex = ToItemsSource.IndexOf(ToValue);
		}
		
		/// <summary>
		/// Text supplied to the view: GetDisplayText labels one row, and GetPairDisplayText
		/// combines a from/to pair into a single label.
		/// </summary>
		public interface ITextExtractor
		{
			string GetDisplayText(object o);
			string GetPairDisplayText(object o1, object o2);
		}
	}
}
