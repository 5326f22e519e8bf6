/*
 * Pins and updates Start-screen live tiles for ad details and saved search queries. Each tile is
 * keyed by the navigation URI of its target view model with the item's id, and the lookup methods
 * rebuild the same URI to find an existing tile. An ad tile with an image is created only after
 * AdTile reports the image as loaded or failed. An ad tile without an image is created at once.
 */
using System;
using System.Linq;
using Dorvira.AppServices.Controllers;
using Dorvira.AppServices.DataModels;
using Dorvira.AppServices.Tiles;
using Dorvira.AppServices.ViewModels.Pages;
using Dorvira.AppServices.ViewModels.Pages.AdDetails;
using Dorvira.DomainEntities;
using Dorvira.DomainLogic.Converters;
using Caliburn.Micro;
using Microsoft.Phone.Shell;
using Telerik.Windows.Controls;

namespace Dorvira.AppServices
{
    public class TileManager
    {
        private readonly INavigationService _navigationService;
        private readonly StoredQueryController _storedQueryController;

        public TileManager(
            INavigationService navigationService, 
            StoredQueryController storedQueryController)
        {
            _navigationService = navigationService;
            _storedQueryController = storedQueryController;
        }

        public void CreateAdTile(AdDetails adDetails, Action callback)
        {
            Uri imageUri = null;
            // Only the first image is used, taken as its BigImageUri.
            if (adDetails.Images != null && adDetails.Images.Any())
            {
                imageUri = new Uri(adDetails.Images.First().BigImageUri);
            }
            string text;
            // The summary is stripped of HTML tags; when there is no summary, the ad title is used
            // as the tile text.
            if (adDetails.Params != null && !string.IsNullOrEmpty(adDetails.Params.Summary))
            {
                text = HtmlTagRemover.RemoveTagsWithoutContent(adDetails.Params.Summary);
            }
            else
            {
                text = adDetails.Title;
            }

            var tile = new AdTile(text,  imageUri);

            // With an image, creation and the callback wait for the ImageLoaded event, so they run
            // later; without one, both happen before CreateAdTile returns.
            if(imageUri != null)
                tile.ImageLoaded += loadedTile => TileImageLoaded(loadedTile, adDetails, callback);
            else
            {
                TileImageLoaded(tile, adDetails, callback);
            }
        }

        private void TileImageLoaded(AdTile tile, AdDetails adDetails, Action callback)
        {
            var tileData = new RadExtendedTileData();
            tileData.VisualElement = tile;

            // This URI must match the one built in IsTileExist for the same ad, or lookups will
            // not find the pinned tile.
            Uri url = _navigationService.UriFor<AdDetailsPivotViewModel>()
                                        .WithParam(vm => vm.Id, adDetails.Id)
                                        .BuildUri();
            // An existing tile with this URI is updated, otherwise a new one is created; the
            // callback runs after that.
            LiveTileHelper.CreateOrUpdateTile(tileData, url);
            if (callback != null)
            {
                callback();
            }
        }

        public bool IsTileExist(AdDetails adDetails)
        {
            var url = _navigationService.UriFor<AdDetailsPivotViewModel>()
                                        .WithParam(vm => vm.Id, adDetails.Id)
                                        .BuildUri();

            ShellTile tile = LiveTileHelper.GetTile(url);
            return tile != null;

        }

        public bool IsTileExist(StoredQueryDataModel searchFilter)
        {
            var tile = GetTile(searchFilter);
            return tile != null;

        }

        /// <summary>
        /// Shared by the existence check and removal, and built with the same parameter as
        /// CreateSearchQueryTile, so all three address the same tile.
        /// </summary>
        private ShellTile GetTile(StoredQueryDataModel searchFilter)
        {
            var url = _navigationService.UriFor<AdsListPageViewModel>()
                                        .WithParam(vm => vm.FavoriteStoredQueryId, searchFilter.Id)
                                        .BuildUri();

            return LiveTileHelper.GetTile(url);
        }

        public void CreateSearchQueryTile(StoredQueryDataModel searchFilter)
        {
            var tileData = new RadExtendedTileData();

            // The caption is the summary text that the stored-query controller builds for the
            // filter.
            string caption = _storedQueryController.CreateSummary(searchFilter);

            var tile = new SearchTile(caption);

            tileData.VisualElement = tile;

            Uri url = _navigationService.UriFor<AdsListPageViewModel>()
                                        .WithParam(vm=>vm.FavoriteStoredQueryId, searchFilter.Id)
                                        .BuildUri();

            LiveTileHelper.CreateOrUpdateTile(tileData, url);
        }

        public void RemoveSearchQueryTile(StoredQueryDataModel searchFilter)
        {
            var tile = GetTile(searchFilter);

            // Removing a query with no pinned tile does nothing.
            if (tile != null)
            {
                tile.Delete();
            }
        }
    }
}
