/*
 * Builds ListDataLoader instances that all share this factory's busy-indicator manager and
 * exception handler. Callers then supply only the page size, the paging request delegate and the
 * item converter.
 */
using System;
using Dorvira.AppServices.Exceptions;
using Dorvira.DomainEntities;
using Caliburn.Micro;
using Dorvira.PhoneServices;

namespace Dorvira.AppServices
{
    public class ListDataLoaderFactory
    {
        private readonly IGlobalBusyIndicatorManager _globalBusyIndicatorManager;
        private readonly DorviraExceptionHandler _notificationService;

        public ListDataLoaderFactory(IGlobalBusyIndicatorManager globalBusyIndicatorManager, DorviraExceptionHandler notificationService)
        {
            _globalBusyIndicatorManager = globalBusyIndicatorManager;
            _notificationService = notificationService;
        }

        public ListDataLoader<TServerModel, TAppModel> Create<TServerModel, TAppModel>(int perRequestCount, Func<int, int, System.Threading.Tasks.Task<IVirtualPage<TServerModel>>> serviceRequest, Func<TServerModel, TAppModel> modelProcessor)
        {
            // Argument order follows the loader's constructor: the exception handler comes before
            // the busy-indicator manager.
            return new ListDataLoader<TServerModel, TAppModel>(perRequestCount, serviceRequest, modelProcessor, _notificationService, _globalBusyIndicatorManager);
        }
    }
    
}
