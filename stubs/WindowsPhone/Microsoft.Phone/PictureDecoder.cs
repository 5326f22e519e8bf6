// Stand-in for Microsoft.Phone.PictureDecoder (Windows Phone): decodes a JPEG (through ImageSharp), scaled
// down to fit the largest size asked for, keeping its proportions.
using System;
using System.IO;
using System.Windows.Media.Imaging;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;
using SixLabors.ImageSharp.Processing;

namespace Microsoft.Phone
{
    public static class PictureDecoder
    {
        public static WriteableBitmap DecodeJpeg(Stream source, int maxPixelWidth, int maxPixelHeight)
        {
            var picture = Image.Load<Rgba32>(source);
            if (picture.Width > maxPixelWidth || picture.Height > maxPixelHeight)
            {
                picture.Mutate(p => p.Resize(new ResizeOptions {Size = new Size(maxPixelWidth, maxPixelHeight), Mode = ResizeMode.Max}));
            }
            return new WriteableBitmap(picture);
        }
    }
}
