/*
 * Lets Caliburn.Micro's phone services resolve through a Funq container. RegisterPhoneServices
 * puts this adapter, navigation over the root frame, the phone service, an event aggregator and a
 * window manager into the container. It then starts a task controller and a storage coordinator.
 * The order matters: both starters resolve the phone service, and the task controller also needs
 * the event aggregator, so they only work after those registrations.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using Caliburn.Micro;
using Funq;

namespace Dorvira.App
{
    public class PhoneFunqContainer : IPhoneContainer
    {
        /// <summary>
        /// This is the same frame that is wrapped by both the navigation adapter and the phone
        /// service adapter.
        /// </summary>
        protected readonly Frame RootFrame;
        private readonly Container _container;

        public event Action<object> Activated;

        public PhoneFunqContainer(Frame rootFrame, Container container)
        {
            RootFrame = rootFrame;
            _container = container;
        }

        public void RegisterWithPhoneService(Type service, string phoneStateKey, Type implementation)
        {

        }

        public void RegisterWithAppSettings(Type service, string appSettingsKey, Type implementation)
        {

        }

        public virtual void RegisterPhoneServices(bool treatViewAsLoaded = false)
        {
            _container.Register<IPhoneContainer>(this);
            // treatViewAsLoaded is only passed through to the frame adapter.
            _container.Register<INavigationService>(new FrameAdapter(RootFrame, treatViewAsLoaded));
            _container.Register<IPhoneService>(new PhoneApplicationServiceAdapter(RootFrame));

            // These two are registered as factory lambdas, unlike the ready instances registered
            // above.
            _container.Register(c => (IEventAggregator) new EventAggregator());
            _container.Register(c => (IWindowManager) new WindowManager());

            EnableTaskController();
            EnableStorageCoordinator();
        }

        public void EnableStorageCoordinator()
        {
            // The list is built once, resolving its dependencies right now. The factory below
            // captures it, so every StorageCoordinator the factory makes shares these mechanisms.
            var mechanisms = new List<IStorageMechanism>
            {
                new PhoneStateStorageMechanism(this._container.Resolve<IPhoneContainer>(), this._container.Resolve<IPhoneService>()),
                new AppSettingsStorageMechanism(this._container.Resolve<IPhoneContainer>())
            };

            _container.Register(c => new StorageCoordinator(
                    c.Resolve<IPhoneContainer>(), 
                    c.Resolve<IPhoneService>(),
                    mechanisms,
                    c.Resolve<IEnumerable<IStorageHandler>>()
                )
            );

            // The factory runs here, so the handler collection must already be resolvable at this
            // point.
            var storageCoordinator = _container.Resolve<StorageCoordinator>();

            // Started immediately, so storage coordination is active as soon as phone services are
            // registered.
            storageCoordinator.Start();
        }

        protected void EnableTaskController()
        {
            _container.Register(c => new TaskController(
                    c.Resolve<IPhoneService>(), 
                    c.Resolve<IEventAggregator>()
                )
            );

            var taskController = _container.Resolve<TaskController>();

            // Started right after registration, like the storage coordinator.
            taskController.Start();
        }
    }
}
