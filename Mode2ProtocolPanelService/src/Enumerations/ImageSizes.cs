/*
 * Numbers image sizes, with zero for the full size.
 */
namespace Mode2Protocol.PanelService.Enumerations
{
    public enum ImageSizes
    {
        Full = 0,
        Small = 1,
        Medium = 2,
        Large = 3,
    }
}
