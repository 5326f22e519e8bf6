/*
 * Keeps a region, city and metro-station selection for a picker, with optional "not set"
 * placeholder entries at the top of each list. Regions load once, from the constructor; cities
 * load per region on request; metro stations reload whenever the selected city or region changes.
 * Each async load checks, after its await, that the selection or region it started for is still
 * current, and drops its result if not. Location detection asks the user to confirm the detected
 * place, then sets region and city and raises Close.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Dorvira.AppServices.Controllers;
using Dorvira.DomainEntities;
using Dorvira.DomainLogic;
using Dorvira.Localization;
using Microsoft.Xna.Framework.GamerServices;
using Caliburn.Micro;


namespace Dorvira.AppServices.DataModels
{
	public class CityInfoDataModel : PropertyChangedBase, IInitRequired
	{
		private readonly IDorviraDataProvider _dataProvider;
		private readonly ISettings _settings;
		private readonly ILocationController _locationController;
		private readonly OverlayBusyIndicator _busyIndicator;
		private readonly CityDetectionDataModel _detectionDataModel;
		private readonly bool _allowNoSelectionOfRegion;
		private readonly bool _allowNoSelectionOfCity;
		private readonly bool _loadMetro;
		/// <summary>
		/// Placeholder with no data, inserted at index 0 of every metro list.
		/// </summary>
		private readonly ListItemDataModel<Metro> _notSelectedMetro = new ListItemDataModel<Metro>(null, UIStrings.Filter_ResultNotSet, "Метро");

		/// <summary>
		/// Unlike the city placeholder, this one carries LocationController.AllRussia as data, so
		/// selecting it goes through LoadMetroAsync instead of the branch that clears the metro
		/// list.
		/// </summary>
		private readonly ListItemDataModel<CityOrRegion> _notSelectedRegion = new ListItemDataModel<CityOrRegion>(LocationController.AllRussia, "Вся Россия", "Вся Россия");
		private readonly ListItemDataModel<CityOrRegion> _notSelectedCity = new ListItemDataModel<CityOrRegion>(null, UIStrings.Filter_ResultNotSet, "Город");
		private List<ListItemDataModel<Metro>> _metroStations;
		private List<ListItemDataModel<CityOrRegion>> _regions;
		private List<ListItemDataModel<CityOrRegion>> _cities;
		private ListItemDataModel<Metro> _selectedMetro;
		private ListItemDataModel<CityOrRegion> _selectedRegion;
		private ListItemDataModel<CityOrRegion> _selectedCity;
		/// <summary>
		/// Replaced on each DetectCity call; null until the first one, which OnCitySelectorClosed
		/// relies on.
		/// </summary>
		private CancellationTokenSource _cancellationToken;
		private string _citiesRegionId;
		/// <summary>
		/// Records which selection the current metro list came from. Clearing the other selection
		/// then leaves the list in place: with region metro loaded, setting the city placeholder
		/// keeps the stations.
		/// </summary>
		private CityRegionEnum _metroAssociation;

		/// <summary>
		/// Each event starts with an empty handler, so raising it with no subscribers doesn't
		/// throw.
		/// </summary>
		public event Action<CityOrRegion> CitySelected = city => { };

		public event Action<CityOrRegion> RegionSelected = region => { };

		public event Action Close = () => { };

		public CityInfoDataModel(IDorviraDataProvider dataProvider, ISettings settings, ILocationController locationController, 
			OverlayBusyIndicator busyIndicator, CityDetectionDataModel detectionDataModel,
			bool allowNoSelectionOfRegion, bool allowNoSelectionOfCity, bool loadMetro, string emptyText = null)
		{
			_dataProvider = dataProvider;
			_settings = settings;
			_locationController = locationController;
			_busyIndicator = busyIndicator;
			_detectionDataModel = detectionDataModel;
			_allowNoSelectionOfRegion = allowNoSelectionOfRegion;
			_allowNoSelectionOfCity = allowNoSelectionOfCity;
			_loadMetro = loadMetro;

			// One text replaces the picker label of both the city and the region placeholder.
			if (emptyText != null)
			{
				_notSelectedCity.LabelOnPicker = emptyText;
				_notSelectedRegion.LabelOnPicker = emptyText;
			}

			// Set before any other assignment, so this counts as the first value and raises no
			// CitySelected.
			SelectedCity = _notSelectedCity;
			// Fire-and-forget; Regions stays null until GetRegions completes.
			LoadRegionsAsync();
		}

		private async void LoadRegionsAsync()
		{
			List<CityOrRegion> regions = await _dataProvider.GetRegions();
			List<ListItemDataModel<CityOrRegion>> regionsWrappers = regions.Select(r => new ListItemDataModel<CityOrRegion>(r, r.Name, null)).ToList();
			if (_allowNoSelectionOfRegion)
			{
				regionsWrappers.Insert(0, _notSelectedRegion);
			}
			Regions = regionsWrappers;
		}

		public bool IsRegionAsCity
		{
			// A region with no children stands in for a city; IsCitySet depends on this.
			get { return SelectedRegion != null && SelectedRegion.Data != null && !SelectedRegion.Data.HasChildren; }
		}

		public List<ListItemDataModel<CityOrRegion>> Regions
		{
			get { return _regions; }
			set
			{
				_regions = value;
				NotifyOfPropertyChange(() => Regions);
			}
		}

		public List<ListItemDataModel<CityOrRegion>> Cities
		{
			get { return _cities; }
			set
			{
				_cities = value;
				NotifyOfPropertyChange(() => Cities);
			}
		}

		public ListItemDataModel<CityOrRegion> SelectedCity
		{
			get { return _selectedCity; }
			set
			{
				// isFirstValue is true only when no city was set before, so the first assignment
				// (from the constructor) raises no CitySelected; every later assignment raises it,
				// even when the same item is assigned again.
				bool isFirstValue = _selectedCity == null;
				_selectedCity = value;
				NotifyOfPropertyChange(() => SelectedCity);
				if(value != null && value.Data != null)
				{
					LoadMetroAsync(value.Data, false);
				}
				else if (_metroAssociation == CityRegionEnum.City)
				{
					MetroStations = null;
				}
				if (!isFirstValue)
				{
					CitySelected((CityOrRegion)SelectedCity);
				}
			}
		}

		public ListItemDataModel<CityOrRegion> SelectedRegion
		{
			get { return _selectedRegion; }
			set
			{
				// A null is ignored, so the previous region stays selected, as when SelectCity is
				// called without a region.
				if (value == null)
				{
					return;
				}
				// As with SelectedCity, only the first assignment raises no RegionSelected.
				bool isFirstValue = _selectedRegion == null;
				_selectedRegion = value;
				NotifyOfPropertyChange(() => SelectedRegion);
				if (value.Data != null)
				{
					LoadMetroAsync(value.Data, true);
				}
				else if (_metroAssociation == CityRegionEnum.Region)
				{
					MetroStations = null;
				}
				if (!isFirstValue)
				{
					RegionSelected((CityOrRegion)value);
				}
			}
		}

		public List<ListItemDataModel<Metro>> MetroStations
		{
			get { return _metroStations; }
			set
			{
				if (value == null)
				{
					// Any null, from either selection, resets the association, so the next
					// non-null list records its own owner.
					_metroAssociation = CityRegionEnum.None;
				}
				_metroStations = value;
				NotifyOfPropertyChange(() => MetroStations);
			}
		}

		public ListItemDataModel<Metro> SelectedMetro
		{
			get { return _selectedMetro; }
			set
			{
				_selectedMetro = value;
				NotifyOfPropertyChange(() => SelectedMetro);
			}
		}

		private async void LoadMetroAsync(CityOrRegion location, bool isRegion)
		{
			// Without metro loading, MetroStations is never set here and stays as it was.
			if (!_loadMetro)
			{
				return;
			}
			// A null or false HasMetro clears the list whichever selection currently owns it.
			if (location.HasMetro.HasValue && location.HasMetro.Value)
			{
				List<Metro> metro = await _dataProvider.GetMetros(location.Id);
				List<ListItemDataModel<Metro>> metroWrappers = metro.Select(m => new ListItemDataModel<Metro>(m, m.Name, null)).ToList();
				metroWrappers.Insert(0, _notSelectedMetro);
				if(isRegion)
				{
					// After the await the user may have picked another region; the list is applied
					// only if the selection still holds the location this load began for.
					if(SelectedRegion != null && SelectedRegion.Data == location)
					{
						_metroAssociation = CityRegionEnum.Region;
						MetroStations = metroWrappers;
					}
				}
				else
				{
					if (SelectedCity != null && SelectedCity.Data == location)
					{
						_metroAssociation = CityRegionEnum.City;
						MetroStations = metroWrappers;
					}
				}
					
			}
			else
			{
				MetroStations = null;
			}
		}

		public async Task LoadCitiesAsync(string id)
		{
			// The list is emptied at once so the old region's cities aren't shown while the new
			// ones load.
			Cities = new List<ListItemDataModel<CityOrRegion>>();
			// Holds the id of the latest request; the check after the await compares against it.
			_citiesRegionId = id;
			List<CityOrRegion> cities = await _dataProvider.GetCities(id);
			// A load overtaken by one for another region is dropped, so its cities don't replace
			// the later region's.
			if (_citiesRegionId != id)
			{
				return;
			}
			List<ListItemDataModel<CityOrRegion>> citiesWrappers = cities.Select(c => new ListItemDataModel<CityOrRegion>(c, c.Name, null)).ToList();
			if (_allowNoSelectionOfCity)
			{
				citiesWrappers.Insert(0, _notSelectedCity);
			}
			Cities = citiesWrappers;
		}

		public bool IsInitializedAndLoaded { get; private set; }

		public bool IsCitySet
		{
			get
			{
				if (IsRegionAsCity)
				{
					return true;
				}
				return SelectedCity != null && SelectedCity.Data != null && !string.IsNullOrEmpty(SelectedCity.Data.Id);
			}
		}

		/// <summary>
		/// City is assigned before region, so CitySelected is raised before RegionSelected.
		/// </summary>
		public void SelectCity(CityOrRegion city, CityOrRegion region = null)
		{
			if (city != null)
			{
				SelectedCity = new ListItemDataModel<CityOrRegion>(city, city.Name, null);
			}
			else
			{
				SelectedCity = null;
			}

			if (region != null)
			{
				SelectedRegion = new ListItemDataModel<CityOrRegion>(region, region.Name, null);
			}
			else
			{
				SelectedRegion = null;
			}
		}

		public void SelectMetro(Metro metro)
		{
			SelectedMetro = new ListItemDataModel<Metro>(metro, metro.Name, null);
		}

		public bool CanUseLocation
		{
			get { return _settings.CanUseLocation; }
		}

		public void DetectCity()
		{
			// The continuation is tied to a token that OnCitySelectorClosed cancels; a cancelled
			// continuation never runs, so that method also stops the busy indicator itself.
			Task<CityRegionPair> detection = _detectionDataModel.Detect();
			_cancellationToken = new CancellationTokenSource();
			detection.ContinueWith(CityDetected, _cancellationToken.Token);
			_busyIndicator.StartWork();
		}

		private void CityDetected(Task<CityRegionPair> task)
		{
			// Runs first so the indicator stops on every path, including cancellation and failure.
			_busyIndicator.StopWork();
			if (task.IsCanceled)
			{
				return;
			}
			// A failed request (no connection, say) is thrown on the UI thread, where the app's
			// handler tells the user, as for any other request.
			if (task.IsFaulted)
			{
				Deployment.Current.Dispatcher.BeginInvoke(() => { throw task.Exception.InnerException; });
				return;
			}
			CityRegionPair location = task.Result;
			if (location != null)
			{
				// Closing the selector after detection finished but before this point still
				// suppresses the confirmation prompt.
				if (_cancellationToken.IsCancellationRequested)
				{
					return;
				}

				// Two buttons with the first as default; EndShowMessageBox returns the pressed
				// index, or null when the box is dismissed without a choice.
				Guide.BeginShowMessageBox(UIStrings.LocationDetectionPage_LocationTitle,
										  UIStrings.LocationDetectionPage_CityMessage(_locationController.GetMostDetailedName(location.Region, location.City)),
										  new[] { UIStrings.LocationDetectionPage_Yes, UIStrings.LocationDetectionPage_No },
										  0,
										  MessageBoxIcon.None,
										  ar =>
										  {
											  int? result = Guide.EndShowMessageBox(ar);
											  if (result != null && result == 0)
											  {
												  // The message-box callback is not on the UI thread,
												  // so bound properties are changed through the
												  // dispatcher.
												  Deployment.Current.Dispatcher.BeginInvoke(() =>
												  {
													  CityOrRegion region = location.Region;
													  CityOrRegion city = location.City;
													  // Region is set before city, so RegionSelected fires
													  // first and CitySelected last; a detected result
													  // without a city leaves the earlier city selection
													  // unchanged.
													  SelectedRegion = new ListItemDataModel<CityOrRegion>(region, region.Name, null);
													  if (city != null)
													  {
														  SelectedCity = new ListItemDataModel<CityOrRegion>(city, city.Name, null);
													  }
													  // Raised only after the user confirms and the
													  // selection is applied; declining or dismissing
													  // leaves the selector open.
													  Close();
												  });
											  }
										  }, null);
			}
			else
			{
				// A null detection result means no place was found; the user is told through a
				// message box on the UI thread.
				Deployment.Current.Dispatcher.BeginInvoke(() => MessageBox.Show(UIStrings.CityInfo_GpsError, "Внимание", MessageBoxButton.OK));
			}
		}

		public void OnCitySelectorClosing()
		{
		}

		public void OnCitySelectorClosed()
		{
			// Null until DetectCity has run once, so there is nothing to cancel.
			if (_cancellationToken == null)
			{
				return;
			}
			_cancellationToken.Cancel();
			_busyIndicator.StopWork();
		}

		public void Reset()
		{
			// The region placeholder holds AllRussia as data, so this may load metro for it. The
			// city placeholder then clears only a city-owned metro list.
			SelectedRegion = _notSelectedRegion;
			SelectedCity = _notSelectedCity;
			SelectedMetro = null;
			// Null rather than empty, unlike the start of LoadCitiesAsync.
			Cities = null;
		}

		/// <summary>
		/// None means no metro list is shown; City and Region say which selection loaded the
		/// current one.
		/// </summary>
		private enum CityRegionEnum
		{
			None,
			City,
			Region
		}

		public event Action Initialized;
	}
}
