/*
 * Pairs a camera's id and name with its ImageProviderInfo, which holds a demo image number or an
 * HTTP image URI.
 */
namespace AndroidRSC.Model
{
    public class CameraInfoAndProvider
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public ImageProviderInfo ImageProvider { get; set; }

        public CameraInfoAndProvider()
        {
            
        }
    }
}
