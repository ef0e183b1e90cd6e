/*
 * Output filter choices. A default-initialized value is All, the first member.
 */
namespace BrivaTia.Model.Enumerations
{
    public enum OutputFilters
    {
        All,
        On,
        Off
    }
}
