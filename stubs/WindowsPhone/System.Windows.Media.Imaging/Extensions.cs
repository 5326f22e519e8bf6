// Stand-in for the Windows Phone System.Windows.Media.Imaging.Extensions: SaveJpeg writes the picture as it
// was decoded; it is not scaled or re-encoded.
using System.IO;

namespace System.Windows.Media.Imaging
{
    public static class Extensions
    {
        public static void SaveJpeg(this WriteableBitmap bitmap, Stream targetStream, int targetWidth, int targetHeight, int orientation, int quality)
        {
            targetStream.Write(bitmap.Data, 0, bitmap.Data.Length);
        }
    }
}
