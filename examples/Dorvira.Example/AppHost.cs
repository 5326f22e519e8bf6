// The phone's part of Dorvira, for the core that runs here. On a phone, App (008) creates AppBootstrapper, which
// composes the services and view models and opens the first page; that host can't run here. AppHost does the same
// over the stand-ins: the registrations below are AppBootstrapper's (RegisterViewModel, SubscribeOnTombstone,
// RegisterViews, RegisterStorageHandlers, RegisterServices) and PhoneFunqContainer.RegisterPhoneServices', as
// 008_DorviraApp/src/AppBootstrapper.cs writes them. What only draws (page transitions, Telerik's strings and
// diagnostics), the task controller and window manager, and the back-stack rules over 008's page types are left out.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Threading;
using System.Windows;
using Caliburn.Micro;
using Dorvira.AppServices;
using Dorvira.AppServices.Controllers;
using Dorvira.AppServices.DataModels;
using Dorvira.AppServices.DataModels.Parameters;
using Dorvira.AppServices.Exceptions;
using Dorvira.AppServices.Impl;
using Dorvira.AppServices.Impl.Cache;
using Dorvira.AppServices.Tombstoning;
using Dorvira.AppServices.Tombstoning.DTO;
using Dorvira.AppServices.ViewModels.Pages;
using Dorvira.AppServices.ViewModels.Pages.AdDetails;
using Dorvira.AppServices.ViewModels.Pages.MainPanorama;
using Dorvira.AppServices.ViewModels.Pages.Map;
using Dorvira.Core.Utils;
using Dorvira.Core.Utils.Impl;
using Dorvira.DomainLogic;
using Dorvira.PhoneServices;
using Dorvira.PhoneServices.Impl;
using Funq;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace Dorvira.Example
{
    public class AppHost : IPhoneContainer
    {
        private static bool _conventionsRegistered;

        private readonly MethodInfo _getInstanceMethodInfo = typeof (Container).GetMethod("TryResolve",
                                                                   BindingFlags.Public | BindingFlags.Instance,
                                                                   null, new Type[0], null);

        private Container _container;
        private NavigationFixService _navFixService;
        private IEventAggregator _eventAggregator;
        private StorageCoordinator _storageCoordinator;

        public event Action<object> Activated;

        /// <summary>
        /// Starts the app as the phone does: a new application and application service, the latter holding the
        /// phone state kept over a tombstone when one is given, the frame, the composition and the first page. The phone's Launching or
        /// Activated comes after, through Service.
        /// </summary>
        public AppHost(IDictionary<string, object> tombstonedState = null)
        {
            Service = new PhoneApplicationService();
            if (tombstonedState != null)
                foreach (var entry in tombstonedState)
                    Service.State[entry.Key] = entry.Value;
            RootFrame = new PhoneApplicationFrame();
            FrameResolver.Init(RootFrame);
            Service.Launching += (s, e) => OnLaunch();
            Service.Activated += (s, e) => OnActivate(e);
            Service.Deactivated += (s, e) => OnDeactivate();
            Service.Closing += (s, e) => _container.Resolve<ImageStorage>().Clear();
            new Application().UnhandledException += OnUnhandledException;
            IoC.GetInstance = GetInstance;
            IoC.GetAllInstances = type => new[] {GetInstance(type, null)};
            IoC.BuildUp = instance => { };
            Configure();
        }

        public PhoneApplicationService Service { get; private set; }

        public PhoneApplicationFrame RootFrame { get; private set; }

        public Container Container
        {
            get { return _container; }
        }

        public void RegisterWithPhoneService(Type service, string phoneStateKey, Type implementation)
        {
        }

        public void RegisterWithAppSettings(Type service, string appSettingsKey, Type implementation)
        {
        }

        /// <summary>
        /// Waits, ten seconds at most, until the page on show has a view model of type T that meets the
        /// condition (the view models load asynchronously), and returns it.
        /// </summary>
        public T WaitForPage<T>(Func<T, bool> condition) where T : class
        {
            for (var i = 0; i < 200; i++)
            {
                var page = RootFrame.Content as FrameworkElement;
                var viewModel = page == null ? null : page.DataContext as T;
                if (viewModel != null && condition(viewModel))
                    return viewModel;
                Thread.Sleep(50);
            }
            throw new TimeoutException(typeof(T).Name + " did not load.");
        }

        private void Configure()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("ru-RU");
            _container = new Container();
            RegisterStorageHandlers();
            RegisterPhoneServices();
            RegisterServices();
            RegisterViews();
            RegisterConventions();
            _eventAggregator = _container.Resolve<IEventAggregator>();

            var settings = _container.Resolve<ISettings>();
            var navigationService = _container.Resolve<INavigationService>();
            if (settings.IsLocationSet)
                navigationService.UriFor<MainPanoramaViewModel>().Navigate();
            else
                navigationService.UriFor<LocationDetectionPageViewModel>().Navigate();
        }

        /// <summary>
        /// PhoneFunqContainer.RegisterPhoneServices with treatViewAsLoaded false, less the task controller and
        /// the window manager, which only 008 uses.
        /// </summary>
        private void RegisterPhoneServices()
        {
            _container.Register<IPhoneContainer>(this);
            _container.Register<INavigationService>(new FrameAdapter(RootFrame, false));
            _container.Register<IPhoneService>(new PhoneApplicationServiceAdapter(RootFrame));
            _container.Register(c => (IEventAggregator) new EventAggregator());

            var mechanisms = new List<IStorageMechanism>
            {
                new PhoneStateStorageMechanism(_container.Resolve<IPhoneContainer>(), _container.Resolve<IPhoneService>())
            };
            _container.Register(c => new StorageCoordinator(
                    c.Resolve<IPhoneContainer>(),
                    c.Resolve<IPhoneService>(),
                    mechanisms,
                    c.Resolve<IEnumerable<IStorageHandler>>()));
            _container.Resolve<StorageCoordinator>().Start();
        }

        private static void RegisterConventions()
        {
            if (_conventionsRegistered)
                return;
            _conventionsRegistered = true;
            AssemblySource.Instance.Add(typeof(MainPanoramaViewModel).Assembly);
            ViewModelLocator.AddNamespaceMapping("Dorvira.App.Views.Pages", "Dorvira.AppServices.ViewModels.Pages", "Page");
            ViewLocator.AddNamespaceMapping("Dorvira.AppServices.ViewModels.Pages", "Dorvira.App.Views.Pages", "Page");
            ViewModelLocator.AddNamespaceMapping("Dorvira.App.Views.Pages.MainPanorama", "Dorvira.AppServices.ViewModels.Pages.MainPanorama", "");
            ViewLocator.AddNamespaceMapping("Dorvira.AppServices.ViewModels.Pages.MainPanorama", "Dorvira.App.Views.Pages.MainPanorama", "");
            ViewModelLocator.AddNamespaceMapping("Dorvira.App.Views.Pages.AdDetails", "Dorvira.AppServices.ViewModels.Pages.AdDetails", "");
            ViewLocator.AddNamespaceMapping("Dorvira.AppServices.ViewModels.Pages.AdDetails", "Dorvira.App.Views.Pages.AdDetails", "");
            ViewModelLocator.AddNamespaceMapping("Dorvira.App.Views.Pages.Map", "Dorvira.AppServices.ViewModels.Pages.Map", "");
            ViewLocator.AddNamespaceMapping("Dorvira.AppServices.ViewModels.Pages.Map", "Dorvira.App.Views.Pages.Map", "");
        }

        /// <summary>
        /// AppBootstrapper.GetInstance: null for unregistered types; the key is ignored.
        /// </summary>
        private object GetInstance(Type serviceType, string key)
        {
            MethodInfo closedMethod = _getInstanceMethodInfo.MakeGenericMethod(serviceType);
            return closedMethod.Invoke(_container, null);
        }

        /// <summary>
        /// AppBootstrapper.OnUnhandledException: what the exception handler does not handle goes to analytics, and
        /// every error is marked handled, so the app goes on.
        /// </summary>
        private void OnUnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            DorviraExceptionHandler handler = _container.Resolve<DorviraExceptionHandler>();
            if (!handler.Handle(e.ExceptionObject))
                _container.Resolve<IAnalytics>().LogError(e.ExceptionObject);
            e.Handled = true;
        }

        private void OnLaunch()
        {
            _navFixService.Initialize();
            _container.Resolve<IAnalytics>().StartSession();
            _container.Resolve<ConnectionSpeedManager>().CheckConnection();
        }

        private void OnActivate(ActivatedEventArgs e)
        {
            _navFixService.TryFixNavigation();
            if (e.IsApplicationInstancePreserved)
                _container.Resolve<IAnalytics>().StartSession();
            _container.Resolve<ConnectionSpeedManager>().CheckConnection();
        }

        private void OnDeactivate()
        {
            _navFixService.SaveState();
            _container.Resolve<IAnalytics>().EndSession();
        }

        private void RegisterViewModel<T>(Func<Container, T> func)
        {
            _container.Register(c =>
            {
                var vm = func(c);
                SubscribeOnTombstone(vm);
                if (vm is IHandle)
                    _eventAggregator.Subscribe(vm);
                return vm;
            }).ReusedWithin(ReuseScope.None);

        }

        private T SubscribeOnTombstone<T>(T vm)
        {
            _storageCoordinator.Restore(vm, StorageMode.Automatic);
            return vm;
        }

        private void RegisterViews()
        {
            // The child view models are resolved here, so the panorama always gets fresh, restored
            // instances of them.
            RegisterViewModel(c => new MainPanoramaViewModel(
                        c.Resolve<INavigationService>(),
                        c.Resolve<CategoriesViewModel>(),
                        c.Resolve<AdsViewModel>(),
                        c.Resolve<DashboardViewModel>(),
                        c.Resolve<ILocationController>()));

            RegisterViewModel(c => new CategoriesViewModel(
                        c.Resolve<IDorviraDataProvider>(),
                        c.Resolve<IGlobalBusyIndicatorManager>(),
                        c.Resolve<INavigationService>(),
                        c.Resolve<IAnalytics>(),
                        c.Resolve<CategoryController>()));

            RegisterViewModel(c => new AdsViewModel(
                        c.Resolve<IDorviraDataProvider>(),
                        c.Resolve<AdController>(),
                        c.Resolve<INavigationService>(),
                        c.Resolve<IGlobalBusyIndicatorManager>(),
                        c.Resolve<IAnalytics>()));
            RegisterViewModel(c => new DashboardViewModel(
                        c.ResolveNamed<IGenericStorage<Ad>>("FavoritesAds"),
                        c.Resolve<IGenericStorage<AdSearchFilter>>(),
                        c.ResolveNamed<IGenericStorage<Ad>>("MyAds"),
                        c.Resolve<INavigationService>(),
                        c.Resolve<IDorviraDataProvider>(),
                        c.Resolve<IGlobalBusyIndicatorManager>(),
                        c.Resolve<AdController>()));

            RegisterViewModel(c => new AdInfoViewModel(
                        c.Resolve<IDorviraDataProvider>(),
                        c.Resolve<IImageController>()));
            RegisterViewModel(c => new AdDescriptionViewModel());
            RegisterViewModel(c => new AdPhotosViewModel(
                        c.Resolve<INavigationService>(),
                        c.Resolve<IAnalytics>()));

            RegisterViewModel(c => new AdGalleryPageViewModel(c.Resolve<IImageController>()));
            RegisterViewModel(c => new AdsListPageViewModel(
                        c.Resolve<ListDataLoaderFactory>(),
                        c.Resolve<IDorviraDataProvider>(),
                        c.Resolve<AdController>(),
                        c.Resolve<INavigationService>(),
                        c.Resolve<IGenericStorage<AdSearchFilter>>(),
                        c.Resolve<IGlobalBusyIndicatorManager>(),
                        c.Resolve<IAnalytics>(),
                        c.Resolve<StoredQueryController>(),
                        c.Resolve<ILocationController>(),
                        c.Resolve<CategoryController>()));

            // Child view models for the pivot are new instances, separate from any resolved
            // elsewhere.
            RegisterViewModel(c => new AdDetailsPivotViewModel(
                        c.Resolve<AdInfoViewModel>(),
                        c.Resolve<AdDescriptionViewModel>(),
                        c.Resolve<AdPhotosViewModel>(),
                        c.Resolve<IDorviraDataProvider>(),
                        c.Resolve<IGlobalBusyIndicatorManager>(),
                        c.Resolve<INotificationService>(),
                        c.Resolve<INavigationService>(),
                        c.ResolveNamed<IGenericStorage<Ad>>("FavoritesAds"),
                        c.Resolve<TileManager>(),
                        c.Resolve<IAnalytics>(),
                        c.Resolve<OverlayBusyIndicator>(),
                        c.Resolve<CategoryController>()));

            RegisterViewModel(c => new AboutPageViewModel(c.Resolve<IDorviraDataProvider>()));
            RegisterViewModel(c => new SettingsPageViewModel(
                        c.Resolve<ILocationController>(),
                        c.Resolve<ISettings>(),
                        c.Resolve<CityInfoDataModelFactory>()));
            RegisterViewModel(c => new MessagePageViewModel(
                        c.Resolve<INotificationService>(),
                        c.Resolve<IDorviraDataProvider>(),
                        c.Resolve<OverlayBusyIndicator>(),
                        c.Resolve<NavigationFixService>()));
            RegisterViewModel(c => new FilterPageViewModel(
                        c.Resolve<IDorviraDataProvider>(),
                        c.Resolve<IGlobalBusyIndicatorManager>(),
                        c.Resolve<INavigationService>(),
                        c.Resolve<ParameterCollectionFactory>(),
                        c.Resolve<ParameterController>(),
                        c.Resolve<CityInfoDataModelFactory>(),
                        c.Resolve<ILocationController>(),
                        c.Resolve<CategoryController>()));
            RegisterViewModel(c => new FavoritesAdsPageViewModel(
                        c.Resolve<INavigationService>(),
                       c.ResolveNamed<IGenericStorage<Ad>>("FavoritesAds"),
                       c.Resolve<IGlobalBusyIndicatorManager>(),
                       c.Resolve<AdController>(),
                       c.Resolve<IDorviraDataProvider>(),
                       c.Resolve<IAnalytics>(),
                       c.Resolve<NavigationFixService>()));
            RegisterViewModel(c => new MyAdsPageViewModel(
                        c.Resolve<IDorviraDataProvider>(),
                        c.Resolve<IGlobalBusyIndicatorManager>(),
                        c.Resolve<INavigationService>(),
                        c.ResolveNamed<IGenericStorage<Ad>>("MyAds"),
                        c.Resolve<AdController>(),
                        c.Resolve<NavigationFixService>()));
            // TryResolve is used for TileManager, so this constructor can receive null if that
            // registration is absent.
            RegisterViewModel(c => new StoredQueriesPageViewModel(
                        c.Resolve<IGenericStorage<AdSearchFilter>>(),
                        c.Resolve<StoredQueryController>(),
                        c.Resolve<INavigationService>(),
                        c.TryResolve<TileManager>(),
                        c.Resolve<IAnalytics>(),
                        c.Resolve<NavigationFixService>()));
            RegisterViewModel(c => new NewAdPageViewModel(
                        c.Resolve<IDorviraDataProvider>(),
                        c.Resolve<IGlobalBusyIndicatorManager>(),
                        c.Resolve<INavigationService>(),
                        c.Resolve<ParameterCollectionFactory>(),
                        c.Resolve<ILocationController>(),
                        c.Resolve<ISettings>(),
                        c.Resolve<CategoryController>(),
                        c.Resolve<CityInfoDataModelFactory>(),
                        c.Resolve<ParameterController>()));
            RegisterViewModel(c => new AdPasswordPageViewModel(
                        c.Resolve<IDorviraDataProvider>(),
                        c.Resolve<OverlayBusyIndicator>(),
                        c.Resolve<INavigationService>(),
                        c.ResolveNamed<IGenericStorage<Ad>>("MyAds"),
                        c.Resolve<IAnalytics>(),
                        c.Resolve<ParameterController>()));
            RegisterViewModel(c => new AdPasswordLoginPageViewModel(
                        c.Resolve<IDorviraDataProvider>(),
                        c.Resolve<OverlayBusyIndicator>(),
                        c.Resolve<INavigationService>(),
                        c.ResolveNamed<IGenericStorage<Ad>>("MyAds"),
                        c.Resolve<IAnalytics>(),
                        c.Resolve<ParameterController>(),
                        c.Resolve<IGlobalBusyIndicatorManager>()));
            RegisterViewModel(c => new LocationDetectionPageViewModel(
                        c.Resolve<ISettings>(),
                        c.Resolve<CityDetectionDataModel>(),
                        c.Resolve<INavigationService>(),
                        c.Resolve<ILocationController>(),
                        c.Resolve<CityInfoDataModelFactory>()));
            RegisterViewModel(c => new AdsMapPageViewModel(
                        c.Resolve<ListDataLoaderFactory>(),
                        c.Resolve<IDorviraDataProvider>(),
                        c.Resolve<AdController>(),
                        c.Resolve<INavigationService>(),
                        c.Resolve<IGenericStorage<AdSearchFilter>>(),
                        c.Resolve<IGlobalBusyIndicatorManager>(),
                        c.Resolve<IAnalytics>(),
                        c.Resolve<ISettings>(),
                        c.Resolve<StoredQueryController>(),
                        c.Resolve<ILocationController>(), c.Resolve<IGpsNavigator>()));
            RegisterViewModel(c => new SingleAdMapPageViewModel(
                        c.Resolve<IGpsNavigator>(), c.Resolve<ISettings>(), c.Resolve<IDorviraDataProvider>(),
                        c.Resolve<IGlobalBusyIndicatorManager>()));

        }

        private void RegisterStorageHandlers()
        {
            // The same handler instances are shared for the app's lifetime, because the list
            // itself is registered.
            var storages = new List<IStorageHandler>
                               {
                                   new AdsListPageStorageHandler(),
                                   new AdDetailsPivotStorageHandler(),
                                   new FilterPageViewModelStorageHandler(),
                                   new CategoryInfoDataModelStorageHandler(),
                                   new CityInfoDataModelStorageHandler(),
                                   new MessagePageViewModelStorageHandler(),
                                   new NewAdPageViewModelStorageHandler(),
                                   new CacheStorageHandler(),
                                   new GalleryPageViewModelStorageHandler(),
                                   new AdsMapPageViewModelStorageHandler(),
                                   new AdPasswordPageViewModelStorageHandler(),
                                   new AdPasswordLoginPageViewModelStorageHandler()
                               };
            _container.Register<IEnumerable<IStorageHandler>>(storages);
        }

        private void RegisterServices()
        {
            _container.Register<IImageController>(
                c => new ImageController(c.Resolve<ConnectionSpeedManager>()));
            _container.Register<ILocationController>(c => new LocationController(c.Resolve<ISettings>(),
                                                                                 c.Resolve<IEventAggregator>()));
            _container.Register<AdController>(c => new AdController(
                                                       c.Resolve<ILocationController>(),
                                                       c.Resolve<IImageController>()));
            _container.Register<CityInfoDataModelFactory>(c => new CityInfoDataModelFactory(
                                                                   c.Resolve<IDorviraDataProvider>(),
                                                                   c.Resolve<ISettings>(),
                                                                   c.Resolve<ILocationController>(),
                                                                   c.Resolve<CityDetectionDataModel>()));
            _container.Register<StoredQueryController>(c => new StoredQueryController(
                                                                c.Resolve<ParameterController>(),
                                                                c.Resolve<ILocationController>()));
            // The list data loader factory is rebuilt on each Resolve, so no two pages share it.
            _container.Register(c => new ListDataLoaderFactory(
                                         c.Resolve<IGlobalBusyIndicatorManager>(),
                                         c.Resolve<DorviraExceptionHandler>())).ReusedWithin(
                                             ReuseScope.None);
            _container.Register<IDorviraDataProvider>(
                c => new DorviraWebServiceDataProvider(c.Resolve<ILoggerFactory>(),
                                                     c.Resolve<IAsyncRestClient>(),
                                                     c.Resolve<ILocationController>()));
            _container.Register<ICacheEntityFactory>(c => new CacheEntityFactory());
            _container.Register(c => new CachePriorityManager());
            // The cache provider has its tombstoned contents restored when it is first created.
            _container.Register<ICacheProvider>(
                c =>
                SubscribeOnTombstone(new CacheProvider(c.Resolve<ICacheEntityFactory>(),
                                                       c.Resolve<CachePriorityManager>())));
            _container.Register<IAsyncRestClient>(c => new RestSharpClient(c.Resolve<ICacheProvider>(),
                                                                           c.Resolve<ILoggerFactory>()));
            _container.Register<IGpsNavigator>(c => new GpsNavigator());
            _container.Register<ILoggerFactory>(c => new DefaultLoggerFactory());
            _container.Register<INotificationService>(c => new NotificationService());
            _container.Register(c => new SettingsStorage());
            _container.Register(c => new DorviraExceptionHandler(c.Resolve<ICacheProvider>()));
            _container.Register<ISettings>(c => new DorviraSettings(c.Resolve<SettingsStorage>()));
            _container.Register(c => new ParameterController());
            _container.Register(c => new ParameterCollectionFactory(c.Resolve<ParameterController>()));
            // Busy indicators bind to the page shown at the time of Resolve, which is why they
            // aren't reused. The cast throws if RootFrame.Content isn't a PhoneApplicationPage.
            _container.Register<IGlobalBusyIndicatorManager>(
                c => GlobalBusyIndicatorManager.Create((PhoneApplicationPage) RootFrame.Content)).ReusedWithin(
                    ReuseScope.None);
            _container.Register(c => new OverlayBusyIndicator((PhoneApplicationPage) RootFrame.Content)).ReusedWithin(
                ReuseScope.None);
            _container.Register(c => new CategoryController(c.Resolve<IDorviraDataProvider>()));
            _container.Register(c => new NavigationFixService(RootFrame));
            // The navigation fix service is resolved eagerly because the launch, activate and
            // deactivate handlers call it directly.
            _navFixService = _container.Resolve<NavigationFixService>();
            _container.Register(c => new ImageStorage());
            _container.Register(c => new ConnectionSpeedManager());
            _container.Register(
                c => new CityDetectionDataModel(c.Resolve<IDorviraDataProvider>(), c.Resolve<IGpsNavigator>()));
            // The two IGenericStorage<Ad> registrations differ only by name. The Name values
            // "Favorites" and "My" keep their stored data apart.
            _container.Register<IGenericStorage<Ad>>("FavoritesAds",
                                                                         c =>
                                                                         new GenericStorage<Ad>()
                                                                             {Name = "Favorites"});
            _container.Register<IGenericStorage<AdSearchFilter>>(c => new GenericStorage<AdSearchFilter>());
            _container.Register<IGenericStorage<Ad>>("MyAds",
                                                                         c => new GenericStorage<Ad>() {Name = "My"});
            // TileManager is rebuilt on every Resolve.
            _container.Register(c => new TileManager(c.Resolve<INavigationService>(),
                                                     c.Resolve<StoredQueryController>())).ReusedWithin(
                                                         ReuseScope.None);
            _container.Register<IAnalytics>(c => new FlurryAnalytics());
            // StorageCoordinator is resolved after all services are registered and before
            // RegisterViews, whose lambdas call SubscribeOnTombstone.
            _storageCoordinator = _container.Resolve<StorageCoordinator>();
        }
    }
}
