/*
 * Zone filter choices; Abnormal aliases Exceptions, so both compare equal.
 */
namespace BrivaTia.Model.Enumerations
{
    public enum ZoneFilters
    {
        All,
        Normal,
        Exceptions,
        Abnormal = Exceptions
    }

}
