namespace Ixdalin.FeatureBits
{
    /// <summary>
    /// Values are the one-byte command codes sent on the wire, so each number must stay exactly as
    /// the panel protocol defines it; renaming a member is safe, renumbering is not.
    /// </summary>
    public enum CommandCodes
    {
        /// <summary>
        /// Codes are not contiguous: gaps such as 0x0D to 0x0F and 0x84 to 0x9F are left
        /// unassigned, so a code absent from this list is not an error by itself.
        /// </summary>
        WhatAreYou = 0x01,                            //Unauthenticated Commands
        SetupEncryption = 0x02,                       //Request to setup encryption with the Panel
        PublicKey = 0x03,                             //Request for panel's public key
        CheckEncryption = 0x04,                       //Confirm good encryption connection
        TerminateSession = 0x05,                      //Close session with panel, events <-> buffered
        PasscodeandUserTypeCheck = 0x06,              //Get user type from panel
        Mode2Login = PasscodeandUserTypeCheck,
        RequestPermissionForPanelAction = 0x07,       //Verifies that action is permitted
        OkForPanelAction = RequestPermissionForPanelAction,
        /// <summary>
        /// Kept alongside its replacement so older panels that only know this code can still be
        /// addressed.
        /// </summary>
        RequestAlarmMemorySummary = 0x08,             //Returns number of memory events - being replaced by 21h
        AlarmMemorySummary = RequestAlarmMemorySummary,
        RequestAllowedAreasForAreaAction = 0x09,      //Returns permitted areas for area command pass in
        RequestAllowedAreasforAreaAction = RequestAllowedAreasForAreaAction, AllowedAreas = RequestAllowedAreasForAreaAction,
        RequestAllowedDoorsforDoorAction = 0x0A,      //Returns permitted doors for door commands passed in
        RequestPermissionForOutputAction = 0x0B,      //Verifies output action is permitted
        OkToControlOutput = RequestPermissionForOutputAction,
        RequestAllowedPointsForPointAction = 0x0C,    //Returns the allowed points for point command passed in
        AllowedPoints = RequestAllowedPointsForPointAction,
        RequestProtocolVersion = 0x10,                //Returns the Version and Revision information of Panel Protocol
        SetPanelDateTime = 0x11,                      //Set Panel date and time (not UTC time)
        RequestPanelDateTime = 0x12,                  //Request Panel date and time (not UTC time)
        ActivateWalkTest = 0x13,                      //Allows request to put panel into Walk Test mode
        RequestWalkTestStatus = 0x14,                 //Status of panel for Walk Test
        /// <summary>
        /// Older form of history retrieval; 0x63 adds extended timestamps.
        /// </summary>
        RequestRawHistoryEvents = 0x15,               //Returns History Buffer Events (Events Only) - being replaced by 99h
        RequestHistoryTextEvents = 0x16,              //Returns Text History_Buffer Events (Events Only)
        RequestTextHistoryEvents = RequestHistoryTextEvents,
        SetWatchMode = 0x17,                          //Set Panel into Watch Mode
        ResetSensors = 0x18,                          //Allows request to reset sensors on panel (reset keypad, sdi,( and watchdog
        SilenceBells = 0x19,                          //Allows request to silence panel bells
        ActivateBellTest = 0x1A,                      //Allows request to ring panel bells for 3 seconds
        SendReport = 0x1B,                            //Forces panel to send report based on subscription or received user command
        DisplayTextAtKeypad = 0x1C,                   //Display up to 26 character text for 5 seconds at keypad
        SetSkedTime = 0x1D,                           //Data element for defining Skeds - Item is a holder - need command for pass in
        SetLateToCloseWindow = 0x1E,                  //The late to close window set by the master controller on the panel. -- Clock Control Non-Interactive on JR
        RequestPanelCapacities = 0x1F,                //Request capacities of Panel based on licensing - JR
        RequestPanelSystemStatus = 0x20,              //Request system_status of Panel
        RequestAlarmMemoryPriorities = 0x21,          //Returns the Alarm Triggers for the number of entries - being replaced by 08h
        RequestAlarmAreasByPriority = 0x22,           //Requests Areas by Priority
        RequestAlarmMemoryDetail = 0x23,              //Returns the Alarm Memory Events - being replaced by 98h
        RequestConfiguredAreas = 0x24,                //Returns Area Configuration
        RequestAreaAuthorities = 0x25,                //Returns User Authorization Levels
        RequestAreaStatus = 0x26,                     //Returns the current status of the area
        ArmPanelAreas = 0x27,                         //Arm Areas
        RequestAreasNotReadyToArm = 0x28,             //Returns the areas not ready to arm
        RequestAreaText = 0x29,                       //Returns programmed text for area,
        AreaText = RequestAreaText,
        SetAreaText = 0x2A,                           //Set Area Text in panel
        RequestConfiguredDoors = 0x2B,                //Doors Configured in panel
        RequestDoorStatus = 0x2C,                     //Status of doors configured in panel
        SetDoorState = 0x2D,                          //Perform Door States
        RequestDoorText = 0x2E,                       //Programmed text for doors
        DoorText = RequestDoorText,
        SetDoorText = 0x2F,                           //Set Door Text in panel
        RequestConfiguredOutputs = 0x30,              //Configured outputs programmed in panel
        RequestOutputStatus = 0x31,                   //Status of outputs in panel
        SetOutputState = 0x32,                        //Set outputs in panel
        RequestOutputText = 0x33,                     //Programmed text for output
        OutputText = RequestOutputText,
        SetOutputText = 0x34,                         //Set Output Text in panel
        RequestConfiguredPoints = 0x35,               //Point Information Programmed in panel
        RequestPointsInArea = 0x36,                   //Returns the list of points for the area specified
        RequestFaultedPoints = 0x37,                  //Returns the list of faulted points for areas specified
        RequestPointsStatus = 0x38,                   //Request the status of a specific set of points
        RequestBypassedPoints = 0x39,                 //Returns the bypassed points
        ReadBypassed = RequestBypassedPoints, BypassPoint = RequestBypassedPoints,
        BypassPoints = 0x3A,                          //Bypass the specified set of points
        UnbypassPoints = 0x3B,                        //Unbypass the specified set of points
        RequestPointText = 0x3C,                      //Programmed text for points
        PointText = RequestPointText,
        SetPointText = 0x3D,                          //Set Point Text in panel
        LoginRemoteUser = 0x3E,                       //Login - passcode check
        ChangeRemoteAccessUserPasscode = 0x3F,        //Change user passcode - Closed Door only?
        RequestUser = 0x40,                           //Request user information for a passed in user
        AddUser = 0x41,                               //Add a user to the system
        DeleteUser = 0x42,                            //Delete user
        EditUser = 0x43,                              //Edit user
        RequestAuthorityLevelMap = 0x44,              //Returns Authority Levels assigned to areas
        /// <summary>
        /// Older form; 0x64 adds module firmware revision.
        /// </summary>
        RequestBusModuleDiagnostics = 0x45,           //Request bus module class/mode/state diagnostics - replaced by 100h
        RequestKeyfobLowBatteryDiagnostics = 0x46,    //returns list of points that have low batteries
        RequestPointExtendedStatesDiagnostics = 0x47, //returns extended states for list of points (EOL&Diag, ROL, TOL, Insp
        //These states can override a physical point state - so use with caution when displaying
        RequestWirelessSignalStrengthDiagnostics = 0x48,   //Wireless Pathway Diagnostics
        ResetDiagnosticCounts = 0x49,                      //Resets diagnostic info in the panel
        RequestProductSerialIDandVersionInfo = 0x4A,       //Returns the Manufacturer, Version, Model and ID of Radio
        RequestNetworkInterfaceIdentifierInfo = 0x4B,      //Returns the ID of devices based on index - only works with cellular
        IpAddressQuery = RequestNetworkInterfaceIdentifierInfo,
        RequestSDI2NetworkModuleState = 0x4C,              //Returns the state of the devices on the SDI2 Bus - Like Comsta
        RequestSdi2NetworkModuleState = RequestSDI2NetworkModuleState,
        RequestSdiFaultSummary = 0x4D,                     //Returns the number of times a module has died on SDI2 Network
        RequestCellularDiagnostics = 0x4E,                 //Returns info from Cellular including Signal Strength
        RequestCellularHistoricalSignalStrength = 0x4F,    //Returns signal strength information from cellular
        RequestEngineeringLoggingControlStates = 0x50,     //Returns debug state of panel
        SetEngineeringLoggingControlState = 0x51,          //Set debug state of panel
        RequestCameraDiagnostics = 0x52,                   //Return the connectivity of ethernet and SDI2 devices
        RequestExtendedCellularDiagnostics = 0x53,         //Return Cellular Diagnostics via Ethernet of Cellular
        RequestCameraName = 0x54,                          //Returns the connected camera names.
        RequestCameraLiveViewerData = 0x55,                //Request data for connecting to the ICR live view stream from the RTSP server
        RequestConfiguredCameras = 0x56,                   //Returns which points and areas are enabled to provide ICR Events

        /// <summary>
        /// UTC clock commands sit apart from 0x11 and 0x12, which use panel local time; setting UTC
        /// also changes the local panel time.
        /// </summary>
        RequestPanelUtcDateTime = 0x57,             //Gets UTC of panel (part of Clockcontrol)
        SetPanelUTCDateTime = 0x58,                 //Sets UTC of panel clock (will overwrite set panel time)
        SetPanelUtcDateTime = SetPanelUTCDateTime,
        RequestPointsStatusExtended = 0x59,         //ALL Point Information (not just points in areas)
        RequestUserInfo = 0x5A,                     //Return Data from preset Tables except for PIN
        SetUserInfo = 0x5B,                         //Modify user data in predetermined tables
        RequestSkedInfo = 0x5C,                     //Returns the useful schedule information
        SetSkedInfo = 0x5D,                         //Modify schedule information
        RequestOverallConfigChecksum = 0x5E,        // Request config checksum - means unmodifiable config items are locked down (like Serial Number)
        SetSubscriptions = 0x5F,                    // Sets subscriptions for enabling and disabling events to be sent to remote connections
        RequestUserInformation = 0x60,              // Request user info
        SetUserInformation = 0x61,                  // Modify user info
        SetUserInformationCommand = SetUserInformation,
        UserBasedLogin = 0x62,                      // Login with user authority
        RequestRawHistoryEventsExtended = 0x63,     // Request Raw History Events with Extended Timestamps
        RequestRawHistoryEventsExt = RequestRawHistoryEventsExtended,
        RequestBusModuleDiagnosticsExtended = 0x64, // Request Extended Bus Module Diagnostics (Fw Rev)
        RequestBypassedPointsExtended = 0x65,       // Returns bypassed points extended data structure
        RequestBypassedPointsExt = RequestBypassedPointsExtended, ReadIsolatedPoints = RequestBypassedPointsExtended,
        ServiceBypassPoints = 0x66,                 // Bypass/Unbypass points as a service authority level user regardless of area assignment
        IsolatePoints = ServiceBypassPoints,
        UpdateRestrictedUserAccess = 0x67,          // Update access to a restricted user
        AuthorizeFirmwareUpdate = 0x68,             // Enable firmware update of existing partition
        PerformCustomFunction = 0x69,               // Used to perform custom non-standard functions
        RequestCloudId = 0x6A,                      // Requests the SBS Cloud ID
        FirmwareWriteItem = 0x70,             // Write a Firmware Item
        RequestFirmwareCrc = 0x71,            // Request the CRCs of the Firmware Regions
        RequestItemSliceCrc = 0x72,           // Request the CRC of a specified Item Slice
        RequestSubitemSliceCrc = 0x73,        // Request the CRC of a specified SubitemSlice
        RequestPifDetail = 0x74,              // Request the Pif Block and Item Details
        WriteItemSlice = 0x75,                // Write a Slice of Firmware Item Data
        ReadItemSlice = 0x76,                 // Read a Slice of Firmware Item Data
        RequestConfigElementCrc = 0x77,       // Request the CRC of the Config Element
        RequestControlPanelConfigurationElementCrc = RequestConfigElementCrc,
        RequestConfigElement = 0x78,          // Request the Config Element
        RequestControlPanelConfigurationElement = RequestConfigElement,
        WriteConfigElement = 0x79,            // Write the Config Element
        WriteControlPanelConfigurationElement = WriteConfigElement,
        StartFirmwareUpdate = 0x7A,           // Start the Firmware Update of the Flash
        RequestFirmwareUpdateStatus = 0x7B,   // Get Status and Results of a Firmware Update
        RequestModuleFirmwareStatus = 0x7C,   // Get Status of Module Firmware Copy
        RequestModuleFirmwareState = RequestModuleFirmwareStatus,
        /// <summary>
        /// Asks the panel which of these codes it supports; its answer is what fills the command
        /// lists in PanelFeatures and PanelMetadata.
        /// </summary>
        RequestSupportedCommandList = 0x7D,   // Request of list of supported commands
        GetWirelessInfo = 0x80,               //  Request for infomation on the wireless module
        GetWireless = GetWirelessInfo,
        SetWirelessInfo = 0x81,               //  Set infomation on the wireless module
        SetWireless = SetWirelessInfo,
        GetThermostatStatus = 0x82,           //  Request for status information on a thermostat
        SetThermostatStatus = 0x83,           //  Set status information on a thermostat
        /// <summary>
        /// The listed values stay within one byte even where a larger related value is also
        /// handled.
        /// </summary>
        ReadConfigImage = 0xA0,               // Read a big chunk of the Config File [also 300h which is internally handled as 200h]
        WriteConfigImage = 0xA1,              // Start Writing Chunks of an IC3 Config File
        RequestConfigFeatures = 0xA2,         // Request Config File Features (like large buffers?)
        CommitConfigImage = 0xA3,             // Commit the config to Flash
        RequestConfigChecksums = 0xA4,        // Request the Checksums of various config data sets
        RequestPanelSpecificData = 0xA5,      // Request Panel Specific Data structure
        RequestConfigVersion = 0xA6,          // Request the Configuration IC3 File Version
        RequestConfigBlockingFactors = 0xA7,  // Request the Configuration IC3 File Block Sizes
        ReadBigData = 0xA8,                   // Big Data pass in/pass out type that is handled differently
        WriteBigData = 0xA9,                  // Big Data pass in/pass out type that is handled differently
        SendDomesticReport = 0xAA,
        /// <summary>
        /// Codes 0xC0 to 0xC4 form one AES CBC session: set up first, then encrypt or decrypt
        /// steps, then done.
        /// </summary>
        AesCbcSetup = 0xC0,                   // Request to initialize AES CBC encryption on the panel
        AesCbcEncrypt = 0xC1,                 // Step an AES packet through the panel's AES CBC engine
        AesCbcDecrypt = 0xC2,                 // Step an AES packet through the panel's AES CBC engine
        AesCbcDone = 0xC3,                    // Ends an AES CBC session and reports total message stats
        AesCbcMonteCarlo = 0xC4,              // Goes into AES Monte Carlo Test and substitutes last ciphertext in encrypt/decrypt packet
        TestSubscription = 0xC5,              // Test section of Subscription Packet for debugging
        RequestSubscriptions = 0xC6,          // Request Subscription Packet
        RequestPanelDiagnostics = 0xC7,       // Request other diagnostics
        RequestConfiguredUsers = 0xC8,        // Request the configured users from PIF block
        RequestConfiguredUserNames = 0xC9,    // Request the configured users from PIF block with their names
        UserNames = RequestConfiguredUserNames,
        SetupEngineeringLogRetrieve = 0xCA,   // Panel Engineering Debug Log Extraction
        SetupEnginieeringLogRetrieve = SetupEngineeringLogRetrieve,
        GetEngineeringLogChunk = 0xCB,        // Panel Chunk of Engineering Log Extraction
        /// <summary>
        /// Listed out of numeric order; its value falls between 0x6A and 0x70, so check for clashes
        /// by value, not by position.
        /// </summary>
        RequestCardType = 0x6B,               // Request Card Type, if a card is present
        CardTyoe = RequestCardType,
        /// <summary>
        /// Also out of order; its value lies just after 0x7D, which matters when adding codes near
        /// it.
        /// </summary>
        SilenceClearBells = 0x7E,             // Silence siren and bell bursts
        UserLanguage = RequestPanelLanguage,
        /// <summary>
        /// Largest code listed here is 0xCC; new codes must not reuse any value already taken
        /// above.
        /// </summary>
        RequestPanelLanguage = 0xCC           // Return the set panel language
    }
}
