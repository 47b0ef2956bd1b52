/*
 * Loads an image from the project resources by name and returns it encoded as PNG bytes.
 */
using System.Drawing.Imaging;
using System.IO;

namespace BusinessObjects.service
{
    public class ImageLoader
    {
        public byte[] Load(string imageName)
        {
            // Cuts the name at its first dot, so "logo.png" becomes "logo" and "a.b.png" becomes
            // "a".
            if (imageName.Contains("."))
            {
                var pontoIndex = imageName.IndexOf(".");
                imageName = imageName.Remove(pontoIndex);
            }

            var image = (System.Drawing.Image)Properties.Resources.ResourceManager.GetObject(imageName);

            var ms = new MemoryStream();
            // The image is re-encoded as PNG whatever its stored format.
            image.Save(ms, ImageFormat.Png);

            return ms.ToArray();
        }
    }
}
