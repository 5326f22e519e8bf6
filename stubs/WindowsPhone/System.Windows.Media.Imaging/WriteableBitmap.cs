// Stand-in for Silverlight's System.Windows.Media.Imaging.WriteableBitmap (Windows Phone): the encoded bytes
// and the size read from the picture's header.
namespace System.Windows.Media.Imaging
{
    public sealed class WriteableBitmap : BitmapSource
    {
        internal WriteableBitmap(byte[] data, int pixelWidth, int pixelHeight)
        {
            Data = data;
            PixelWidth = pixelWidth;
            PixelHeight = pixelHeight;
        }
    }
}
