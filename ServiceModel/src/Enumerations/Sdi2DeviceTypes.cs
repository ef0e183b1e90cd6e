namespace ServiceModel.Enumerations
{
    // Summary:
    //   SDI2 device type given by byte C.
    public enum Sdi2DeviceTypes
    {
        // Summary:
        //   SDI2 control panel.
        ControlPanel = 0,
        Panel = ControlPanel,
        // Summary:
        //   SDI2 eight zone input module.
        OctoInputModule = 1,
        // Summary:
        //   SDI2 commercial wireless module.
        CommercialWirelessModule = 2,
        // Summary:
        //   SDI2 power supply module.
        PowerSupplyModule = 3,
        // Summary:
        //   SDI2 eight point output module.
        OctoOutputModule = 4,
        // Summary:
        //   SDI2 network module.
        NetworkModule = 5,
        // Summary:
        //   SDI2 invalid device/response.
        InvalidDeviceType = 6,
        // Summary:
        //   SDI2 keypads.
        SDI2Keypads = 7,
        // Summary:
        //   SDI2 door controller.
        SDI2DoorController = 8,
        // Summary:
        //   SDI2 POPEX device
        POPEX = 9,
        // Summary:
        //   SDI2 Z-Wave/ZigBee RF device
        Z_Wave_ZigBeeRF = 10
    }
}
