/*
 * Numbers six Mode2 connection user kinds consecutively from zero.
 */
namespace Ixdalin.Core.Enumerations
{
    public enum Mode2ConnectionUsers
    {
        Rps = 0,
        Automation = 1,
        UserBased = 2,
        Global = 3,
        Normal = 4,
        RCA = 5
    }
}
