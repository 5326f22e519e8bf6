/*
 * Wraps a city or region picker. Tapping the box opens CitySelector. The selector's region and
 * item events, and the CityInfoDataModel's selection events, all raise PropertyChanged for Label,
 * so the shown text follows the current choice. The model is the DataContext, cast again on every
 * access. Its events are subscribed only while the control is loaded, so the DataContext must be
 * in place before Loaded fires. Choosing a region loads its cities asynchronously. The app bar
 * button asks the model to detect the city and is enabled from CanUseLocation each time the
 * selector opens.
 */
namespace Dorvira.App.Views.Controls
{
    using System;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using Dorvira.App.Controls.Selectors;
    using Dorvira.AppServices;
    using Dorvira.AppServices.DataModels;

    public partial class CitySelectorUserControl : INotifyPropertyChanged
    {
        /// <summary>
        /// INotifyPropertyChanged impl
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsMetroChoosable
        {
            get { return (bool)GetValue(IsMetroChoosableProperty); }
            set { SetValue(IsMetroChoosableProperty, value); }
        }

        public static readonly DependencyProperty IsMetroChoosableProperty =
            DependencyProperty.Register("IsMetroChoosable", typeof(bool), typeof(CitySelectorUserControl),
                                        new PropertyMetadata(true));
        /// <summary>
        /// One button per control, created with the field and added to the selector's application
        /// bar in the constructor; its caption is a literal rather than a resource.
        /// </summary>
        private Telerik.Windows.Controls.ApplicationBarButton _detectCityButton = new Telerik.Windows.Controls.ApplicationBarButton("определить город", new Uri("/Resources/Icons/GPS.png", UriKind.Relative));

        public CitySelectorUserControl()
        {
            this.InitializeComponent();

            CitySelector.RegionSelected += CitySelector_OnRegionSelected;
            CitySelector.ItemSelected += CitySelectorOnItemSelected;
            CitySelector.Opened += CitySelectorOnOpened;

            // Puts the picker box into its Normal visual state at construction, with no
            // transition.
            VisualStateManager.GoToState(PickerBox, "Normal", false);

            Loaded += OnLoaded;
            Unloaded += OnUnloaded;

            // The button is added and wired once, so its handler lives as long as the control
            // does.
            CitySelector.ApplicationBar.Buttons.Add(_detectCityButton);
            _detectCityButton.Click += ApplicationBarButton_OnClick;

        }

        /// <summary>
        /// Enablement is read again on every open, so a change in whether location can be used
        /// since the last open shows up.
        /// </summary>
        private void CitySelectorOnOpened(object sender, EventArgs eventArgs)
        {
            _detectCityButton.IsEnabled = DataModel.CanUseLocation;
        }

        /// <summary>
        /// Subscribing here and removing the handlers in OnUnloaded stops the model's events from
        /// keeping a detached control alive. The DataContext must be the same object at both
        /// points, or the removal misses the handlers that were added.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            DataModel.CitySelected += ViewModelOnCityOrRegionSelected;
            DataModel.RegionSelected += ViewModelOnCityOrRegionSelected;
            DataModel.Close += DataModelOnClose;
        }

        private void OnUnloaded(object sender, RoutedEventArgs routedEventArgs)
        {
            DataModel.CitySelected -= ViewModelOnCityOrRegionSelected;
            DataModel.RegionSelected -= ViewModelOnCityOrRegionSelected;
            DataModel.Close -= DataModelOnClose;
        }

        private void DataModelOnClose()
        {
            CitySelector.IsOpen = false;
        }

        /// <summary>
        /// City and region selections share this handler, because either one can change what Label
        /// returns.
        /// </summary>
        private void ViewModelOnCityOrRegionSelected(Dorvira.DomainEntities.CityOrRegion cityOrRegion)
        {
            OnPropertyChanged("Label");
        }

        private void CitySelectorOnItemSelected(object sender, ItemSelectedEventArgs<ListItemDataModel<Dorvira.DomainEntities.CityOrRegion>> itemSelectedEventArgs)
        {
            OnPropertyChanged("Label");
        }

        /// <summary>
        /// Label picks its text in a fixed order. A region used as a city wins; next comes a city
        /// that has Data, then a region that has Data, then any city; otherwise the result is
        /// empty. When IsRegionAsCity is true, SelectedRegion is read without a null check, so it
        /// must be set.
        /// </summary>
        public string Label
        {
            get 
            {
                if (DataModel.IsRegionAsCity)
                {
                    return DataModel.SelectedRegion.LabelOnPicker;
                }
                else if( DataModel.SelectedCity != null && DataModel.SelectedCity.Data != null)
                {
                    return DataModel.SelectedCity.LabelOnPicker;
                }
                else if (DataModel.SelectedRegion != null && DataModel.SelectedRegion.Data != null)
                {
                    return DataModel.SelectedRegion.LabelOnPicker;
                }
                else if (DataModel.SelectedCity != null)
                {
                    return DataModel.SelectedCity.LabelOnPicker;
                }

                return "";
            }
        }

        private void UIElement_OnTap(object sender, GestureEventArgs e)
        {
            CitySelector.IsOpen = true;
        }

        /// <summary>
        /// Label is raised before the cities load, so the box shows the new region at once; the
        /// await then hands the UI thread back while LoadCitiesAsync runs.
        /// </summary>
        public async void CitySelector_OnRegionSelected(string regionId)
        {
            OnPropertyChanged("Label");
            await DataModel.LoadCitiesAsync(regionId);
        }

        /// <summary>
        /// Throws if DataContext is not a CityInfoDataModel; when it is null, every member access
        /// above fails.
        /// </summary>
        private CityInfoDataModel DataModel
        {
            get { return (CityInfoDataModel)DataContext; }
        }

        /// <summary>
        /// PropertyChanged handler
        /// </summary>
        /// <param name="propertyName">name of changed property</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private void ApplicationBarButton_OnClick(object sender, EventArgs e)
        {
            DataModel.DetectCity();
        }

    
    }
}
