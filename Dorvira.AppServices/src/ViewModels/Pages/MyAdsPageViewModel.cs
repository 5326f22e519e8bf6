/*
 * Lists the ads kept in local storage by sending their ids to the data provider, then prunes any
 * stored ad the provider no longer returned. Removing an ad from the page drops it from both local
 * storage and the displayed list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dorvira.AppServices.Controllers;
using Dorvira.AppServices.Tombstoning.DTO;
using Dorvira.DomainLogic;
using Dorvira.PhoneServices;

namespace Dorvira.AppServices.ViewModels.Pages
{
	public class MyAdsPageViewModel : AdsListViewModelBase
	{
		private readonly IGenericStorage<Ad> _myAds;

		public MyAdsPageViewModel(
			IDorviraDataProvider dataProvider,
			IGlobalBusyIndicatorManager busyIndicator,
			Caliburn.Micro.INavigationService navigationService,
			IGenericStorage<Ad> myAds,
			AdController adController,
			NavigationFixService navigationFixService)
			: base(dataProvider, busyIndicator, navigationService, adController, navigationFixService)
		{
			_myAds = myAds;
		}

		protected override Task<List<Dorvira.DomainEntities.Ad>> GetAds()
		{
			return DataProvider.GetAds(_myAds.Items.Select(a => a.Id), true);
		}

		protected override void OnAdsLoaded(List<Dorvira.DomainEntities.Ad> ads)
		{
			ClearMyAdsStorage(ads);
		}

		private void ClearMyAdsStorage(IEnumerable<Dorvira.DomainEntities.Ad> ads)
		{
			// A stored ad is kept only if some loaded ad shares its id, so an empty loaded list
			// removes every stored ad.
			var adsToRemove = _myAds.Items.Where(myAd => ads.All(a => a.Id != myAd.Id));
			foreach (var adToRemove in adsToRemove)
			{
				_myAds.Remove(adToRemove);
			}
		}

		public void Remove(object dataContext)
		{
			var dataModel = (Dorvira.AppServices.DataModels.AdDataModel)dataContext;
			// Single throws unless exactly one stored ad has the data model's id.
			var ad = _myAds.Items.Single(a => a.Id == dataModel.Id);
			_myAds.Remove(ad);
			RemoveItem(dataModel);
		}
	}
}
