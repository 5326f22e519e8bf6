/*
 * Sets up the phone application at startup. It builds the dependency container, registers storage,
 * services, view models, navigation rules and conventions, and then opens the first page based on
 * stored settings. It also creates the root frame, choosing one with page transitions on faster
 * devices, and sets up crash diagnostics. It holds a routine that prefetches catalogue data and a
 * helper that mails an error report after asking the user.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using Dorvira.AppServices;
using Dorvira.AppServices.ViewModels.Pages;
using Dorvira.AppServices.ViewModels.Pages.MainPanorama;
using Dorvira.DomainLogic;
using Dorvira.PhoneServices;
using Caliburn.Micro;
using Dorvira.App.Resources.TelerikLocalization;
using Funq;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Tasks;
using NavigationCoercion;
using Telerik.Windows.Controls;
using Dorvira.App.Views.Pages;
using Dorvira.App.Views.Pages.AdDetails;
using Dorvira.App.Views.Pages.MainPanorama;
using Dorvira.App.Views.Pages.Map;

namespace Dorvira.App
{
    public partial class AppBootstrapper : PhoneBootstrapper
    {
        /// <summary>
        /// Each Resolve below runs only after every Register call above it, so the services it asks
        /// for are already in the container.
        /// </summary>
        protected override void Configure()
        {
            // Only the current thread's culture is set, so threads started later keep their own
            // default culture.
            Thread.CurrentThread.CurrentCulture = new CultureInfo( "ru-RU" );
            
            _container = new Container();
            _phoneContainer = new PhoneFunqContainer(RootFrame, _container);
            
            RegisterStorageHandlers();
            _phoneContainer.RegisterPhoneServices(treatViewAsLoaded: false );
            RegisterServices();
            RegisterViewModels();
            RegisterNavigationCoercion();
            RegisterConventions();

            // Caliburn's Execute captures the dispatcher of the calling thread, so later UI-thread
            // work is sent back to this thread.
            Execute.InitializeWithDispatcher();
            _eventAggregator = _container.Resolve<IEventAggregator>();

            var settings = _container.Resolve<ISettings>();
            var navigationService = _container.Resolve<INavigationService>();
            // The first page depends on whether a location has been stored. Without one, the user
            // starts on location detection. A rule in RegisterNavigationCoercion then drops that page once the
            // panorama is reached.
            if (settings.IsLocationSet)
                navigationService.UriFor<MainPanoramaViewModel>().Navigate();
            else
                navigationService.UriFor<LocationDetectionPageViewModel>().Navigate();
            
            // Telerik controls take their built-in texts from this loader instead of their
            // defaults.
            LocalizationManager.GlobalStringLoader = new ResourceLoader();
            InitErrorHandler();
        }

        /// <summary>
        /// The application version goes to the usage helper before diagnostics start. The
        /// RadDiagnostics instance is not stored: every setting is applied in the initializer, and
        /// only the Init call that follows uses them.
        /// </summary>
        private static void InitErrorHandler()
        {
            ApplicationUsageHelper.Init(Dorvira.AppServices.Extensions.GetVersion(Assembly.GetExecutingAssembly()));
            new RadDiagnostics
                            {
                                EmailTo = "Разработчики приложения <developers@mail.example>",
                                EmailSubject = "classifieds.example для Windows Phone",
                                MessageBoxInfo =
                                    {
                                        Content =
                                            "Увы, произошла ошибка. Если вы отправите отчет о ней, мы в ближайшем обновлении её исправим.",
                                        Title = "Ошибка"
                                    },
                                HandleUnhandledException = false
                            }.Init();
        }

        /// <summary>
        /// Categories and regions are loaded first. Then add and search parameters are requested
        /// for each category, one awaited call at a time, so N categories make 2N requests in
        /// sequence.
        /// </summary>
        private async void LoadTomorrowInternetDump()
        {
            var dorviraDataProvider = _container.Resolve<IDorviraDataProvider>();
            List<Dorvira.DomainEntities.Category> categories = await dorviraDataProvider.GetCategories();
            List<Dorvira.DomainEntities.CityOrRegion> citiesOrRegions = await dorviraDataProvider.GetRegions();
            
            foreach (var category in categories)
            {
                // Each request has its own try block, so a failing category or parameter kind does
                // not stop the remaining requests.
                try
                {
                    await dorviraDataProvider.GetAddParameters(category.Id);
                }
                // ReSharper disable EmptyGeneralCatchClause
                catch (Exception e)
                // ReSharper restore EmptyGeneralCatchClause
                {
                }
                try
                {
                    await dorviraDataProvider.GetSearchParameters(category.Id);
                }
                // ReSharper disable EmptyGeneralCatchClause
                catch (Exception e)
                // ReSharper restore EmptyGeneralCatchClause
                {
                }
            }

            // BeginInvoke queues the message box on the UI dispatcher, whatever thread the last
            // await continued on.
            Deployment.Current.Dispatcher.BeginInvoke(() => MessageBox.Show("Complete", "Complete", MessageBoxButton.OK));
        }

        /// <summary>
        /// Each chain names a sequence of pages and how many back stack entries to drop once that
        /// sequence completes.
        /// </summary>
        private void RegisterNavigationCoercion()
        {
            var fluentNavigation = new FluentNavigation(RootFrame);

            // With list, filter, list, dropping 2 entries removes the earlier list and the filter
            // page, so Back leaves the list to whatever came before.
            fluentNavigation.WhenNavigatedTo<AdsListPage>()
                .ThenTo<FilterPage>()
                .ThenTo<AdsListPage>()
                .RemoveEntriesFromBackStack(2);
            fluentNavigation.WhenNavigatedTo<AdsMapPage>()
                .ThenTo<FilterPage>()
                .ThenTo<AdsMapPage>()
                .RemoveEntriesFromBackStack(2);
            fluentNavigation.WhenNavigatedTo<AdsMapPage>()
                .ThenTo<FilterPage>()
                .ThenTo<AdsListPage>()
                .RemoveEntriesFromBackStack(2);
            fluentNavigation.WhenNavigatedTo<LocationDetectionPage>()
                .ThenTo<MainPanorama>()
                .RemoveEntriesFromBackStack(1);
            // After a new ad is posted and its details open, the back stack is cut down to
            // MainPanorama, so Back goes straight to the panorama.
            fluentNavigation.WhenNavigatedTo<NewAdPage>()
                .ThenToAnyPage()
                .ThenTo<AdDetailsPivot>()
                .RemoveEntriesFromBackStackTill<MainPanorama>();

            // Switching between list and map replaces the previous view instead of stacking it, so
            // repeated toggling leaves only one entry.
            fluentNavigation.WhenNavigatedTo<AdsListPage>()
                .ThenTo<AdsMapPage>()
                .RemoveEntriesFromBackStack(1);
            fluentNavigation.WhenNavigatedTo<AdsMapPage>()
                .ThenTo<AdsListPage>()
                .RemoveEntriesFromBackStack(1);
        }

        protected override PhoneApplicationFrame CreatePhoneApplicationFrame()
        {
            // Low-speed devices get a plain frame without page transitions, and all other devices
            // get a TransitionFrame.
            PhoneApplicationFrame frame = DeviceInfoManager.DeviceSpeed == DeviceSpeed.Low
                                              ? new PhoneApplicationFrame()
                                              : new TransitionFrame();
            frame.Background = new SolidColorBrush(Color.FromArgb(255, 231, 233, 236));
            // FrameResolver receives the frame before it is returned to the bootstrapper.
            FrameResolver.Init(frame);    
            return frame;
        }

        /// <summary>
        /// Returns early unless the user presses OK. Otherwise it opens an email whose body is the
        /// exception's string form, which includes its type, message and stack trace.
        /// </summary>
        private void ReportAboutError(ApplicationUnhandledExceptionEventArgs e)
        {
            if (MessageBox.Show("Возникла необработанная ошибка.\r\nХотите отосласть отчет об ошибке?\r\n" +
                                e.ExceptionObject.Message, "Ошибка", MessageBoxButton.OKCancel) != MessageBoxResult.OK)
                return;

            string body = String.Format("Stack trace:\r\n{0}", e.ExceptionObject);

            var mailTask = new EmailComposeTask
                               {Subject = "Ошибка приложения WP для classifieds.example", Body = body};
            mailTask.Show();
        }
    }
}
