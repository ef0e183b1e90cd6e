/*
 * Numbers the entity kinds for text checksums: areas, outputs, points, doors.
 */
namespace Mode2Protocol.PanelService.Enumerations
{
    public enum TextCrcTypes
    {
        Areas = 0,
        Outputs = 1,
        Points = 2,
        Doors = 3,
    }
}
