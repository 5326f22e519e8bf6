// Stand-in for Caliburn.Micro 1.x PhoneBootstrapper (Windows Phone): what the phone does once App.xaml has created
// the bootstrapper. The frame from CreatePhoneApplicationFrame becomes RootFrame, IoC looks up through
// GetInstance, GetAllInstances and BuildUp, the application service's Launching, Activated, Deactivated and
// Closing and Application.UnhandledException go to the On... methods, and Configure runs. The application and
// its service are the host's: those current when the bootstrapper is created.
using System;
using System.Collections.Generic;
using System.Windows;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace Caliburn.Micro
{
    public abstract class PhoneBootstrapper
    {
        protected PhoneBootstrapper()
        {
            RootFrame = CreatePhoneApplicationFrame();
            IoC.GetInstance = GetInstance;
            IoC.GetAllInstances = GetAllInstances;
            IoC.BuildUp = BuildUp;
            var service = PhoneApplicationService.Current;
            service.Launching += OnLaunch;
            service.Activated += OnActivate;
            service.Deactivated += OnDeactivate;
            service.Closing += OnClose;
            Application.Current.UnhandledException += OnUnhandledException;
            Configure();
        }

        public PhoneApplicationFrame RootFrame { get; private set; }

        protected abstract PhoneApplicationFrame CreatePhoneApplicationFrame();

        protected abstract void Configure();

        protected abstract object GetInstance(Type serviceType, string key);

        protected abstract IEnumerable<object> GetAllInstances(Type serviceType);

        protected abstract void BuildUp(object instance);

        protected virtual void OnUnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
        }

        protected virtual void OnLaunch(object sender, LaunchingEventArgs e)
        {
        }

        protected virtual void OnActivate(object sender, ActivatedEventArgs e)
        {
        }

        protected virtual void OnDeactivate(object sender, DeactivatedEventArgs e)
        {
        }

        protected virtual void OnClose(object sender, ClosingEventArgs e)
        {
        }
    }
}
