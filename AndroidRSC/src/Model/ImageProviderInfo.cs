/*
 * Describes where an image comes from. The number constructor marks it as a demo provider and the
 * URI constructor as an HTTP provider, and ToString prints the field that matches the type.
 */
namespace AndroidRSC.Model
{
    public class ImageProviderInfo
    {
        /// <summary>
        /// Only the two argument constructors set this; the parameterless one leaves it null, so
        /// ToString then prints the URI form.
        /// </summary>
        public string ImageProviderType { get; private set; }

        public int ImageNumber { get; set; }

        public string ImageDescription { get; set; }

        public string ImageUri { get; set; }

        public ImageProviderInfo()
        {
        }

        public ImageProviderInfo(int imageNumber, string imageDescription)
        {
            ImageProviderType = KeyStrings.UseDemoImageProvider;
            ImageNumber = imageNumber;
            ImageDescription = imageDescription;
        }

        public ImageProviderInfo(string imageUri, string imageDescription)
        {
            ImageProviderType = KeyStrings.UseHttpImageProvider;
            ImageUri = imageUri;
            ImageDescription = imageDescription;
        }

        public override string ToString()
        {
            if (ImageProviderType == KeyStrings.UseDemoImageProvider)
            {
                return $"ImageProviderType: {ImageProviderType}, ImageNumber: {ImageNumber}";
            }

            return $"ImageProviderType: {ImageProviderType}, ImageUri: {ImageUri}";
        }
    }
}
