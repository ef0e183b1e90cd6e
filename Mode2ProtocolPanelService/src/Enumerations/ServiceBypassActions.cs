/*
 * Selects unbypass with zero or bypass with one for service bypass.
 */
namespace Mode2Protocol.PanelService.Enumerations
{
    public enum ServiceBypassActions
    {
        Unbypass = 0,
        Bypass = 1
    }
}
