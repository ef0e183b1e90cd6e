using System;
using SkiaSharp;

namespace BrivaTia.Model.CertificateRepository
{
    /// <summary>
    /// Shrinks images (dealer logos) with SkiaSharp.
    /// </summary>
    public static class ImageResizer
    {
        /// <summary>
        /// Scales the image so that its longer side is at most size pixels, keeping its shape, and
        /// returns it as PNG. An image already that small is only re-encoded. Bytes that are not
        /// an image throw ArgumentException.
        /// </summary>
        public static byte[] ResizeImage(byte[] data, int size)
        {
            using (var original = SKBitmap.Decode(data))
            {
                if (original == null)
                {
                    throw new ArgumentException("Not an image", nameof(data));
                }
                var scale = Math.Min(1f, (float)size / Math.Max(original.Width, original.Height));
                var info = new SKImageInfo(Math.Max(1, (int)(original.Width * scale)), Math.Max(1, (int)(original.Height * scale)));
                using (var resized = original.Resize(info, new SKSamplingOptions(SKFilterMode.Linear, SKMipmapMode.Linear)))
                using (var image = SKImage.FromBitmap(resized))
                using (var encoded = image.Encode(SKEncodedImageFormat.Png, 100))
                {
                    return encoded.ToArray();
                }
            }
        }
    }
}
