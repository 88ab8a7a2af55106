/*
 * Image helpers: scaling to an exact size and encoding as JPEG bytes.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace CALVILIO.POS.Infrastructure.Extensions
{
    public static class ImageExtensions
    {
        /// <summary>
        /// The image is stretched to exactly width by height without keeping its aspect ratio. The
        /// new Bitmap belongs to the caller to dispose.
        /// </summary>
        public static Image GetResized(this Image image, int width, int height)
        {
            var result = new Bitmap(width, height);
            using (var graphics = Graphics.FromImage(result))
                graphics.DrawImage(image, 0, 0, width, height);
            return result;
        }

        public static byte[] ToJpegByteArray(this Image image)
        {
            using (var stream = new MemoryStream())
            {
                image.Save(stream, ImageFormat.Jpeg);
                // ToArray copies the encoded bytes out before the stream is disposed.
                return stream.ToArray();
            }
        }
    }
}
