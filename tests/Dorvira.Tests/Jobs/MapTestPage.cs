using System;
using Caliburn.Micro;
using Dorvira.AppServices.ViewModels.Pages.Map;
using Dorvira.Example;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Controls.Maps;
using Microsoft.Phone.Controls.Maps.Core;

namespace Dorvira.Tests.Jobs
{
    /// <summary>
    /// The map page for the tests, in place of Dorvira.App's AdsMapPage and SingleAdMapPage: on Loaded it hands its map's
    /// mode to the view model, as those pages do; the visible box is the one set, else a 480 px square around the centre at
    /// the zoom level set (256 px hold 360 degrees at zoom 0).
    /// </summary>
    public class MapTestPage : PhoneApplicationPage, IMapView
    {
        public MapTestPage()
        {
            Mode = new MapMode();
            Loaded += (s, e) =>
            {
                if (DataContext is AdsMapPageViewModel)
                    ((AdsMapPageViewModel) DataContext).MapMode = Mode;
                else
                    ((SingleAdMapPageViewModel) DataContext).MapMode = Mode;
            };
        }

        public MapMode Mode { get; private set; }

        /// <summary>
        /// Makes the host show a new MapTestPage for each navigation to a map page.
        /// </summary>
        public static void Use(AppHost host)
        {
            ((FrameAdapter) host.Container.Resolve<INavigationService>()).CreatePage =
                uri => uri.OriginalString.Contains("MapPage") ? new MapTestPage() : new PhoneApplicationPage {Content = new Grid()};
        }

        /// <summary>
        /// Waits for the map page on show to have a view set.
        /// </summary>
        public static MapTestPage WaitForView(AppHost host)
        {
            host.WaitForPage<AdsMapPageViewModel>(vm => ((MapTestPage) host.RootFrame.Content).Mode.Center != null);
            return (MapTestPage) host.RootFrame.Content;
        }

        public LocationRect TargetRectangle
        {
            get
            {
                if (Mode.TargetBoundingRectangle != null || Mode.Center == null)
                    return Mode.TargetBoundingRectangle ?? new LocationRect();
                var degrees = 480 * 360 / (256 * Math.Pow(2, Mode.ZoomLevel));
                return new LocationRect(Mode.Center, degrees, degrees);
            }
        }
    }
}
