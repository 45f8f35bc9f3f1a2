// Stand-in for the MINETRA host platform's LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer.CLS_Image: image
// helpers of the host (menu icons, background image).
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer
{
    public static class CLS_Image
    {
        /// <summary>The image encoded in the given format; null for no image.</summary>
        public static byte[] ConvertImageToByteArray(Image image, ImageFormat format)
        {
            if (image == null) return null;
            using (MemoryStream stream = new MemoryStream())
            {
                image.Save(stream, format ?? ImageFormat.Png);
                return stream.ToArray();
            }
        }
    }
}
