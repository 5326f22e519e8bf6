// Stand-in for Silverlight's System.Windows.Media.Imaging.BitmapSource (Windows Phone): keeps the encoded
// bytes; pixels are not decoded.
using System.IO;

namespace System.Windows.Media.Imaging
{
    public abstract class BitmapSource : ImageSource
    {
        public int PixelWidth { get; internal set; }

        public int PixelHeight { get; internal set; }

        /// <summary>
        /// The encoded picture as last read by SetSource.
        /// </summary>
        internal byte[] Data { get; set; }

        /// <summary>
        /// Reads the stream from its position to the end.
        /// </summary>
        public void SetSource(Stream streamSource)
        {
            using (var buffer = new MemoryStream())
            {
                streamSource.CopyTo(buffer);
                Data = buffer.ToArray();
            }
        }
    }
}
