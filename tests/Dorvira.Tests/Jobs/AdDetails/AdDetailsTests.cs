/*
 * Runs end-to-end scenarios on the ad details pivot against the server fixture. Each test launches
 * an AppHost and reaches the pivot either by picking a seeded ad on the panorama or by navigating
 * with the id of a freshly posted ad. It then drives the view models and checks their state, the
 * phone tasks recorded in LaunchedTasks, the shown message boxes, the live tiles and the stored
 * favourites. The pivot's items are read by position: info, then description, then photos. Steps
 * wait on a condition of the current page's view model rather than on a fixed delay.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Windows;
using System.Windows.Controls;
using Caliburn.Micro;
using Dorvira.AppServices;
using Dorvira.AppServices.ViewModels.Pages;
using Dorvira.AppServices.ViewModels.Pages.AdDetails;
using Dorvira.AppServices.ViewModels.Pages.MainPanorama;
using Dorvira.AppServices.ViewModels.Pages.Map;
using Dorvira.DomainEntities;
using Dorvira.DomainEntities.Parameters;
using Dorvira.DomainLogic;
using Dorvira.Example;
using Dorvira.Localization;
using Dorvira.Tests.DataProvider;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Controls.Maps.Core;
using Microsoft.Phone.Shell;
using Microsoft.Phone.Tasks;
using Xunit;
using Ad = Dorvira.AppServices.Tombstoning.DTO.Ad;

namespace Dorvira.Tests.Jobs.AdDetails
{
    /// <summary>
    /// Seed ad 1014: "1-комнатная квартира" in Moscow by the metro, two photos, seller Мария; 1002: a phone in
    /// Химки whose parameters come without a summary; 1019: blocked; 1039: removed.
    /// </summary>
    public class AdDetailsTests : JobTestBase
    {
        public AdDetailsTests(DorviraApiFixture api) : base(api)
        {
        }

        /// <summary>
        /// The ad is picked from the panorama's own list, so it must be among those loaded for the
        /// launched location; Single throws if the id is missing or repeated.
        /// </summary>
        private static AdDetailsPivotViewModel OpenFromPanorama(AppHost host, string id)
        {
            var panorama = host.WaitForPage<MainPanoramaViewModel>(vm => vm.IsLoaded);
            panorama.AdsViewModel.GoToDetails(panorama.AdsViewModel.Ads.Single(a => a.Id == id));
            return host.WaitForPage<AdDetailsPivotViewModel>(vm => vm.IsLoaded);
        }

        [Fact]
        public void Details_show_the_ad_its_description_and_photos()
        {
            var details = OpenFromPanorama(LaunchIn("50", "5001"), "1014");

            // The casts throw if the pivot's item order changes.
            var info = (AdInfoViewModel) details.Items[0];
            Assert.Equal(new[] { "1-комнатная квартира", "5616000", "руб.", "Мария", "Москва", "м. Китай-город, пр. Мира, 15" },
                         new[] { info.Title, info.Price, info.PriceMetric, info.Seller, info.Location, info.Address });
            // The view count is a total followed by today's count in brackets, for example 12
            // (сегодня 3).
            Assert.Matches(@"^\d+ \(сегодня \d+\)$", info.ViewsCount);
            Assert.Contains("Тип сделки: Продажа", info.ParamsSummary);
            Assert.Equal("Продаётся квартира, свободная продажа.", ((AdDescriptionViewModel) details.Items[1]).Description);
            Assert.Equal(2, ((AdPhotosViewModel) details.Items[2]).Photos.Count);
        }

        [Fact]
        public void Details_without_a_summary_list_the_parameters_of_the_category()
        {
            var host = LaunchIn("50", "5003");
            OpenFromPanorama(host, "1002");

            // Parameters may still be null when the pivot reports IsLoaded, so the test waits for
            // them separately.
            var info = (AdInfoViewModel) host.WaitForPage<AdDetailsPivotViewModel>(vm => ((AdInfoViewModel) vm.Items[0]).Parameters != null).Items[0];
            Assert.Null(info.ParamsSummary);
            Assert.Equal(new[] { "Производитель: Nokia", "Модель: Lumia 920" }, info.Parameters.Select(p => p.Title + ": " + p.Value));
        }

        [Fact]
        public void The_gallery_shows_the_photo_picked_and_its_place()
        {
            var host = LaunchIn("50", "5001");
            var photos = (AdPhotosViewModel) OpenFromPanorama(host, "1014").Items[2];

            // Picking the second of the two photos opens the gallery on that photo.
            photos.SelectPhoto(photos.Photos[1]);

            // OverlayText gives the shown photo's place out of the total, so 2 / 2 means the
            // second of two.
            var gallery = host.WaitForPage<AdGalleryPageViewModel>(vm => vm.OverlayText == "2 / 2");
            Assert.Equal(gallery.Photos[1], gallery.SelectedPhotoUri);
            // A device of several cores gets the big size on any connection.
            Assert.All(gallery.Photos, uri => Assert.Contains("/640x480/", uri));
            // Downloads every photo URI; an unreachable or failing address makes Wait throw and
            // fails the test.
            Assert.All(gallery.Photos, uri => new HttpClient().GetByteArrayAsync(uri).Wait());
        }

        [Fact]
        public void Calling_dials_the_sellers_number()
        {
            var details = OpenFromPanorama(LaunchIn("50", "5001"), "1014");

            Assert.True(details.CanDialNumber);
            details.DialNumber();

            // The display name joins the seller's name and the ad title in brackets.
            var call = LaunchedTasks.Shown.OfType<PhoneCallTask>().Single();
            Assert.Equal(new[] { "+7 921 000-00-03", "Мария (1-комнатная квартира)" }, new[] { call.PhoneNumber, call.DisplayName });
        }

        /// <summary>
        /// Posts an ad without a phone through the server and opens its details.
        /// </summary>
        private AdDetailsPivotViewModel OpenNewAd(string description)
        {
            // Posts the ad to the server with an empty parameter set and personal information
            // holding no phone, then takes the id the server returns.
            var id = Api.DataProvider.CreateNewAd(new NewAdSubmissionInfo
                {
                    Title = "Ноутбук", Description = description, Price = "20000",
                    Subcategory = new Category { Id = "32" }, Location = new CityOrRegion { Id = "5001" },
                    Parameters = new Dictionary<string, ParameterValueInfo>(),
                    PersonalInformation = new AdPersonalInformation { Email = "ivan@example.org", Name = "Иван", Password = "secret" }
                }).Result.Id;
            var host = LaunchIn("50", "5001");
            // Navigates straight to the pivot with the id as a page parameter instead of picking
            // the ad from the panorama list.
            host.Container.Resolve<INavigationService>().UriFor<AdDetailsPivotViewModel>().WithParam(vm => vm.Id, id).Navigate();

            return host.WaitForPage<AdDetailsPivotViewModel>(vm => vm.IsLoaded);
        }

        [Fact]
        public void An_ad_without_a_phone_cannot_be_called()
        {
            var details = OpenNewAd("Почти новый");

            Assert.False(details.CanDialNumber);
            // Sending a message stays possible even though calling is not.
            Assert.True(details.CanSendMessage);
        }

        [Fact]
        public void The_description_is_shown_without_its_tagged_parts()
        {
            var details = OpenNewAd("Почти новый.<div>Торг\nуместен</div>");

            // Everything from the tag on, including the line break inside it, is missing from the
            // shown description.
            Assert.Equal("Почти новый.", ((AdDescriptionViewModel) details.Items[1]).Description);
        }

        [Fact]
        public void A_message_is_checked_sent_and_the_app_goes_back()
        {
            var host = LaunchIn("50", "5001");
            var details = OpenFromPanorama(host, "1014");
            details.SendMessage();
            var message = host.WaitForPage<MessagePageViewModel>(vm => vm.AdId == "1014");

            // A whitespace-only name keeps CanSend false; once a real name is set, Send still
            // refuses the address with no dot after the @ and shows the invalid-email text.
            message.Name = " ";
            message.Mail = "oleg@example";
            // This input has 1200 characters, while MessageLength reads 1000 below.
            message.Message = new string('а', 1200);
            Assert.False(message.CanSend);
            message.Name = "Олег";
            Assert.Equal(1000, message.MessageLength);
            message.Send();
            // MessageBox.Shown holds the texts of the boxes shown so far, and here there is
            // exactly one.
            Assert.Equal(new[] { UIStrings.MessagePage_InvalidEmailMessage }, MessageBox.Shown);
            message.Mail = "oleg@example.org";
            message.Send();

            // After a successful send the app goes back to the very same pivot instance, not to a
            // new one.
            Assert.Same(details, host.WaitForPage<AdDetailsPivotViewModel>(vm => true));
            Assert.True(message.SendSuccess);
        }

        [Fact]
        public void A_message_to_a_removed_ad_is_refused()
        {
            var host = LaunchIn("50", "5001");
            host.WaitForPage<MainPanoramaViewModel>(vm => vm.IsLoaded);
            // Opens the message page for the removed ad directly, without opening its details
            // first.
            host.Container.Resolve<INavigationService>().UriFor<MessagePageViewModel>().WithParam(vm => vm.AdId, "1039").Navigate();
            var message = host.WaitForPage<MessagePageViewModel>(vm => true);
            message.Name = "Олег";
            message.Mail = "oleg@example.org";
            message.Message = "Ещё продаётся?";

            message.Send();

            // The send has finished once a message box appears; the server's refusal produces the
            // failure text.
            host.WaitForPage<MessagePageViewModel>(vm => MessageBox.Shown.Count > 0);
            Assert.StartsWith("Не удалось отправить сообщение", MessageBox.Shown.Single());
            Assert.False(message.SendSuccess);
        }

        [Fact]
        public void Favourites_are_added_listed_from_the_server_and_removed()
        {
            var host = LaunchIn("50", "5001");
            var details = OpenFromPanorama(host, "1014");
            details.AddToFavorites();
            Assert.True(details.InFavorites);
            // An ad favourited long ago, which the server no longer has.
            host.Container.ResolveNamed<IGenericStorage<Ad>>("FavoritesAds").Add(new Ad { Id = "1999" });
            host.RootFrame.GoBack();
            // CanGoToFavorites is true here while favourites exist, and the last step waits for it
            // to turn false again.
            var dashboard = host.WaitForPage<MainPanoramaViewModel>(vm => vm.DashboardViewModel.CanGoToFavorites).DashboardViewModel;

            dashboard.GoToFavorites();

            var favourites = host.WaitForPage<FavoritesAdsPageViewModel>(vm => vm.Items != null);
            // Only the ad the server still has is listed, and the local store is pruned to match,
            // which drops 1999.
            Assert.Equal(new[] { "1014" }, favourites.Items.Select(a => a.Id));
            Assert.Equal(new[] { "1014" }, host.Container.ResolveNamed<IGenericStorage<Ad>>("FavoritesAds").Items.Select(a => a.Id));
            favourites.GoToDetails(favourites.Items[0]);
            details = host.WaitForPage<AdDetailsPivotViewModel>(vm => vm.IsLoaded && vm.InFavorites);
            // Called on an ad already in favourites, AddToFavorites takes it out, which leaves the
            // list empty.
            details.AddToFavorites();
            host.RootFrame.GoBack();
            // The list left empty goes back to the panorama.
            host.WaitForPage<MainPanoramaViewModel>(vm => !vm.DashboardViewModel.CanGoToFavorites);
        }

        [Fact]
        public void A_blocked_ad_shows_why_it_has_no_details()
        {
            var host = LaunchIn("50", "5001");
            // The blocked ad is stored as a favourite, which is the way this test opens its
            // details.
            host.Container.ResolveNamed<IGenericStorage<Ad>>("FavoritesAds").Add(new Ad { Id = "1019" });
            host.WaitForPage<MainPanoramaViewModel>(vm => vm.IsLoaded).DashboardViewModel.GoToFavorites();
            var favourites = host.WaitForPage<FavoritesAdsPageViewModel>(vm => vm.Items != null);

            favourites.GoToDetails(favourites.Items.Single());

            // Instead of loading, the pivot sets ErrorText and IsLoaded stays false.
            var details = host.WaitForPage<AdDetailsPivotViewModel>(vm => vm.ErrorText != null);
            Assert.Equal("Детали объявления недоступны. Вероятно объявление было заблокировано.", details.ErrorText);
            Assert.False(details.IsLoaded);
        }

        [Fact]
        public void Sharing_gives_the_ads_link()
        {
            OpenFromPanorama(LaunchIn("50", "5001"), "1014").Share();

            var share = LaunchedTasks.Shown.OfType<ShareLinkTask>().Single();
            // The link is the site address followed by the ad id, and the message is the ad title.
            Assert.Equal("http://classifieds.example/1014", share.LinkUri.ToString());
            Assert.Equal("1-комнатная квартира", share.Message);
        }

        [Theory]
        [InlineData("1014")]
        [InlineData("1000")] // no photo
        public void Pinning_puts_the_ads_tile_on_start_once_its_image_is_in(string id)
        {
            var host = LaunchIn("50", "5001");
            var details = OpenFromPanorama(host, id);
            Assert.True(details.CanPinToStart);

            details.PinToStart();

            // Pinning completes later, so the test waits until a tile whose address ends with Id=
            // and the ad id exists.
            host.WaitForPage<AdDetailsPivotViewModel>(vm => ShellTile.ActiveTiles.Any(t => t.NavigationUri.ToString().EndsWith("Id=" + id)));
            host.RootFrame.GoBack();
            // Reopened after pinning, the same ad no longer offers to pin.
            Assert.False(OpenFromPanorama(host, id).CanPinToStart);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void The_map_shows_the_ad_and_the_user_when_gps_is_allowed(bool gpsAllowed)
        {
            // The user latitude expected below, 55.70, is the one set in this variable.
            System.Environment.SetEnvironmentVariable("DORVIRA_GPS", "55.70,37.50");
            var host = LaunchIn("50", "5001");
            // The permission is set after launch but before the map opens, and decides whether the
            // user's position is detected.
            host.Container.Resolve<ISettings>().CanUseLocation = gpsAllowed;
            MapTestPage.Use(host);
            var details = OpenFromPanorama(host, "1014");
            Assert.True(details.AllowMap && details.CanShowOnMap);

            details.ShowOnMap();

            // Waits until the ad's point is set and the detection result matches the permission.
            var map = host.WaitForPage<SingleAdMapPageViewModel>(vm => vm.PoiLocation != null && vm.IsLocationDetected == gpsAllowed);
            var ad = Api.DataProvider.GetAdDetails("1014", false).Result.Coordinates;
            // The map centres on the coordinates the server gives for the ad, at zoom 17.
            Assert.Equal(new[] { ad.Lat, ad.Long, 17 }, new[] { map.PoiLocation.Latitude, map.PoiLocation.Longitude, map.MapMode.ZoomLevel });
            Assert.Equal(gpsAllowed, map.IsLocationAvailable);
            // Null stands for having no user location when GPS is not allowed.
            Assert.Equal(gpsAllowed ? 55.70 : (double?) null, map.UserLocation == null ? (double?) null : map.UserLocation.Latitude);
        }
    }
}
