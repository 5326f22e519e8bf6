// Stand-in for Silverlight's System.Windows.Media.Imaging.BitmapImage (Windows Phone). An http(s) UriSource
// is really downloaded in the background; ImageOpened or ImageFailed is then raised on the UI dispatcher.
using System.Net.Http;
using System.Threading.Tasks;

namespace System.Windows.Media.Imaging
{
    public sealed class BitmapImage : BitmapSource
    {
        private static readonly HttpClient _client = new HttpClient();
        private Uri _uriSource;

        public BitmapImage()
        {
        }

        public BitmapImage(Uri uriSource)
        {
            UriSource = uriSource;
        }

        public event EventHandler<RoutedEventArgs> ImageOpened;

        public event EventHandler<ExceptionRoutedEventArgs> ImageFailed;

        public BitmapCreateOptions CreateOptions { get; set; }

        public Uri UriSource
        {
            get { return _uriSource; }
            set
            {
                _uriSource = value;
                Task.Run(() => Download(value));
            }
        }

        private async Task Download(Uri uri)
        {
            try
            {
                if (!uri.IsAbsoluteUri || !uri.Scheme.StartsWith("http"))
                {
                    throw new NotSupportedException("Only http(s) images are loaded: " + uri);
                }
                // The bytes are fetched but never decoded, so PixelWidth and PixelHeight stay 0,
                // unlike the phone, which sets them once the image opens.
                await _client.GetByteArrayAsync(uri);
                Dispatcher.BeginInvoke(() =>
                {
                    if (ImageOpened != null)
                    {
                        ImageOpened(this, new RoutedEventArgs());
                    }
                });
            }
            catch (Exception e)
            {
                Dispatcher.BeginInvoke(() =>
                {
                    if (ImageFailed != null)
                    {
                        ImageFailed(this, new ExceptionRoutedEventArgs(e));
                    }
                });
            }
        }
    }
}
