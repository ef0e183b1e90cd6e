/*
 * Numbers door actions, from no action through cycling, unlocking and securing.
 */
namespace Mode2Protocol.PanelService.Enumerations
{
    public enum DoorStates
    {
        NoAction = 0,
        Cycle = 1,
        UnlockDoor = 2,
        TerminateUnlockMode = 3,
        Secure = 4,
        TerminateSecureMode = 5,
    }
}
