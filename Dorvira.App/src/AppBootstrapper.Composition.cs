/*
 * Builds the phone app's object graph in a Funq container and plugs that container into
 * Caliburn.Micro. RegisterConventions maps view and view-model namespaces. RegisterServices
 * registers the services and ends by resolving the StorageCoordinator. RegisterViewModels
 * registers page view models whose factories restore saved state through that coordinator and
 * subscribe handlers to the event aggregator, and RegisterStorageHandlers supplies the handler
 * list. Caliburn then resolves types through GetInstance. The lifecycle overrides start and end
 * analytics sessions, keep navigation state through NavigationFixService, check the connection and
 * clear stored images on close.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using Dorvira.AppServices.Controllers;
using Dorvira.AppServices;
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
using Caliburn.Micro;
using Funq;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace Dorvira.App
{
    public partial class AppBootstrapper
    {
        /// <summary>
        /// The generic definition of Container.TryResolve&lt;TService&gt;() with no arguments; the
        /// empty Type array selects the parameterless overload. GetInstance closes it over a
        /// runtime Type, because the container methods used here take the service type only as a
        /// generic argument.
        /// </summary>
        private readonly MethodInfo _getInstanceMethodInfo = typeof (Container).GetMethod("TryResolve",
                                                                   BindingFlags.Public | BindingFlags.Instance,
                                                                   null, new Type[0], null);

        /// <summary>
        /// Holds every registration below. Each factory lambda gets this container as c and
        /// resolves its dependencies from it only when it runs, so a dependency must be registered
        /// before its first resolve, not before the registration that names it.
        /// </summary>
        private Container _container;
        /// <summary>
        /// Resolved once during RegisterServices and kept, so the lifecycle handlers can
        /// initialise, repair and save navigation state without going through the container.
        /// </summary>
        private NavigationFixService _navFixService;
        private PhoneFunqContainer _phoneContainer;
        /// <summary>
        /// Read by the RegisterViewModel factories when they run, not when they are registered, to
        /// subscribe view models that implement IHandle.
        /// </summary>
        private IEventAggregator _eventAggregator;
        /// <summary>
        /// Set at the end of RegisterServices. SubscribeOnTombstone uses it, so no view model and
        /// no cache provider may be resolved before then.
        /// </summary>
        private StorageCoordinator _storageCoordinator;

        /// <summary>
        /// Fills the static lookup tables that Caliburn.Micro uses to pair each view with its view
        /// model. Nothing is resolved here.
        /// </summary>
        private static void RegisterConventions()
        {
            //register assembly for resolve viewmodel and views.
            AssemblySource.Instance.Add(typeof(MainPanoramaViewModel).Assembly);
            // Lets action messages bind to int? parameters. A non-null value goes through
            // Convert.ToInt32, so the string "5" becomes 5, and null stays null.
            MessageBinder.CustomConverters.Add(typeof(int?), (val, ctx) => val != null ? Convert.ToInt32(val) : default(object));

            // Each namespace pair is added in both directions: ViewModelLocator finds a view model
            // for a view, and ViewLocator finds a view for a view model. The last argument is the
            // name ending on the view side, so top-level pages pair with names ending in Page.
            ViewModelLocator.AddNamespaceMapping("Dorvira.App.Views.Pages", "Dorvira.AppServices.ViewModels.Pages", "Page");
            ViewLocator.AddNamespaceMapping("Dorvira.AppServices.ViewModels.Pages", "Dorvira.App.Views.Pages", "Page");

            // The panorama and ad-details sub-namespaces pair with names ending in View.
            ViewModelLocator.AddNamespaceMapping("Dorvira.App.Views.Pages.MainPanorama", "Dorvira.AppServices.ViewModels.Pages.MainPanorama", "View");
            ViewLocator.AddNamespaceMapping("Dorvira.AppServices.ViewModels.Pages.MainPanorama", "Dorvira.App.Views.Pages.MainPanorama", "View");

            ViewModelLocator.AddNamespaceMapping("Dorvira.App.Views.Pages.AdDetails", "Dorvira.AppServices.ViewModels.Pages.AdDetails", "View");
            ViewLocator.AddNamespaceMapping("Dorvira.AppServices.ViewModels.Pages.AdDetails", "Dorvira.App.Views.Pages.AdDetails", "View");

            // The same namespaces are mapped again with an empty ending, which covers view names
            // that carry no View suffix.
            ViewModelLocator.AddNamespaceMapping("Dorvira.App.Views.Pages.AdDetails", "Dorvira.AppServices.ViewModels.Pages.AdDetails", "");
            ViewLocator.AddNamespaceMapping("Dorvira.AppServices.ViewModels.Pages.AdDetails", "Dorvira.App.Views.Pages.AdDetails", "");

            ViewModelLocator.AddNamespaceMapping("Dorvira.App.Views.Pages.MainPanorama", "Dorvira.AppServices.ViewModels.Pages.MainPanorama", "");
            ViewLocator.AddNamespaceMapping("Dorvira.AppServices.ViewModels.Pages.MainPanorama", "Dorvira.App.Views.Pages.MainPanorama", "");

            // Map views and view models are mapped only with the empty ending.
            ViewModelLocator.AddNamespaceMapping("Dorvira.App.Views.Pages.Map", "Dorvira.AppServices.ViewModels.Pages.Map", "");
            ViewLocator.AddNamespaceMapping("Dorvira.AppServices.ViewModels.Pages.Map", "Dorvira.App.Views.Pages.Map", "");
        }


        /// <summary>
        /// Registers a view model factory with ReuseScope.None, so each Resolve builds a fresh
        /// instance. Every page, and every parent view model that asks for one, gets its own.
        /// </summary>
        private void RegisterViewModel<T>(Func<Container, T> func)
        {
            _container.Register(c =>
            {
                // The caller's factory builds the instance and resolves its constructor arguments
                // from c. Child view models it resolves pass through this same wrapper.
                var vm = func(c);
                // Saved state is restored before the view model is handed to anyone.
                SubscribeOnTombstone(vm);
                // Only handlers are subscribed. The aggregator field is read at this point, so it
                // must be assigned before the first view model is resolved.
                if (vm is IHandle)
                    _eventAggregator.Subscribe(vm);
                return vm;
            }).ReusedWithin(ReuseScope.None);

        }


        /// <summary>
        /// Restores saved state into any object in Automatic mode and returns that same object, so
        /// it can wrap a constructor call inline, as the cache provider registration does.
        /// </summary>
        private T SubscribeOnTombstone<T>(T vm)
        {
            _storageCoordinator.Restore(vm, StorageMode.Automatic);
            return vm;
        }

        /// <summary>
        /// Each factory resolves its dependencies only when it runs. The services it names must
        /// therefore be registered by RegisterServices before any of these view models is resolved,
        /// though not before these calls.
        /// </summary>
        private void RegisterViewModels()
        {
            // The panorama composes three child view models, each resolved through its own
            // RegisterViewModel entry, so each child is new, restored and subscribed on its own.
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
            // The two IGenericStorage<Ad> registrations are told apart by name: "FavoritesAds" and
            // "MyAds" are separate storages. The search-filter storage is the unnamed one.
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

            // The pivot composes the info, description and photos view models, and each pivot
            // instance gets new ones.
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
            // TileManager is registered with ReuseScope.None, so this page and the ad details
            // pivot each get their own instance.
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

        /// <summary>
        /// Registers one prebuilt list as the IEnumerable&lt;IStorageHandler&gt;, so every resolve
        /// returns the same list and the same handler objects. A new handler is included only if it
        /// is added to this list.
        /// </summary>
        private void RegisterStorageHandlers()
        {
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

        /// <summary>
        /// Dependencies are resolved inside the lambdas, so the order of these registrations does
        /// not matter, apart from the two immediate resolves. NavigationFixService is resolved
        /// immediately and needs only RootFrame. StorageCoordinator is resolved last, after
        /// everything else is registered.
        /// </summary>
        private void RegisterServices()
        {
            _container.Register<IImageController>(
                c => new ImageController(c.Resolve<ConnectionSpeedManager>()));
            // The location controller receives the event aggregator from the container, which is
            // the same channel that RegisterViewModel subscribes handlers on.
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
            // Each resolve builds a new ListDataLoaderFactory, so the ads list page and the map
            // page get separate factories.
            _container.Register(c => new ListDataLoaderFactory(
                                         c.Resolve<IGlobalBusyIndicatorManager>(),
                                         c.Resolve<DorviraExceptionHandler>())).ReusedWithin(
                                             ReuseScope.None);
            // The data provider sends its requests through IAsyncRestClient. That client is built
            // with the cache provider, and the exception handler is given the same cache provider.
            _container.Register<IDorviraDataProvider>(
                c => new DorviraWebServiceDataProvider(c.Resolve<ILoggerFactory>(),
                                                     c.Resolve<IAsyncRestClient>(),
                                                     c.Resolve<ILocationController>()));
            _container.Register<ICacheEntityFactory>(c => new CacheEntityFactory());
            _container.Register(c => new CachePriorityManager());
            // The cache provider is wrapped in SubscribeOnTombstone so its state is restored like
            // a view model's. This happens at its first resolve, which must come after
            // _storageCoordinator is set.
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
            // Built from the page the root frame shows at the time of the resolve. With
            // ReuseScope.None, each indicator belongs to the current page rather than the first
            // one. The cast throws InvalidCastException if the frame's content is not a
            // PhoneApplicationPage.
            _container.Register<IGlobalBusyIndicatorManager>(
                c => GlobalBusyIndicatorManager.Create((PhoneApplicationPage) RootFrame.Content)).ReusedWithin(
                    ReuseScope.None);
            // Same rule as the busy indicator manager: a new overlay for whatever page is current
            // when it is resolved.
            _container.Register(c => new OverlayBusyIndicator((PhoneApplicationPage) RootFrame.Content)).ReusedWithin(
                ReuseScope.None);
            _container.Register(c => new CategoryController(c.Resolve<IDorviraDataProvider>()));
            _container.Register(c => new NavigationFixService(RootFrame));
            // Resolved immediately so the lifecycle handlers have it. This works this early
            // because its only input is RootFrame, not another registration.
            _navFixService = _container.Resolve<NavigationFixService>();
            _container.Register(c => new ImageStorage());
            _container.Register(c => new ConnectionSpeedManager());
            _container.Register(
                c => new CityDetectionDataModel(c.Resolve<IDorviraDataProvider>(), c.Resolve<IGpsNavigator>()));
            // Two named registrations of the same interface, whose Name values "Favorites" and
            // "My" keep the favourite ads and the user's own ads apart.
            _container.Register<IGenericStorage<Ad>>("FavoritesAds",
                                                                         c =>
                                                                         new GenericStorage<Ad>()
                                                                             {Name = "Favorites"});
            _container.Register<IGenericStorage<AdSearchFilter>>(c => new GenericStorage<AdSearchFilter>());
            _container.Register<IGenericStorage<Ad>>("MyAds",
                                                                         c => new GenericStorage<Ad>() {Name = "My"});
            _container.Register(c => new TileManager(c.Resolve<INavigationService>(),
                                                     c.Resolve<StoredQueryController>())).ReusedWithin(
                                                         ReuseScope.None);
            _container.Register<IAnalytics>(c => new FlurryAnalytics());
            // StorageCoordinator is resolved after all services are registered and before
            // RegisterViewModels, whose lambdas call SubscribeOnTombstone.
            _storageCoordinator = _container.Resolve<StorageCoordinator>();
        }


        /// <summary>
        /// Caliburn.Micro's hook for creating a type. It invokes the closed TryResolve on the
        /// container. The key is ignored, so named registrations such as "MyAds" cannot be reached
        /// this way.
        /// </summary>
        protected override object GetInstance(Type serviceType, string key)
        {
            // For example, serviceType AdsListPageViewModel yields
            // TryResolve<AdsListPageViewModel>(), which is then called with no arguments.
            MethodInfo closedMethod = _getInstanceMethodInfo.MakeGenericMethod(serviceType);
            return closedMethod.Invoke(_container, null);
        }

        /// <summary>
        /// Always returns a one-element array holding the unnamed registration that GetInstance
        /// gives.
        /// </summary>
        protected override IEnumerable<object> GetAllInstances(Type serviceType)
        {
            return new[] {GetInstance(serviceType, null)};
        }

        /// <summary>
        /// Left empty, so objects passed in get no property injection from the container.
        /// </summary>
        protected override void BuildUp(object instance)
        {
        }

        /// <summary>
        /// The exception handler gets the first chance at each unhandled exception. Only the
        /// exceptions it reports as not handled go to analytics.
        /// </summary>
        protected override void OnUnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            DorviraExceptionHandler handler = _container.Resolve<DorviraExceptionHandler>();
            bool handled = handler.Handle(e.ExceptionObject);
            if (!handled)
            {
                IAnalytics service = _container.Resolve<IAnalytics>();
                service.LogError(e.ExceptionObject);
            }

            // Set in both cases, so the runtime does not shut the app down for the exception.
            e.Handled = true;

            // The base class runs after Handled is set, so it sees the exception as already
            // handled.
            base.OnUnhandledException(sender, e);
        }

        /// <summary>
        /// After the base class starts up, navigation fixing is initialised, an analytics session
        /// starts and the connection speed is checked.
        /// </summary>
        protected override void OnLaunch(object sender, LaunchingEventArgs e)
        {
            base.OnLaunch(sender, e);
            _navFixService.Initialize();
            _container.Resolve<IAnalytics>().StartSession();
            _container.Resolve<ConnectionSpeedManager>().CheckConnection();
        }

        /// <summary>
        /// Navigation is repaired first. A new analytics session starts here only when the process
        /// survived (IsApplicationInstancePreserved). The connection is rechecked either way.
        /// </summary>
        protected override void OnActivate(object sender, ActivatedEventArgs e)
        {
            base.OnActivate(sender, e);
            _navFixService.TryFixNavigation();
            if (e.IsApplicationInstancePreserved)
                _container.Resolve<IAnalytics>().StartSession();
            _container.Resolve<ConnectionSpeedManager>().CheckConnection();
        }

        /// <summary>
        /// Leaving the foreground saves navigation state and ends the analytics session.
        /// </summary>
        protected override void OnDeactivate(object sender, DeactivatedEventArgs e)
        {
            base.OnDeactivate(sender, e);
            _navFixService.SaveState();
            _container.Resolve<IAnalytics>().EndSession();
        }

        /// <summary>
        /// Only closing clears ImageStorage. Deactivation does not, so stored images survive a trip
        /// to the background.
        /// </summary>
        protected override void OnClose(object sender, ClosingEventArgs e)
        {
            base.OnClose(sender, e);
            _container.Resolve<ImageStorage>().Clear();
        }
    }
}
