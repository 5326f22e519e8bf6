/*
 * Loads a server-side list one page at a time and appends the converted items to a bindable
 * collection that a view can show. Init resets the state, and each LoadDataAsync call requests the
 * page at the current offset through the supplied delegate. It maps each server item to an app
 * model and appends it. It then advances the offset and clears CanLoadMore once the server total
 * is reached or no page came back. The global busy indicator stays on for the duration of each
 * request.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Dorvira.AppServices.DataModels;
using Dorvira.AppServices.Exceptions;
using Dorvira.DomainEntities;
using Caliburn.Micro;
using Dorvira.AppServices;
using Dorvira.PhoneServices;

namespace Dorvira.AppServices
{
    public class ListDataLoader<TServerModel, TAppModel> : PropertyChangedBase
    {
        private readonly DorviraExceptionHandler _notificationService;
        private readonly IGlobalBusyIndicatorManager _busyIndicator;
        /// <summary>
        /// Page size sent with every request and the step by which _offset grows; CurrentPage
        /// divides by it, so it must not be zero.
        /// </summary>
        private readonly int _perRequestCount;
        private readonly Func<int, int, Task<IVirtualPage<TServerModel>>> _serviceRequest;
        private readonly Func<TServerModel, TAppModel> _modelProcessor;
        private bool _canLoadMore;
        private bool _isLoaded;

        /// <summary>
        /// Offset sent with the next request; it grows by the page size on each load, not by the
        /// number of items received.
        /// </summary>
        private int _offset;
        private BindableCollection<TAppModel> _items;

        public ListDataLoader(int perRequestCount,
                              Func<int, int, Task<IVirtualPage<TServerModel>>> serviceRequest,
                              Func<TServerModel, TAppModel> modelProcessor,
                              DorviraExceptionHandler notificationService,
                              IGlobalBusyIndicatorManager globalBusyIndicatorManager)
        {
            _perRequestCount = perRequestCount;
            _serviceRequest = serviceRequest;
            _modelProcessor = modelProcessor;
            _notificationService = notificationService;
            _busyIndicator = globalBusyIndicatorManager;
        }

        /// <summary>
        /// Must run before LoadDataAsync, because Items stays null until it is set here; calling it
        /// again starts over from offset 0 with a new empty collection.
        /// </summary>
        public virtual void Init()
        {
            _offset = 0;
            IsLoaded = false;
            Items = new BindableCollection<TAppModel>();
            CanLoadMore = true;
        }

        public BindableCollection<TAppModel> Items
        {
            get
            {
                return _items;
            }

            set
            {
                _items = value;
                NotifyOfPropertyChange("Items");
            }
        }

        /// <summary>
        /// Number of pages requested so far, e.g. offset 40 with a page size of 20 gives 2.
        /// </summary>
        public int CurrentPage
        {
            get
            {
                return _offset / _perRequestCount;
            }
        }

        public bool CanLoadMore
        {
            get { return _canLoadMore; }
            set
            {
                _canLoadMore = value;
                NotifyOfPropertyChange("CanLoadMore");
            }
        }

        public bool IsLoaded
        {
            get
            {
                return _isLoaded;
            }
            set
            {
                // Notifies only on a real change, unlike Items and CanLoadMore, which notify on
                // every set.
                if (value.Equals(_isLoaded)) return;
                _isLoaded = value;
                NotifyOfPropertyChange("IsLoaded");
            }
        }

        /// <summary>
        /// Загружает данные и обновляет Items и CanLoadMore
        /// </summary>
        public async Task LoadDataAsync()
        {
            // The finally block clears the flag even when the request throws; exceptions other
            // than NotFoundException then leave this method before the offset or Items change.
            _busyIndicator.IsBusy = true;
            List<TServerModel> list = new List<TServerModel>();
            IVirtualPage<TServerModel> page = null;
            try
            {
                page = await _serviceRequest(_offset, _perRequestCount);
                list = page.ToList();
                IsLoaded = true;
            }
            catch (NotFoundException)
            {
                //cant find anything
            }
            finally
            {
                _busyIndicator.IsBusy = false;
            }

            // After a NotFoundException, page is still null and list is empty, so the else branch
            // ends paging for any positive page size.
            if (page != null)
            {
                // Pauses an attached debugger whenever a page comes back shorter than requested.
                if (list.Count < _perRequestCount && Debugger.IsAttached)
                {
                    Debugger.Break();
                }

                // With page size 20 and TotalCount 45, the loads at offsets 0 and 20 end at 20 and
                // 40 and keep paging on; the load at 40 returns 5 items, 45 >= 45 is true, and
                // paging stops.
                if(!page.TotalCount.HasValue || _offset + list.Count >= page.TotalCount.Value) 
                    CanLoadMore = false;
            }
            else
            {
                if (list.Count < _perRequestCount)
                    CanLoadMore = false;
            }

            // Advances even when the page was short or empty.
            _offset += _perRequestCount;

            var adsToCreate = list.Select(_modelProcessor).ToArray();

            // An empty collection takes the whole batch in one AddRange call; otherwise the items
            // are appended one by one.
            if (Items.Count == 0)
            {
                Items.AddRange(adsToCreate);
            }
            else
            {
                foreach (var adDataModel in adsToCreate)
                {
                    Items.Add(adDataModel);
                }
            }

        }
    }
}
