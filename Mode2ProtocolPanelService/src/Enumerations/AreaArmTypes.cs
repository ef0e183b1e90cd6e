/*
 * Numbers each way to arm or disarm an area. The values are out of declaration order, so the
 * number counts, not the position.
 */
namespace Mode2Protocol.PanelService.Enumerations
{
    public enum AreaArmTypes
    {
        Disarm = 1,
        MasterInstantArm = 2,
        MasterDelayArm = 6,
        PerimeterInstantArm = 4,
        PerimeterDelayArm = 5,
        ForceMasterDelayArm = 3,
        ForceMasterInstantArm = 7,
        ForcePerimeterDelayArm = 8,
        ForcePerimeterInstantArm = 9,
        StayOneArm = 10,
        ForceStayOneArm = 13,
        AwayArm = 12,
        ForceAwayArm = 15,
        StayTwoArm = 11,
        ForceStayTwoArm = 14,
        /// <summary>
        /// From here on each name is an alias for a value above, so Enum.ToString on such a value
        /// may give either name.
        /// </summary>
        AwayArmTwo = AwayArm,
        ForcedAwayArm = ForceAwayArm,
        ForcedAwayArmTwo = ForceAwayArm,
        StayArm = StayOneArm,
        ForcedStayArm = ForceStayOneArm,
        ForcedStayOneArm = ForceStayOneArm,
        ForceStayArm = ForceStayOneArm,
        StayArmSilent = StayOneArm,
        ForceStayArmSilent = ForceStayOneArm
    }
}
