// Stand-in for Silverlight's System.Windows.Media.Imaging.WriteableBitmap (Windows Phone): the decoded pixels.
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;

namespace System.Windows.Media.Imaging
{
    public sealed class WriteableBitmap : BitmapSource
    {
        internal WriteableBitmap(Image<Rgba32> pixels)
        {
            Pixels = pixels;
            PixelWidth = pixels.Width;
            PixelHeight = pixels.Height;
        }

        internal Image<Rgba32> Pixels { get; private set; }
    }
}
