/*
 * Simulates the phone tombstoning the app while a page is shown, then checks that the rebuilt page
 * shows the values it had. Each test sets up some state first: fields typed on several pages, the
 * filter, the map's area, a category list, a gallery photo, a new ad's photo, the cached ad
 * details. Tombstone then deactivates the host, builds a new one from the old one's State,
 * activates it, and navigates to the URI shown before. It returns the first view model the new
 * host shows. The host is passed by ref, so every wait after it runs against the new app.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Caliburn.Micro;
using Dorvira.AppServices.ViewModels.Pages;
using Dorvira.AppServices.ViewModels.Pages.AdDetails;
using Dorvira.AppServices.ViewModels.Pages.Map;
using Dorvira.Core;
using Dorvira.Example;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Controls.Maps;
using Microsoft.Phone.Controls.Maps.Core;
using Dorvira.Tests.DataProvider;
using Xunit;

namespace Dorvira.Tests.Jobs.Background
{
    public class TombstoningTests : JobTestBase
    {
        public TombstoningTests(DorviraApiFixture api) : base(api)
        {
        }

        /// <summary>
        /// The phone's tombstone: state saved on deactivation, the app rebuilt over the kept State, activated
        /// as resurrected, and the page opened again at its URI.
        /// </summary>
        private static object Tombstone(ref AppHost host, string uri)
        {
            host.Service.Deactivate();
            // Only the State dictionary carries over; the caller's variable now points at the
            // rebuilt host.
            host = new AppHost(host.Service.State);
            host.Service.Activate(false);
            // The page factory belongs to the host's navigation service, so each new host needs it
            // set again before a map page is created.
            MapTestPage.Use(host);
            host.RootFrame.Navigate(new Uri(uri, UriKind.Relative));
            // Any view model counts, so this returns whatever page the navigation shows.
            return host.WaitForPage<object>(vm => true);
        }

        [Theory]
        [InlineData("/Views/Pages/MessagePage.xaml?AdId=1", null, "Message", "Ещё продаёте?")]
        [InlineData("/Views/Pages/AdsListPage.xaml", null, "SearchQuery", "диван")]
        [InlineData("/Views/Pages/AdsListPage.xaml", "GoToFilter", "OnlyWithPhoto", true)]
        [InlineData("/Views/Pages/NewAdPage.xaml", null, "AdTitle", "Диван")]
        [InlineData("/Views/Pages/AdPasswordPage.xaml", null, "PasswordAgain", "secret1")]
        [InlineData("/Views/Pages/AdPasswordLoginPage.xaml", null, "Password", "secret1")]
        public void A_page_comes_back_after_a_tombstone_as_it_was_left(string uri, string action, string property, object value)
        {
            var host = LaunchIn("50", "5001");
            host.WaitForPage<object>(vm => true);
            host.RootFrame.Navigate(new Uri(uri, UriKind.Relative));
            // Screen is the common base the cast relies on; the first active one is the page just
            // opened.
            var page = host.WaitForPage<Screen>(vm => vm.IsActive);
            if (action != null)
            {
                // The action is called by name through reflection; GoToFilter opens the filter
                // page, so the wait takes the next screen that is not the list.
                page.GetType().GetMethod(action).Invoke(page, null);
                page = host.WaitForPage<Screen>(vm => vm != page);
            }
            // For example, OnlyWithPhoto = true on the filter page, or SearchQuery = "диван" on
            // the list.
            page.GetType().GetProperty(property).SetValue(page, value);

            // CurrentSource is the page actually shown; after GoToFilter it is the filter's URI,
            // not the one navigated to.
            var restored = Tombstone(ref host, host.RootFrame.CurrentSource.OriginalString);

            // A different instance shows the value came back through State, not from a kept
            // object.
            Assert.NotSame(page, restored);
            Assert.Equal(value, restored.GetType().GetProperty(property).GetValue(restored));
        }

        [Fact]
        public void The_filter_comes_back_with_no_category_chosen_and_starts_the_search()
        {
            var host = LaunchIn("50", "5001");
            host.WaitForPage<object>(vm => true);
            host.RootFrame.Navigate(new Uri("/Views/Pages/AdsListPage.xaml", UriKind.Relative));
            host.WaitForPage<AdsListPageViewModel>(vm => vm.IsActive).GoToFilter();
            host.WaitForPage<FilterPageViewModel>(vm => vm.IsLoaded);

            Tombstone(ref host, host.RootFrame.CurrentSource.OriginalString);
            // Ready on the restored filter goes on to the ads list, whose Filter must come back
            // with no category.
            host.WaitForPage<FilterPageViewModel>(vm => vm.IsLoaded).Ready();

            Assert.Null(host.WaitForPage<AdsListPageViewModel>(vm => true).Filter.Category);
        }

        [Fact]
        public void The_map_comes_back_on_the_area_it_showed()
        {
            var host = LaunchIn("50", "5001");
            host.WaitForPage<object>(vm => true);
            MapTestPage.Use(host);
            host.RootFrame.Navigate(new Uri("/Views/Pages/Map/AdsMapPage.xaml", UriKind.Relative));
            var map = host.WaitForPage<AdsMapPageViewModel>(vm => vm.MapMode.Center != null);
            // A box 0.2 by 0.1 degrees around the current centre; setting it makes the page load
            // ads, which the next wait waits for.
            map.GeoBounds = new LocationRect(map.MapMode.Center, 0.2, 0.1);
            host.WaitForPage<AdsMapPageViewModel>(vm => vm.Ads != null);

            var restored = (AdsMapPageViewModel) Tombstone(ref host, host.RootFrame.CurrentSource.OriginalString);

            // The restored map is given the area as its target bounding rectangle, and its North
            // is compared.
            Assert.Equal(map.GeoBounds.North, restored.MapMode.TargetBoundingRectangle.North);
        }

        [Fact]
        public async Task A_category_list_comes_back_with_its_map_button()
        {
            var host = LaunchIn("50", "5001");
            // Category 2 is opened through the panorama's selector; its list offers the map, and
            // that must still hold after the tombstone.
            var list = await OpenCategoryList(host, "2");
            Assert.True(list.CanGoToMap);

            var restored = (AdsListPageViewModel) Tombstone(ref host, host.RootFrame.CurrentSource.OriginalString);

            Assert.True(restored.CanGoToMap);
        }

        [Fact]
        public void The_gallery_comes_back_on_the_photo_it_showed()
        {
            var host = LaunchIn("50", "5001");
            host.WaitForPage<object>(vm => true);
            host.RootFrame.Navigate(new Uri("/Views/Pages/AdDetails/AdDetailsPivot.xaml?Id=1003", UriKind.Relative));
            var photos = host.WaitForPage<AdDetailsPivotViewModel>(vm => vm.IsLoaded).Items.OfType<AdPhotosViewModel>().Single();
            // Selecting the second photo opens the gallery on it; the wait ends once a selected
            // photo URI is set.
            photos.SelectPhoto(photos.Photos[1]);
            var gallery = host.WaitForPage<AdGalleryPageViewModel>(vm => vm.SelectedPhotoUri != null);

            var restored = (AdGalleryPageViewModel) Tombstone(ref host, host.RootFrame.CurrentSource.OriginalString);

            // Ad 1003 has three photos; all must come back, with the selection still on the
            // second.
            Assert.Equal(3, restored.Photos.Length);
            Assert.Equal(gallery.Photos[1], restored.SelectedPhotoUri);
        }

        [Fact]
        public void The_new_ads_photos_come_back_from_the_image_storage()
        {
            var host = LaunchIn("50", "5001");
            host.WaitForPage<object>(vm => true);
            host.RootFrame.Navigate(new Uri("/Views/Pages/NewAdPage.xaml", UriKind.Relative));
            var newAd = host.WaitForPage<NewAdPageViewModel>(vm => vm.IsActive);
            // The same byte array is compared after restore with the stored image's Data, so the
            // photo must come back byte for byte.
            var photo = new byte[] {0xFF, 0xD8, 0xFF, 0xE0, 1, 2, 3};
            newAd.PhotoDataModel.PhotoSelected(new EventArgs<Stream>(new MemoryStream(photo)));

            var restored = (NewAdPageViewModel) Tombstone(ref host, host.RootFrame.CurrentSource.OriginalString);

            Assert.Equal(photo, restored.PhotoDataModel.Images.Single().Data);
        }

        [Fact]
        public void The_cache_comes_back_from_the_isolated_store()
        {
            var host = LaunchIn("50", "5001");
            host.WaitForPage<object>(vm => true);
            // Opening the ad reads its view count; the server counts a view for each request it
            // serves.
            var views = CachingTests.OpenAd(host, "");

            Tombstone(ref host, host.RootFrame.CurrentSource.OriginalString);

            // A new server request after restore would count one more view, so an equal count
            // shows the details came from the cache kept in the isolated store.
            Assert.Equal(views, host.WaitForPage<AdDetailsPivotViewModel>(vm => vm.IsLoaded).Items.OfType<AdInfoViewModel>().Single().ViewsCount);
        }
    }
}
