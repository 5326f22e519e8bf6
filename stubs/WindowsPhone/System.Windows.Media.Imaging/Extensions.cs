// Stand-in for the Windows Phone System.Windows.Media.Imaging.Extensions: SaveJpeg encodes the bitmap's pixels
// (through ImageSharp) as a JPEG of the size and quality asked for.
using System.IO;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.Formats.Jpeg;
using SixLabors.ImageSharp.Processing;

namespace System.Windows.Media.Imaging
{
    public static class Extensions
    {
        public static void SaveJpeg(this WriteableBitmap bitmap, Stream targetStream, int targetWidth, int targetHeight, int orientation, int quality)
        {
            using (var picture = bitmap.Pixels.Clone(p => p.Resize(targetWidth, targetHeight)))
            {
                picture.SaveAsJpeg(targetStream, new JpegEncoder {Quality = quality});
            }
        }
    }
}
