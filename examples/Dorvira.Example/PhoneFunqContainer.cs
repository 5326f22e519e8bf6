// The host's PhoneFunqContainer: the phone services' registrations of Dorvira.App/src/PhoneFunqContainer.cs,
// less the task controller and the window manager, which only Dorvira.App's views use, and less the app settings' storage
// mechanism, which no storage handler of the app asks for.
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using Caliburn.Micro;
using Funq;

namespace Dorvira.App
{
    public class PhoneFunqContainer : IPhoneContainer
    {
        private readonly Frame _rootFrame;
        private readonly Container _container;

        public event Action<object> Activated;

        public PhoneFunqContainer(Frame rootFrame, Container container)
        {
            _rootFrame = rootFrame;
            _container = container;
        }

        public void RegisterWithPhoneService(Type service, string phoneStateKey, Type implementation)
        {
        }

        public void RegisterWithAppSettings(Type service, string appSettingsKey, Type implementation)
        {
        }

        public void RegisterPhoneServices(bool treatViewAsLoaded = false)
        {
            _container.Register<IPhoneContainer>(this);
            _container.Register<INavigationService>(new FrameAdapter(_rootFrame, treatViewAsLoaded));
            _container.Register<IPhoneService>(new PhoneApplicationServiceAdapter(_rootFrame));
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
    }
}
