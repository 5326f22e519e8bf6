/*
 * A two-step popup picker that shows a region list first, then, for a region that has children, a
 * city list taken from Items. The chosen region goes into SelectedRegion and the chosen city into
 * the inherited _selectedItem. When the popup opens it takes the ApplicationBar value. Only one
 * ItemSelector is shown at a time, held in _currentSelector and tagged by _state. The change
 * callbacks for Regions and Items push new lists into it only when it shows that kind of list.
 * Going back from the city list rebuilds the region list.
 */
using System;
using System.Windows;
using Dorvira.AppServices.DataModels;
using Dorvira.DomainEntities;
using Telerik.Windows.Controls;
using Dorvira.AppServices.Controllers;

namespace Dorvira.App.Controls.Selectors
{
	public class CitySelector : PopupSelector<ListItemDataModel<CityOrRegion>>
	{
		public static readonly DependencyProperty RegionsProperty =
			DependencyProperty.Register("Regions",
			typeof(System.Collections.Generic.IList<ListItemDataModel<CityOrRegion>>),
			typeof(CitySelector),
			new PropertyMetadata(null, PropertyChangedCallback));

		public static readonly DependencyProperty SelectedRegionProperty =
			DependencyProperty.Register("SelectedRegion",
			typeof(ListItemDataModel<CityOrRegion>),
			typeof(CitySelector),
			new PropertyMetadata(null));

		public static readonly DependencyProperty ApplicationBarProperty =
			DependencyProperty.Register("ApplicationBar",
			typeof(ApplicationBarInfo),
			typeof(CitySelector),
			new PropertyMetadata(null));

		public static readonly DependencyProperty ListMarginProperty =
			DependencyProperty.Register("ListMargin", typeof(Thickness), typeof(CitySelector), new PropertyMetadata(new Thickness(0)));

		/// <summary>
		/// Starting with an empty handler lets the event be raised without a null check.
		/// </summary>
		public event Action<string> RegionSelected = regionId => { };

		/// <summary>
		/// Both fields are always set together, so _state tells which list _currentSelector is
		/// showing.
		/// </summary>
		ItemSelector _currentSelector;
		CitySelectorState _state;
		/// <summary>
		/// Holds the region picked in the current pass, so OnCitySelected can commit it along with
		/// the city.
		/// </summary>
		ListItemDataModel<CityOrRegion> _selectedRegion;

		enum CitySelectorState
		{
			Cities,
			Regions
		}

		private static void PropertyChangedCallback(DependencyObject dependencyObject,
			DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
		{
			var citySelector = (CitySelector)dependencyObject;

			// Only a region list that is already shown takes the new regions and needs its highlight
			// refreshed. A shown city list keeps its cities, and the next list reads the values when
			// it is built.
			if (citySelector._currentSelector != null && citySelector._state == CitySelectorState.Regions)
			{
				citySelector._currentSelector.Items = (System.Collections.Generic.IEnumerable<ListItemDataModel<CityOrRegion>>)dependencyPropertyChangedEventArgs.NewValue;
				citySelector._currentSelector.RefreshSelection(citySelector.SelectedRegion);
			}
		}

		public Thickness ListMargin
		{
			get { return (Thickness)GetValue(ListMarginProperty); }
			set { SetValue(ListMarginProperty, value); }
		}

		public CitySelector()
		{
			Opened += OnOpened;
		}

		void OnOpened(object sender, EventArgs eventArgs)
		{
			// This runs on every open, so a changed ApplicationBar is used the next time the popup
			// opens.
			_popup.ApplicationBarInfo = ApplicationBar;
		}

		public ListItemDataModel<CityOrRegion> SelectedRegion
		{
			get { return (ListItemDataModel<CityOrRegion>)GetValue(SelectedRegionProperty); }
			set { SetValue(SelectedRegionProperty, value); }
		}

		public System.Collections.Generic.IList<ListItemDataModel<CityOrRegion>> Regions
		{
			get { return (System.Collections.Generic.IList<ListItemDataModel<CityOrRegion>>)GetValue(RegionsProperty); }
			set { SetValue(RegionsProperty, value); }
		}

		public ApplicationBarInfo ApplicationBar
		{
			get { return (ApplicationBarInfo)GetValue(ApplicationBarProperty); }
			set { SetValue(ApplicationBarProperty, value); }
		}

		private void OnRegionSelected(object sender, ItemSelector.ItemSelectedEventArgs e)
		{
			_selectedRegion = (ListItemDataModel<CityOrRegion>) e.Item;
			SelectedRegion = _selectedRegion;

			// Picking the AllRussia entry or a region with no children ends the choice with no
			// city: the city is cleared and the popup closes. For any other region, RegionSelected
			// is raised with its Id before the city list is built from Items.
			if (_selectedRegion.Data.Id == LocationController.AllRussia.Id || !_selectedRegion.Data.HasChildren)
			{
				_selectedItem = null;
				ApplyState(SelectorState.ClosedAlready);
				return;
			}
			RegionSelected(_selectedRegion.Data.Id);					

			_state = CitySelectorState.Cities;
			// The city list starts with the current SelectedItem highlighted.
			_currentSelector = new ItemSelector(Items, Title, OnCitySelected, SelectedItem, ItemTemplate)
			                   	{
			                   		Margin = ListMargin
			                   	};
			_popup.Content = _currentSelector;
		}

		private void OnCitySelected(object sender, ItemSelector.ItemSelectedEventArgs e)
		{
			SelectedRegion = _selectedRegion;
			_selectedItem = (ListItemDataModel<CityOrRegion>)e.Item;
			ApplyState(SelectorState.ClosedAlready);
		}

		protected override void OnItemsChanged(System.Collections.Generic.IEnumerable<ListItemDataModel<CityOrRegion>> newValue)
		{
			base.OnItemsChanged(newValue);
			// If no city list is shown, nothing needs updating: a shown region list keeps its regions,
			// and the next city list is built from Items directly.
			if (_currentSelector != null && _state == CitySelectorState.Cities)
			{
				_currentSelector.Items = newValue;
				_currentSelector.RefreshSelection(SelectedItem);
			}
		}
		
		protected override void OnContentState()
		{
			ShowTopLevelSelector();
		}

		/// <summary>
		/// From the city list this returns to the region list and reports the back step as handled.
		/// From the region list it returns false.
		/// </summary>
		protected override bool TryGoBack()
		{
			if (_state == CitySelectorState.Regions)
				return false;
			ShowTopLevelSelector();
			return true;
		}

		private void ShowTopLevelSelector()
		{
			_state = CitySelectorState.Regions;
			// The region list uses a fixed title and highlights SelectedRegion, and it resets
			// _state so later Regions changes reach this list.
			_currentSelector = new ItemSelector(Regions, "ВЫБЕРИТЕ РЕГИОН",
			                                    OnRegionSelected, SelectedRegion, ItemTemplate)
			                   	{
			                   		Margin = ListMargin
			                   	};
			_popup.Content = _currentSelector;
		}
	}
}
