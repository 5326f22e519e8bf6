// The phone's part of Dorvira, for the core that runs here: on a phone, the runtime makes the application and its
// service, and App.xaml creates AppBootstrapper (Dorvira.App), which composes the app and opens the first page. AppHost
// does the same over the stand-ins, with Dorvira.App's own AppBootstrapper (its host's part is AppBootstrapper.cs here);
// the example and the tests start and drive the app through it.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using Caliburn.Micro;
using Dorvira.App;
using Funq;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace Dorvira.Example
{
    public class AppHost
    {
        private readonly AppBootstrapper _bootstrapper;

        /// <summary>
        /// Starts the app as the phone does: a new application and application service, the latter holding the
        /// phone state kept over a tombstone when one is given, then the bootstrapper. The phone's Launching or
        /// Activated comes after, through Service. A new app is a new process on the phone, so what an earlier
        /// bootstrapper added to MessageBinder's converters is gone.
        /// </summary>
        public AppHost(IDictionary<string, object> tombstonedState = null)
        {
            new Application();
            Service = new PhoneApplicationService();
            if (tombstonedState != null)
                foreach (var entry in tombstonedState)
                    Service.State[entry.Key] = entry.Value;
            MessageBinder.CustomConverters.Clear();
            _bootstrapper = new AppBootstrapper();
        }

        public PhoneApplicationService Service { get; private set; }

        public PhoneApplicationFrame RootFrame
        {
            get { return _bootstrapper.RootFrame; }
        }

        public Container Container
        {
            get { return _bootstrapper.Container; }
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
    }
}
