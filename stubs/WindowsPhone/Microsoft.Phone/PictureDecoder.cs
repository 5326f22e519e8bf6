// Stand-in for Microsoft.Phone.PictureDecoder (Windows Phone): checks that the stream is a JPEG and reads
// its size from the frame header; the picture is kept as it is, not scaled down.
using System;
using System.IO;
using System.Windows.Media.Imaging;

namespace Microsoft.Phone
{
    public static class PictureDecoder
    {
        public static WriteableBitmap DecodeJpeg(Stream source, int maxPixelWidth, int maxPixelHeight)
        {
            byte[] data;
            using (var buffer = new MemoryStream())
            {
                source.CopyTo(buffer);
                data = buffer.ToArray();
            }
            if (data.Length < 4 || data[0] != 0xFF || data[1] != 0xD8)
            {
                throw new ArgumentException("The stream is not a JPEG picture.");
            }
            // Markers follow the start marker, each with a big-endian length; a start-of-frame one
            // (C0-C3) holds height and width.
            var i = 2;
            while (i + 9 < data.Length && data[i] == 0xFF)
            {
                var marker = data[i + 1];
                if (marker >= 0xC0 && marker <= 0xC3)
                {
                    return new WriteableBitmap(data, (data[i + 7] << 8) | data[i + 8], (data[i + 5] << 8) | data[i + 6]);
                }
                i += 2 + ((data[i + 2] << 8) | data[i + 3]);
            }
            throw new ArgumentException("The JPEG picture has no frame header.");
        }
    }
}
