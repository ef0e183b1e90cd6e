namespace ServiceModel.Enumerations
{
    /// <summary>
    /// Kind of item in an alarm memory detail record (byte 2 of each 5-byte item).
    /// </summary>
    public enum AlarmMemoryDetailTypes
    {
        PointItemType = 1,
        Zone = PointItemType,
        UserType = 2,
        KeypadType12Digit = 3
    }
}
