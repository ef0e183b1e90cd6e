/*
 * The values follow declaration order, so ExitDelay is 0 and Trouble is 13. Inserting a member
 * shifts the numbers of all later members.
 */
namespace BrivaTia.Model.Enumerations
{
    public enum ReadyStates
    {
        ExitDelay,
        EntryDelay,
        Ready,
        NotReady,
        ArmedWithFaults,
        ArmedNoFaults,
        ReadyStateDisabled,
        Unknown,
        // The per-area states the area list shows.
        FullArmed,
        Disarmed,
        PartArmed,
        PartArmedFaults,
        NotReadyFaults,
        Trouble
    }
}
