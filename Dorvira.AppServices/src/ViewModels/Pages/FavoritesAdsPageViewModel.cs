/*
 * Shows the ads the user saved as favorites: it loads them by the Ids held in favorites storage,
 * then deletes stored entries whose Ids the loaded ads no longer contain. On each activation it
 * drops list items whose Ids have left storage and then calls GoBackIfItemsIsEmpty. Removing an ad
 * takes it out of both storage and the displayed list, and opening details also records an
 * analytics event.
 */
using Dorvira.DomainLogic;
using Caliburn.Micro;
using Dorvira.AppServices.Tombstoning.DTO;
using Dorvira.PhoneServices;
using System.Collections.Generic;
using System.Linq;
using Dorvira.AppServices.Controllers;
using Dorvira.AppServices.DataModels;

namespace Dorvira.AppServices.ViewModels.Pages
{
    public class FavoritesAdsPageViewModel : AdsListViewModelBase
    {
        private readonly IGenericStorage<Ad> _favoritesStorage;
        private readonly IAnalytics _analytics;

        public FavoritesAdsPageViewModel(
            INavigationService navigationService,
            IGenericStorage<Ad> favoritesStorage,
            IGlobalBusyIndicatorManager busyIndicatorManager,
            AdController adController,
            IDorviraDataProvider dataProvider,
            IAnalytics analytics,
            NavigationFixService navigationFixService)
            : base(dataProvider, busyIndicatorManager, navigationService, adController, navigationFixService)
        {
            _favoritesStorage = favoritesStorage;
            _analytics = analytics;
        }

        public override void GoToDetails(AdDataModel dataModel)
        {
            base.GoToDetails(dataModel);
            _analytics.NavigateFromFavoritesToAdDetails();
        }

        public void Remove(object data)
        {
            // Throws InvalidCastException if the bound data is not an AdDataModel.
            var ad = (AdDataModel) data;
            // Single needs exactly one stored favorite with this Id; none or duplicates throw
            // InvalidOperationException before anything is removed.
            var favoriteAd = _favoritesStorage.Items.Single(a => a.Id == ad.Id);
            _favoritesStorage.Remove(favoriteAd);
            RemoveItem(ad);
        }
        
        protected override void OnActivate(System.Windows.Navigation.NavigationEventArgs navMode = null)
        {
            base.OnActivate(navMode);
            // Pruning comes before the emptiness check so that check sees the pruned list.
            HideRemovedItems();
            GoBackIfItemsIsEmpty();
        }

        protected override System.Threading.Tasks.Task<List<Dorvira.DomainEntities.Ad>> GetAds()
        {
            return DataProvider.GetAds(_favoritesStorage.Items.Select(a=>a.Id), true);
        }

        protected override void OnAdsLoaded(List<Dorvira.DomainEntities.Ad> ads)
        {
            ClearAdsStorage(ads);
        }

        private void ClearAdsStorage(IEnumerable<Dorvira.DomainEntities.Ad> ads)
        {
            // Keeps only stored favorites whose Id is among the loaded ads; for example, stored
            // Ids 1, 2, 3 and loaded Ids 1, 3 remove 2, and an empty ads list removes every stored
            // favorite.
            var forRemove = _favoritesStorage.Items.Where(myAd => ads.All(a => a.Id != myAd.Id));
            foreach (var ad in forRemove)
                _favoritesStorage.Remove(ad);
        }

        private void HideRemovedItems()
        {
            // Items stays null until ads are loaded, so there is nothing to prune.
            if (Items == null)
                return;

            // The Id list is built once, so the filter below does not query storage for every
            // item.
            var favoritesIds = _favoritesStorage.Items.Select(f => f.Id).ToList();
            var array = Items.Where(item => !favoritesIds.Contains(item.Id)).ToList();
            Items.RemoveRange(array);
        }
    }
}
