/*
 * Replays visits through a phone frame with the app's back-stack rules registered on a
 * FluentNavigation, then compares what remains on the back stack. PathOf builds page URIs from the
 * empty nested types. The Pages map ties the short names in the test data to those types, and the
 * same map turns back-stack entries back into names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Phone.Controls;
using NavigationCoercion;
using Xunit;

namespace Dorvira.Tests.Navigation
{
    /// <summary>
    /// The back-stack rules of AppBootstrapper.RegisterNavigationCoercion, run on the phone frame.
    /// Page types stand for the Dorvira.App pages; their URIs follow the same path convention.
    /// </summary>
    public class FluentNavigationTests
    {
        private class AdsListPage { }
        private class FilterPage { }
        private class AdsMapPage { }
        private class LocationDetectionPage { }
        private class MainPanorama { }
        private class NewAdPage { }
        private class MessagePage { }
        private class AdDetailsPivot { }

        private static readonly Dictionary<string, Type> Pages = new Dictionary<string, Type>
        {
            { "List", typeof(AdsListPage) }, { "Filter", typeof(FilterPage) }, { "Map", typeof(AdsMapPage) },
            { "Location", typeof(LocationDetectionPage) }, { "Main", typeof(MainPanorama) },
            { "NewAd", typeof(NewAdPage) }, { "Message", typeof(MessagePage) }, { "Details", typeof(AdDetailsPivot) }
        };

        private static string PathOf(Type page)
        {
            // For AdsListPage the FullName is
            // Dorvira.Tests.Navigation.FluentNavigationTests+AdsListPage, which gives
            // /Navigation/FluentNavigationTests+AdsListPage.xaml. The plus sign of the nested type
            // stays as is.
            return "/" + page.FullName.Substring("Dorvira.Tests.".Length).Replace('.', '/') + ".xaml";
        }

        [Theory]
        [InlineData("Main List Filter List", "Main")]
        [InlineData("Main Map Filter Map", "Main")]
        [InlineData("Main Map Filter List", "Main")]
        [InlineData("Location Main", "")]
        [InlineData("Main NewAd Message Details", "Main")]
        [InlineData("Main NewAd Details", "NewAd Main")]
        [InlineData("List NewAd Message Details", "")]
        [InlineData("Main List Map", "Main")]
        [InlineData("Main List Filter", "List Main")]
        public void BackStackIsTrimmedAsTheAppRegisters(string visited, string expectedBackStack)
        {
            var frame = new PhoneApplicationFrame();
            var navigation = new FluentNavigation(frame);
            navigation.WhenNavigatedTo<AdsListPage>().ThenTo<FilterPage>().ThenTo<AdsListPage>().RemoveEntriesFromBackStack(2);
            navigation.WhenNavigatedTo<AdsMapPage>().ThenTo<FilterPage>().ThenTo<AdsMapPage>().RemoveEntriesFromBackStack(2);
            navigation.WhenNavigatedTo<AdsMapPage>().ThenTo<FilterPage>().ThenTo<AdsListPage>().RemoveEntriesFromBackStack(2);
            navigation.WhenNavigatedTo<LocationDetectionPage>().ThenTo<MainPanorama>().RemoveEntriesFromBackStack(1);
            // ThenToAnyPage needs one page between NewAd and details, so Main NewAd Details keeps
            // its stack. List NewAd Message Details empties the stack, because no Main is there to
            // stop at.
            navigation.WhenNavigatedTo<NewAdPage>().ThenToAnyPage().ThenTo<AdDetailsPivot>().RemoveEntriesFromBackStackTill<MainPanorama>();
            navigation.WhenNavigatedTo<AdsListPage>().ThenTo<AdsMapPage>().RemoveEntriesFromBackStack(1);
            navigation.WhenNavigatedTo<AdsMapPage>().ThenTo<AdsListPage>().RemoveEntriesFromBackStack(1);

            foreach (var name in visited.Split(' '))
            {
                // Pages other than the panorama carry a query string, as the app's page URIs do.
                var query = name == "Main" ? string.Empty : "?Id=7";
                frame.Navigate(new Uri(PathOf(Pages[name]) + query, UriKind.Relative));
            }

            var backStack = frame.BackStack
                .Select(entry => Pages.Single(p => entry.Source.ToString().StartsWith(PathOf(p.Value))).Key);
            Assert.Equal(expectedBackStack, string.Join(" ", backStack));
            // The rules trim only the back stack, so the frame stays on the last visited page.
            Assert.StartsWith(PathOf(Pages[visited.Split(' ').Last()]), frame.CurrentSource.ToString());
        }
    }
}
