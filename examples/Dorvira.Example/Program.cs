using System;
using System.Globalization;
using System.Linq;
using Caliburn.Micro;
using Dorvira.AppServices.ViewModels.Pages.AdDetails;
using Dorvira.AppServices.ViewModels.Pages.MainPanorama;
using Dorvira.PhoneServices;
using DorviraApi;

namespace Dorvira.Example
{
    /// <summary>
    /// Shows what Dorvira's first screens show for a GPS position: the nearest city, the categories and the
    /// latest ads of that city, and the details of the first of them, through their view models. The server is
    /// stubs/DorviraApi, started here on a free 127.0.0.1 port unless DORVIRA_URL is set. When the first screen
    /// does not come, it prints the messages that the app showed and exits with 1.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            double latitude = 0, longitude = 0;
            if (args.Length != 2
                || !double.TryParse(args[0], NumberStyles.Float, CultureInfo.InvariantCulture, out latitude)
                || !double.TryParse(args[1], NumberStyles.Float, CultureInfo.InvariantCulture, out longitude))
            {
                Console.Error.WriteLine("usage: Dorvira.Example LATITUDE LONGITUDE   (e.g. 55.75 37.62)");
                return 2;
            }

            var server = Environment.GetEnvironmentVariable("DORVIRA_URL") == null ? DorviraApiServer.Start(0) : null;
            if (server != null)
                Environment.SetEnvironmentVariable("DORVIRA_URL", server.Urls.First() + "/");
            Environment.SetEnvironmentVariable("DORVIRA_GPS", string.Format(CultureInfo.InvariantCulture, "{0},{1}", latitude, longitude));

            // First run: the location page asks to use GPS and to confirm the city found; the stand-in message
            // box answers with its first button, "yes", and the panorama follows.
            var host = new AppHost();
            host.Service.Launch();
            MainPanoramaViewModel panorama;
            try
            {
                panorama = host.WaitForPage<MainPanoramaViewModel>(vm => vm.IsLoaded);
            }
            catch (TimeoutException)
            {
                Console.Error.WriteLine("The first screen did not come. The app showed:");
                foreach (var message in System.Windows.MessageBox.Shown)
                    Console.Error.WriteLine("  " + message);
                return 1;
            }
            Console.WriteLine("Город: " + panorama.City);
            Console.WriteLine("Категории: " + string.Join(", ", panorama.CategoriesViewModel.Categories.Select(c => c.Title)));
            Console.WriteLine("Последние объявления:");
            foreach (var ad in panorama.AdsViewModel.Ads)
                Console.WriteLine("  {0}  {1} {2}  {3}", ad.Title, ad.Price, ad.PriceMetric, ad.Location);

            var first = panorama.AdsViewModel.Ads.First();
            panorama.AdsViewModel.GoToDetails(first);
            var details = host.WaitForPage<AdDetailsPivotViewModel>(vm => vm.IsLoaded || vm.ErrorText != null);
            var info = details.Items.OfType<AdInfoViewModel>().First();
            Console.WriteLine("Объявление {0}: {1}", details.Id, info.Title);
            Console.WriteLine("  цена: {0} {1}; продавец: {2}; место: {3}", info.Price, info.PriceMetric, info.Seller, info.Location);
            Console.WriteLine("  просмотры: {0}; {1}", info.ViewsCount, info.ParamsSummary);

            if (server != null)
                server.DisposeAsync().AsTask().Wait();
            return 0;
        }
    }
}
