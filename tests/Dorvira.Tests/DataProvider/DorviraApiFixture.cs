using System;
using System.Linq;
using Caliburn.Micro;
using Dorvira.AppServices.Controllers;
using Dorvira.AppServices.Impl;
using Dorvira.AppServices.Impl.Cache;
using Dorvira.Core.Utils.Impl;
using Dorvira.DomainLogic;
using Dorvira.PhoneServices;
using DorviraApi;
using Microsoft.AspNetCore.Builder;

namespace Dorvira.Tests.DataProvider
{
    /// <summary>
    /// Starts stubs/DorviraApi once for the tests of the "DorviraApi" collection, on a free
    /// 127.0.0.1 port, points DORVIRA_URL at it, and gives the data provider as AppBootstrapper
    /// composes it. Tests that need the server join that collection, so they share one server
    /// and never run at the same time.
    /// </summary>
    public class DorviraApiFixture : IDisposable
    {
        private readonly WebApplication _server;

        public DorviraApiFixture()
        {
            _server = DorviraApiServer.Start(0);
            Url = _server.Urls.First() + "/";
            Environment.SetEnvironmentVariable("DORVIRA_URL", Url);
            LocationController = new LocationController(new DorviraSettings(new SettingsStorage()), new EventAggregator());
            DataProvider = CreateDataProvider();
        }

        public string Url { get; private set; }

        public LocationController LocationController { get; private set; }

        public IDorviraDataProvider DataProvider { get; private set; }

        /// <summary>
        /// A new provider over a fresh cache, for the base URL that DORVIRA_URL holds now.
        /// </summary>
        public IDorviraDataProvider CreateDataProvider()
        {
            var loggerFactory = new DefaultLoggerFactory();
            var cacheProvider = new CacheProvider(new CacheEntityFactory(), new CachePriorityManager());
            return new DorviraWebServiceDataProvider(loggerFactory, new RestSharpClient(cacheProvider, loggerFactory), LocationController);
        }

        public void Dispose()
        {
            _server.DisposeAsync().AsTask().Wait();
        }
    }
}
