/*
 * Two output states: zero is inactive and one is active.
 */
namespace Mode2Protocol.PanelService.Enumerations
{
    public enum OutputStates
    {
        Inactive = 0,
        Active = 1
    }
}
