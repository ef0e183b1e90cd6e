namespace ServiceModel.Enumerations
{
    public enum BatteryStates
    {
        Unknown = 0,
        Normal = 1,
        BatteryOkay = Normal,
        BatteryLow = 2,
        BatteryLowVoltage = BatteryLow,
        Missing = 3,
        BatteryNotPresent = Missing,
        Trouble = 4
    }
}
