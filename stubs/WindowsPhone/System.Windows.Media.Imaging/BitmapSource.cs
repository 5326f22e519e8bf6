// Stand-in for Silverlight's System.Windows.Media.Imaging.BitmapSource (Windows Phone): the picture's size;
// nothing is drawn, so a source set from a stream is read but not kept.
using System.IO;

namespace System.Windows.Media.Imaging
{
    public abstract class BitmapSource : ImageSource
    {
        public int PixelWidth { get; internal set; }

        public int PixelHeight { get; internal set; }

        /// <summary>
        /// Reads the stream from its position to the end.
        /// </summary>
        public void SetSource(Stream streamSource)
        {
            streamSource.CopyTo(Stream.Null);
        }
    }
}
