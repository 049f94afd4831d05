using System.Drawing;
using System.Linq;
using System.Security.Cryptography;

namespace JaldeMex.Automation.SoMachineBasic.Common.CommonHelper
{
    /// <summary>
    /// Helper for image
    /// </summary>
    public static class ImageHelper
    {
        /// <summary>
        /// Converts an Image to a Hash
        /// </summary>
        /// <param name="image">Image to convert</param>
        /// <returns>Hash of the Image</returns>
        public static byte[] ShaHash(Image image)
        {
            // ImageConverter saves the image in its own raw format. Equal pixels with different
            // encodings can therefore hash differently.
            var bytes = (byte[])new ImageConverter().ConvertTo(image, typeof(byte[]));

            if (bytes != null)
            {
                SHA256Managed sha = new SHA256Managed();
                return sha.ComputeHash(bytes);
            }
            // An empty hash marks a failed conversion; AreEqual then treats two failed images as
            // equal.
            return new byte[0];
        }

        /// <summary>
        /// Checks if two Images are equal
        /// </summary>
        /// <param name="imageA">Image a</param>
        /// <param name="imageB">Image b</param>
        /// <returns>True if are the same Images</returns>
        public static bool AreEqual(Image imageA, Image imageB)
        {
            // Comparing sizes first avoids encoding and hashing images whose dimensions already
            // differ.
            if (imageA.Width != imageB.Width)
            {
                return false;
            }

            if (imageA.Height != imageB.Height)
            {
                return false;
            }

            // convert them both to hashes...
            byte[] hashA = ShaHash(imageA);
            // Both hashes are 32 bytes unless a conversion failed. If hashA is longer than hashB,
            // indexing hashB throws.
            byte[] hashB = ShaHash(imageB);

            // if the values don't match then the images are different
            return !hashA.Where((nextByte, index) => nextByte != hashB[index]).Any();
        }
    }
}
