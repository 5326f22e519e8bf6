using System;
using System.Threading.Tasks;
using Dorvira.AppServices.Controllers;
using Dorvira.AppServices.Exceptions;
using Dorvira.AppServices.Tombstoning.DTO;
using Dorvira.AppServices.ViewModels.Pages.Map;
using Dorvira.DomainEntities;
using Caliburn.Micro;
using Dorvira.DomainLogic;
using Dorvira.PhoneServices;
using Dorvira.Localization;
using Microsoft.Phone.Tasks;
using Ad = Dorvira.AppServices.Tombstoning.DTO.Ad;

namespace Dorvira.AppServices.ViewModels.Pages.AdDetails
{
    /// <summary>
    /// As a OneActive conductor, the Items collection is the pivot's tab list, so adding or
    /// removing a child screen adds or removes a tab.
    /// </summary>
    public class AdDetailsPivotViewModel : Conductor<Screen>.Collection.OneActive
    {
        /// <summary>
        /// The child screens are kept in fields as well as in Items, because the load step may
        /// remove them from Items and the actions still read from them afterwards.
        /// </summary>
        readonly AdInfoViewModel _adInfoVm;
        readonly AdDescriptionViewModel _adDescriptionVm;
        readonly AdPhotosViewModel _adPhotosVm;

        readonly IDorviraDataProvider _dataProvider;
        readonly IGlobalBusyIndicatorManager _globalBusyIndicatorManager;
        readonly INotificationService _notificationService;
        readonly INavigationService _navigationService;
        readonly IGenericStorage<Ad> _favoritesStorage;
        readonly TileManager _tileManager;
        readonly IAnalytics _analytics;
        readonly OverlayBusyIndicator _overlayBusyIndicator;
        readonly CategoryController _categoryController;

        bool _isLoaded;
        Dorvira.DomainEntities.AdDetails _adDetails;
        bool _canDialNumber;
        bool _hasManyImages;
        bool _canSendMessage;
        
        /// <summary>
        /// Backing field for the lazily built favorites key; see StoredAd.
        /// </summary>
        Ad _storedAd;

        bool _canPinToStart;

        int _selectedPivotIndex;
        string _id;
        bool _inFavorites;

        bool _canShowOnMap;

        string _errorText;
        bool _allowMap;

        /// <summary>
        /// Items are added in the order info, description, photos, which sets the tab order that
        /// SelectedPivotIndex refers to.
        /// </summary>
        public AdDetailsPivotViewModel(AdInfoViewModel adInfoVM, AdDescriptionViewModel adDescriptionVM, AdPhotosViewModel adPhotosVM,
            IDorviraDataProvider dataProvider, IGlobalBusyIndicatorManager globalBusyIndicator, INotificationService notificationService,
            INavigationService navigationService, IGenericStorage<Ad> favoritesStorage, TileManager tileManager, IAnalytics analytics,
            OverlayBusyIndicator overlayBusyIndicator, CategoryController categoryController)
        {
            DisplayName = UIStrings.AdDetailsPivot_Title;
            
            _adInfoVm = adInfoVM;
            _adDescriptionVm = adDescriptionVM;
            _adPhotosVm = adPhotosVM;

            _dataProvider = dataProvider;
            _globalBusyIndicatorManager = globalBusyIndicator;
            _notificationService = notificationService;
            _navigationService = navigationService;
            _favoritesStorage = favoritesStorage;
            _tileManager = tileManager;
            _analytics = analytics;
            _overlayBusyIndicator = overlayBusyIndicator;
            _categoryController = categoryController;

            Items.Add(adInfoVM);
            Items.Add(adDescriptionVM);
            Items.Add(adPhotosVM);
        }
        
        public string ErrorText
        {
            get{ return _errorText; }
            set
            {
                _errorText = value;
                NotifyOfPropertyChange(() => ErrorText);
            }
        }

        public int SelectedPivotIndex
        {
            get { return _selectedPivotIndex; }
            set
            {
                _selectedPivotIndex = value;
                NotifyOfPropertyChange(() => SelectedPivotIndex);
            }
        }
        /// <summary>
        /// Id and Status are read only when the screen initializes, so they must be set before
        /// that; changing them later does not trigger a reload.
        /// </summary>
        public string Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public bool IsLoaded
        {
            get { return _isLoaded; }
            set
            {
                _isLoaded = value;
                NotifyOfPropertyChange(()=>IsLoaded);
            }
        }

        public bool HasManyImages
        {
            get { return _hasManyImages; }
            set
            {
                _hasManyImages = value;
                NotifyOfPropertyChange(() => HasManyImages);
            }
        }

        public bool CanDialNumber
        {
            get { return _canDialNumber; }
            set
            {
                _canDialNumber = value;
                NotifyOfPropertyChange(() => CanDialNumber);
            }
        }

		public bool CanSendMessage
		{
		    get
		    {
		        return _canSendMessage;
		    }
		    set
		    {
		        _canSendMessage = value;
                NotifyOfPropertyChange(()=>CanSendMessage);
		    }
		}

        public bool CanPinToStart
        {
            get { return _canPinToStart; }
            set
            {
                _canPinToStart = value;
                NotifyOfPropertyChange(() => CanPinToStart);
            }
        }

        public bool AllowMap
        {
            get { return _allowMap; }
            set
            {
                _allowMap = value;
                NotifyOfPropertyChange(()=>AllowMap);
            }
        }

        /// <summary>
        /// The change is raised by its string name rather than by a lambda; renaming the property
        /// requires updating that string.
        /// </summary>
        public bool InFavorites
        {
            get { return _inFavorites; }
            set
            {
                _inFavorites = value;
                NotifyOfPropertyChange("InFavorites");
            }
        }

        /// <summary>
        /// Built once from the current Id and then reused. If Id changes after the first read,
        /// favorites lookups still use the old Id.
        /// </summary>
        Ad StoredAd
        {
            get
            {
                return _storedAd ?? (_storedAd = new Ad { Id = Id });
            }
        }
        
        public bool CanShowOnMap
        {
            get { return _canShowOnMap; }
            set
            {
                _canShowOnMap = value;
                NotifyOfPropertyChange(() => CanShowOnMap);
            }
        }

        public string ImageUrl { get; set; }
        public AdStatus Status { get; set; }

        #region Actions

        /// <summary>
        /// Reads the seller and phone from `_adDetails`, so it relies on loading having finished;
        /// by Caliburn convention, CanDialNumber guards this action.
        /// </summary>
        public void DialNumber()
        {
            var displayName = String.Format("{0} ({1})", _adDetails.Seller.Name, _adDetails.Title);

            // Analytics
            _analytics.Call();

            var task = new PhoneCallTask
            {
                PhoneNumber = _adDetails.Phone,
                DisplayName = displayName
            };

            task.Show();
        }

        /// <summary>
        /// The photo list and the selected image are passed through TransientStorage, and only
        /// their keys go into the navigation URI.
        /// </summary>
        public void OpenMainImageInGallery()
        {
            if (_adInfoVm.Image == null)
                return;
            
            _navigationService.UriFor<AdGalleryPageViewModel>()
                .WithParam(vm => vm.PhotosKey, TransientStorage.Put(_adPhotosVm.Photos))
                .WithParam(vm => vm.SelectedPhotoKey, TransientStorage.Put(_adInfoVm.Image))
                .Navigate();

            _analytics.NavigateToGallery(fromAdInfo: true);
        }

        public void SendMessage()
        {
            if (_adDetails == null)
                return;

            _navigationService.UriFor<MessagePageViewModel>()
                .WithParam(vm => vm.AdId, _adDetails.Id)
                .Navigate();
        }

        /// <summary>
        /// Toggles favorites membership using the StoredAd key. Only adding is reported to
        /// analytics; removing is not.
        /// </summary>
        public void AddToFavorites()
        {
            if (InFavorites)
            {
                _favoritesStorage.Remove(StoredAd);
                InFavorites = false;
            }
            else
            {
                _favoritesStorage.Add(StoredAd);
                InFavorites = true;
                _analytics.AddToFavorites();
            }
        }

        /// <summary>
        /// Builds the link from Id and uses the loaded ad's title as the message, so it also relies
        /// on `_adDetails` being set.
        /// </summary>
        public void Share()
        {
            var task = new ShareLinkTask
            {
                LinkUri = new Uri("http://classifieds.example/" + Id, UriKind.Absolute),
                Message = _adDetails.Title
            };

            task.Show();
        }

        /// <summary>
        /// The overlay stays visible until TileManager invokes TileAdded.
        /// </summary>
        public void PinToStart()
        {
            _overlayBusyIndicator.StartWork();
            _tileManager.CreateAdTile(_adDetails, TileAdded);
            // Cleared at once so the action cannot be repeated while the tile is still being
            // created; TileAdded works out the real value afterwards.
            CanPinToStart = false;
        }

        public void ShowOnMap()
        {
            _navigationService
                .UriFor<SingleAdMapPageViewModel>()
                .WithParam(vm => vm.AdId, Id)
                .Navigate();
        }

        #endregion

        /// <summary>
        /// Loading starts here as fire-and-forget, so initialization returns before the data
        /// arrives.
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();
            LoadDataAsync();
        }

        /// <summary>
        /// Re-checks whether the ad's tile exists every time the screen becomes active, since the
        /// tile may have been removed while the user was elsewhere. Before the load completes,
        /// `_adDetails` is null and the check is skipped.
        /// </summary>
        protected override void OnActivate(System.Windows.Navigation.NavigationEventArgs navMode = null)
        {
            base.OnActivate(navMode);
            if (_adDetails != null)
                CanPinToStart = !_tileManager.IsTileExist(_adDetails);
        }

        /// <summary>
        /// Callback from CreateAdTile: hides the overlay and recomputes the pin flag from the
        /// actual tile state.
        /// </summary>
        void TileAdded()
        {
            _overlayBusyIndicator.StopWork();
            CanPinToStart = !_tileManager.IsTileExist(_adDetails);
        }

        /// <summary>
        /// The global busy flag is raised for the whole load and always cleared in finally. Only
        /// NotFoundException is turned into an error message.
        /// </summary>
        async void LoadDataAsync()
        {
            _globalBusyIndicatorManager.IsBusy = true;
            try
            {
                // Favorites state comes from local storage, so it is set before the network
                // request.
                InFavorites = _favoritesStorage.Exists(StoredAd);
                
                // The active-only flag passed to the provider is true only when Status is Active.
                var adDetails = await _dataProvider.GetAdDetails(Id, Status == AdStatus.Active);

                // Must be assigned before LoadData, because its tile check reads the field rather
                // than its parameter.
                _adDetails = adDetails;

                // первой загружается инфа, потом происходит Activate
                // для того, чтобы сразу показать изображения
                _adInfoVm.LoadDataAsync(adDetails, ImageUrl);
                _adDescriptionVm.LoadData(adDetails);
                _adPhotosVm.LoadData(adDetails);

                // Runs after the child screens have their data, because it may remove the
                // description or photos tab.
                await LoadData(adDetails);
                IsLoaded = true;
            }
            catch(NotFoundException)
            {
                // Вероятно объявление было заблокировано.

                ErrorText = GetErrorText();
            }
            finally
            {
                _globalBusyIndicatorManager.IsBusy = false;
            }
        }

        /// <summary>
        /// Sets the action flags from the loaded ad and prunes tabs. The map flag is awaited last,
        /// so it can arrive after the other flags are already visible.
        /// </summary>
        async Task LoadData(Dorvira.DomainEntities.AdDetails adDetails)
        {
			// Calling needs both a seller (used for the call's display name) and a phone number.
			CanDialNumber = adDetails.Seller != null && adDetails.Phone != null;
			CanSendMessage = !adDetails.PhoneOnly;

            // Проверка возможности закрепления на старте
			CanPinToStart = !_tileManager.IsTileExist(_adDetails);

            // Проверка возможности отображения на карте
            CanShowOnMap = adDetails.Coordinates != null;

			// A null or empty description removes the description tab.
			if (String.IsNullOrEmpty(adDetails.Description))
				Items.Remove(_adDescriptionVm);

			// The photos tab is kept only for two or more images. For example, Count 1 removes it
			// and Count 2 keeps it; a null list also removes it.
			if (adDetails.Images == null || adDetails.Images.Count <= 1)
				Items.Remove(_adPhotosVm);

            // Map support depends on the ad's category and is separate from CanShowOnMap, which
            // only checks that coordinates exist.
            AllowMap = await _categoryController.IsMapSupported(adDetails.CategoryId);
        }

        /// <summary>
        /// Chooses the message's final word from Status. Every case uses the same template.
        /// </summary>
        string GetErrorText()
        {
            const string noun = "удалено";

            switch (Status)
            {
                case AdStatus.Removing:
                    return string.Format("Детали объявления недоступны. Вероятно объявление было {0}.", "заблокировано");
                case AdStatus.Closed:
                    return string.Format("Детали объявления недоступны. Вероятно объявление было {0}.", "закрыто");
                case AdStatus.Rejected:
                    return string.Format("Детали объявления недоступны. Вероятно объявление было {0}.", "отклонено");
                case AdStatus.Removed:
                    return string.Format("Детали объявления недоступны. Вероятно объявление было {0}.", "удалено");
                default:
                    // Any status not listed, including Active, gets the same text as Removed,
                    // because noun holds the same word.
                    return string.Format("Детали объявления недоступны. Вероятно объявление было {0}.", noun);
            }
        }
    }
}
