// The host's part of AppBootstrapper, for the core that runs here. The rest of the class is Dorvira.App's own
// (Dorvira.App/src/AppBootstrapper.Composition.cs, built in by link). Configure makes the calls of
// AppBootstrapper.Configure in the same order, less the back-stack rules (they name Dorvira.App's pages), Telerik's strings
// and diagnostics; the frame is a plain one, without page transitions.
using System.Globalization;
using System.Threading;
using Caliburn.Micro;
using Dorvira.AppServices;
using Dorvira.AppServices.ViewModels.Pages;
using Dorvira.AppServices.ViewModels.Pages.MainPanorama;
using Dorvira.PhoneServices;
using Funq;
using Microsoft.Phone.Controls;

namespace Dorvira.App
{
    public partial class AppBootstrapper : PhoneBootstrapper
    {
        public Container Container
        {
            get { return _container; }
        }

        protected override void Configure()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("ru-RU");
            _container = new Container();
            _phoneContainer = new PhoneFunqContainer(RootFrame, _container);
            RegisterStorageHandlers();
            _phoneContainer.RegisterPhoneServices(treatViewAsLoaded: false);
            RegisterServices();
            RegisterViewModels();
            RegisterConventions();
            Execute.InitializeWithDispatcher();
            _eventAggregator = _container.Resolve<IEventAggregator>();

            var settings = _container.Resolve<ISettings>();
            var navigationService = _container.Resolve<INavigationService>();
            if (settings.IsLocationSet)
                navigationService.UriFor<MainPanoramaViewModel>().Navigate();
            else
                navigationService.UriFor<LocationDetectionPageViewModel>().Navigate();
        }

        protected override PhoneApplicationFrame CreatePhoneApplicationFrame()
        {
            var frame = new PhoneApplicationFrame();
            FrameResolver.Init(frame);
            return frame;
        }
    }
}
