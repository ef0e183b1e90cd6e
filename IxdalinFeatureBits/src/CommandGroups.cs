/*
 * Lists the categories that a panel command can be grouped under.
 */
namespace Ixdalin.FeatureBits
{
    public enum CommandGroups
    {
        /// <summary>
        /// With no explicit values, members are numbered from zero in declaration order, so
        /// reordering or inserting a member changes the numbers.
        /// </summary>
        UnauthenticatedCommands,
        AuthenticatedCommands,
        RequestCommands,
        AreaCommands,
        DoorCommands,
        OutputCommands,
        WirelessCommands,
        PointCommands,
        RemoteUserCommands,
        ConfigurationCommands,
        DeviceCommands,
        NetworkCommands,
        FirmwareCommands,
        UserCommands
    }
}
