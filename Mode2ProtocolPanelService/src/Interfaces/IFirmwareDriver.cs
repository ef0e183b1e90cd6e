/*
 * Declares the panel command set as pairs of methods. A builder returns the bytes of one command,
 * and its partner decoder turns the reply bytes to that command into a typed result such as
 * ActionResults, an id list or a reply object. The members are declared in this order: connection,
 * encryption and login first, then queries and actions for panel, areas, doors, outputs, points,
 * users, alarms and history, and last batch and module requests. Several decoders need inputs the
 * caller held at request time, such as the password or the configured-entity map. ProtocolFeatures
 * and FeatureBitService are settable state on the driver.
 */
using System;
using System.Collections.Generic;
using AccountManagement.Enumeratioins;
using Ixdalin.FeatureBits;
using Mode2Protocol.PanelService.Enumerations;
using Mode2Protocol.PanelService.Model;
using Mode2Protocol.PanelService.PanelReplies;
using ServiceModel.Enumerations;
using Ixdalin.Core.Enumerations;
using ServiceModel.Interfaces;
using ServiceModel.Model;

namespace Mode2Protocol.PanelService.Interfaces
{
    public interface IFirmwareDriver
    {
        /// <summary>
        /// Initialize returns nothing, so any setup it performs lives in the implementing driver's
        /// own state.
        /// </summary>
        void Initialize();


        byte[] WhatAreYouCommand();
        WhatAreYouReply DecodeWhatAreYouReply(byte[] reply);

        byte[] WhatAreYouWithFeatureBitsCommand();

        /// <summary>
        /// This decoder takes reply bytes even though its name ends in Command, and it yields a
        /// FeatureBitsReply.
        /// </summary>
        FeatureBitsReply DecodeWhatAreYouWithFeatureBitsCommand(byte[] reply);

        /// <summary>
        /// The TCP/TLS login takes a connection user type and a password, and its decoder reports
        /// only an ActionResults, not a user.
        /// </summary>
        byte[] TcpTlsLoginCommand(Mode2ConnectionUsers userType, string password);

        ActionResults DecodeTcpTlsLoginReply(byte[] reply);

        /// <summary>
        /// The command carries both the connection password and the user passcode, plus push
        /// registration and the app and device identifiers.
        /// </summary>
        byte[] UserBasedLoginCommand(String connectionPassword, String userPasscode, String uId, PushNotificationRegistrar registar, String appIdentifier, String mobileDeviceIDentifier);

        /// <summary>
        /// The decoder takes the password again alongside the reply, so keep it until decoding;
        /// DecodeLoginUserReply follows the same rule.
        /// </summary>
        AuthenticatedUser DecodeUserBasedLoginReply(byte[] reply, String password);

        byte[] TerminateSessionCommand();

        ActionResults DecodeTerminateSessioinReply(byte[] reply);

        /// <summary>
        /// The setup, public key and check builders each take an IDiffieHellman key service, and
        /// only setup also takes the connection user type.
        /// </summary>
        byte[] SetUpEncryptionCommand(IDiffieHellman diffieHellmanKeyService, Mode2ConnectionUsers panelUserTypes);

        SetupEncrytionReply DecodeSetupEncryptionReply(byte[] reply);

        byte[] PublicKeyCommand(IDiffieHellman diffieHellmanKeyService);

        /// <summary>
        /// Unlike the other handshake decoders, this one yields a bool instead of an ActionResults.
        /// </summary>
        bool DecodePublicKeyReply(byte[] reply);

        byte[] CheckEncryptionCommand(IDiffieHellman diffieHellmanKeyService);

        ActionResults DecodeCheckEncryptionReply(byte[] reply);

        /// <summary>
        /// The token check takes the key service and adds push registration plus the panel, app and
        /// device identifiers.
        /// </summary>
        byte[] CheckTokenCommand(IDiffieHellman diffieHellmanKeyService, PushNotificationRegistrar registar, String panelIdentifier, String appIdentifier, String moblileDeviceIdentifier);

        ActionResults DecodeCheckTokenReply(byte[] reply);

        byte[] RequestPanelTimeCommand();

        DateTime DecodeRequestPanelTimeReply(byte[] reply);

        /// <summary>
        /// BuildDateTime stands on its own, so it can convert date-time bytes outside a full time
        /// reply.
        /// </summary>
        DateTime BuildDateTime(byte[] dateTimeBytes);

        byte[] SetPanelTimeCommand(DateTime dateTime);

        ActionResults DecodeSetPanelTimeReply(byte[] reply);

        byte[] RequestPanelLanguageCommand();

        PanelLanguageReply DecodePanelLanguageReply(byte[] reply);

        byte[] RequestPanelStatusCommand();

        ServiceModel.Model.PanelStatus DecodeRequestPanelStatusReply(byte[] reply);

        byte[] RequestPanelCapacitiesCommand();

        byte[] RequestConfiguredAreasCommand();

        List<int> DecodeRequestConfiguredAreasReply(byte[] reply);

        byte[] RequestAreaAuthoritiesCommand(AuthorityTypes authorityType);

        List<int> DecodeAreaAuthorititesReply(byte[] reply);

        /// <summary>
        /// Both the status request and its decoder take the configured-areas map keyed by int, so
        /// keep the map until the reply is decoded.
        /// </summary>
        byte[] RequestAreaStatusCommand(Dictionary<int, string> configuredAreas);

        AreaStatusCollection DecodeAreaStatusReply(byte[] reply, Dictionary<int, string> configuredAreas);

        /// <summary>
        /// A single arm type applies to every area in the list; several AreaArmTypes names share
        /// one number.
        /// </summary>
        byte[] ArmAreasCommand(AreaArmTypes areaArmType, List<int> areaNumbers);

        ActionResults DecodeArmAreasReply(byte[] reply);

        byte[] SilenceBellsCommand(List<int> areaNumbers);

        ActionResults DecodeSilenceBellsReply(byte[] reply);

        byte[] RequestAreaTextCommand(int areaNumber, LanguageTypes languageType);

        string DecodeRequestAreaTextReply(byte[] reply);

        /// <summary>
        /// Area, door, output and point text checksum requests all decode through
        /// DecodeRequestTextCrc, the only decoder here that returns TextCrc.
        /// </summary>
        byte[] RequestAreaTextCrcCommand(LanguageTypes languageType);

        TextCrc DecodeRequestTextCrc(byte[] reply);

        byte[] RequestDoorTextCrcCommand(LanguageTypes languageType);

        byte[] RequestDoorTextCommand(int doorNumber, LanguageTypes languageType);

        string DecodeRequestDoorTextReply(byte[] reply);

        byte[] RequestConfiguredDoorsCommand();

        List<int> DecodeRequestConfiguredDoorsReply(byte[] reply);

        byte[] RequestDoorStatusCommand(Dictionary<int, string> configuredDoors);

        /// <summary>
        /// Door status decoding needs the configured-doors map, just as area status does.
        /// </summary>
        DoorStatusCollection DecodeDoorStatusReply(byte[] reply, Dictionary<int, string> configuredDoors);

        byte[] SetDoorStateCommand(int door, DoorStates doorState);

        ActionResults DecodeSetDoorStateReply(byte[] reply);

        byte[] RequestOutputTextCrcCommand(LanguageTypes languageType);

        byte[] RequestConfiguredOutputsCommand();

        List<int> DecodeRequestConfiguredOutputsReply(byte[] reply);

        byte[] RequestOutputTextCommand(int outputNumber, LanguageTypes languageType);

        string DecodeRequestOutputTextReply(byte[] reply);

        /// <summary>
        /// Paging starts at the given user number, and the matching decoder returns UserSummary
        /// items.
        /// </summary>
        byte[] RequestConfiguredUserTextCommand(Int32 startingUserNumber);

        List<UserSummary> DecodeProtocol1ConfiguredUserTextReply(byte[] reply);

        byte[] RequestOutputStatusCommand();

        /// <summary>
        /// The output status request takes no map, but its decoder does.
        /// </summary>
        OutputStatusCollection DecodeOutputStatusReply(byte[] reply, Dictionary<int, string> configuredOutputs);

        byte[] SetOutputStateCommand(int output, OutputStates outputState);

        ActionResults DecodeSetOutputStateReply(byte[] reply);

        byte[] RequestConfiguredPointsCommand();

        List<int> DecodeRequestConfiguredPointsReply(byte[] reply);

        byte[] RequestPointsInAreaCommand(int areaNumber);

        /// <summary>
        /// Decodes a bare point mask, separately from the full points-in-area reply decoder below.
        /// </summary>
        List<int> DecodePointsInAreaMask(byte[] pointMask);

        List<int> DecodeRequestPointsInAreaReply(byte[] reply);

        byte[] RequestFaultedPointsCommand();

        List<Int32> DecodeRequestFaultedPointsReply(byte[] reply);

        byte[] RequestIsolatededPointsCommand();

        /// <summary>
        /// Isolated and bypassed point requests both decode to BypassedPointsCollection.
        /// </summary>
        BypassedPointsCollection DecodeRequestIsolatedPointsReply(byte[] reply);

        byte[] RequestBypassedPointsCommand();

        BypassedPointsCollection DecodeRequestBypassedPointsReply(byte[] reply);

        byte[] RequestPointTextCommand(int pointNumber, LanguageTypes languageType);

        string DecodePointTextReply(byte[] reply);

        byte[] RequestPointTextCrcCommand(LanguageTypes languageType);

        byte[] BypassPointsCommand(List<int> pointNumbers);

        ActionResults DecodeBypassPopintsReply(byte[] reply);

        byte[] UnbypassPointsCommand(List<int> pointNumbers);

        ActionResults DecodeUnbypassPopintsReply(byte[] reply);

        /// <summary>
        /// One action, bypass or unbypass, applies to the whole point list.
        /// </summary>
        byte[] ServiceBypassPointsCommand(List<int> pointNumbers, ServiceBypassActions serviceBypassAction);

        ActionResults DecodeServiceBypassPointsReply(byte[] reply);

        byte[] LoginUserCommand(string passcode);

        AuthenticatedUser DecodeLoginUserReply(byte[] reply, String  password);

        byte[] RequestPermissionsForPanelActionCommand(PanelActions panelAction);

        byte[] RequestPermissionsForMultiplePanelActionsCommand(List<PanelActions> panelActions);

        bool DecodePermissionsForPanelActionReply(byte[] reply);

        /// <summary>
        /// The multiple-action variants return a dictionary keyed by action, holding a bool for
        /// panel actions and an id list for areas and points.
        /// </summary>
        Dictionary<PanelActions, bool> DecodePermissionsForMultiplePanelActionsReply(byte[] reply);

        byte[] RequestAllowedAreasForAreaActionCommand(AreaActions areaAction);

        List<int> DecodeAllowedAreasForAreaActionReply(byte[] reply);

        byte[] RequestAllowedAreasForMultipleAreaActionsCommand(List<AreaActions> areaActions);

        Dictionary<AreaActions, List<int>> DecodeAllowedAreasForMultipleAreaActionsReply(byte[] reply);

        byte[] RequestAllowedDoorsForDoorActionCommand(DoorActions doorAction);

        List<int> DecodeAllowedDoorsForDoorActionReply(byte[] reply);

        byte[] RequestPermissionForOutputActionCommand(OutputActions outputAction);

        bool DecodePermissionForOutputActionReply(byte[] reply);

        byte[] RequestAllowedPointsForPointActionCommand(PointActions pointAction);

        List<int> DecodeAllowedPointsForPointActionReply(byte[] reply);

        byte[] RequestAllowedPointsForMultiplePointActionsCommand(List<PointActions> pointActions);

        Dictionary<PointActions, List<int>> DecodeAllowedPointsForMultiplePointActionsReply(byte[] reply);

        byte[] RequestAlarmMemorySummaryCommand();

        List<int> DecodeAlarmMemorySummaryReply(byte[] reply);

        byte[] RequestAlarmMemoryDetailCommand(AlarmMemoryPriorities alarmMemoryPriority);

        /// <summary>
        /// This overload adds the last area and item numbers and a detail type; the other takes
        /// only a priority.
        /// </summary>
        byte[] RequestAlarmMemoryDetailCommand(AlarmMemoryPriorities alarmMemoryPriority, int lastAreaNumber, int lastItemNumber, AlarmMemoryDetailTypes alarmMemoryDetailType);

        AlarmItemCollection DecodeAlarmMemoryDetailReply(byte[] reply);

        ProtocolFeatures ProtocolFeatures { get; set; }

        FeatureBitService FeatureBitService { get; set; }

        /// <summary>
        /// Batch builders take a startAt offset that defaults to 0, and these first three decoders
        /// return nested lists of integers.
        /// </summary>
        byte[] BatchConfiguredItemsCommand(int startAt = 0);

        List<List<Int32>> DecodeBatchConfiguredItemsCommand(byte[] reply);

        byte[] BatchUserRightsCommand(int startAt = 0);

        List<List<Int32>> DecodeBatchUserRightsCommand(byte[] reply);

        byte[] BatchRightsAndConfigurationCommand(int startAt = 0);

        List<List<Int32>> DecodeBatchRightsAndConfigurationCommand(byte[] reply);

        byte[] ResetSensorsCommand(List<int> areaNumbers);

        ActionResults DecodeResetSensorsReply(byte[] reply);


        byte[] RequestPanelHistoryCommand(int startingEventNumber, int count);

        /// <summary>
        /// Both history decoders need an event log parser and return a plain IPanelReply, so check
        /// ReplyType. The longer overload also takes the start event and count used for the
        /// request.
        /// </summary>
        IPanelReply DecodeRequestPanelHistoryReply(byte[] reply, IEventLogDataParser eventLogDataParser);

        IPanelReply DecodeRequestPanelHistoryReply(byte[] reply, IEventLogDataParser eventLogDataParser, int startingEventNumber, int count);

        byte[] RequestPanelLastHistoryNumberCommand();

        int DecodeRequestPanelLastHistoryNumberReply(byte[] reply);

        //Batch Multi Panel Info
        byte[] BatchMultiPanelInfoCommand(List<int> areaList, int startAt = 0);

        /// <summary>
        /// The later batch decoders return one byte array per item instead of integer lists.
        /// </summary>
        List<Byte[]> DecodeBatchMultiPanelInfoCommand(byte[] reply);

        //Batch Retrieve Text
        byte[] BatchRetrieveTextCommand(IPanelServiceProvider Provider, int startAt = 0);

        List<Byte[]> DecodeBatchRetrieveTextCommand(byte[] reply);

        /// <summary>
        /// The status batch takes a BatchMultiItemsStatus selection along with the same startAt
        /// paging.
        /// </summary>
        byte[] BatchMultiPaneStatusCommand(BatchMultiItemsStatus multiItemsNames, int startAt = 0);

        List<Byte[]> DecodeBatchMultiPanelStatusCommand(byte[] reply);

        //Batch Net Info
        byte[] BatchNetInfoCommand(int startAt = 0);

        List<Byte[]> DecodeBatchNetInfoCommand(byte[] reply);

        byte[] AddProtocolByteToArray(byte[] bScrArray, byte protocolType);

        byte[] RequestProductIDandVersionInfoCommand(Sdi2DeviceTypes deviceType, int index);

        PanelProductIDandVerInfoC DecodeRequestProductIDandVersionInfoReply(byte[] reply);

        byte[] RequestNetworkInterfaceIdentifierInfoCommand(int ni_id);

        /// <summary>
        /// This method, the network state one and ReadBigData below start with Request, yet each
        /// takes reply bytes and decodes them.
        /// </summary>
        ModuleIPAddressInfoC RequestNetworkInterfaceIdentifierInfoReply(byte[] reply);

        byte[] RequestNetworkModuleStateCommand();

        ModuleNetworkStateInfoC RequestNetworkModuleStateReply(byte[] reply);

        /// <summary>
        /// The big-data read is selected by a type byte, and its reply decodes to ModuleUidInfoC.
        /// </summary>
        byte[] RequestReadBigDataCommand(byte type);
        ModuleUidInfoC RequestReadBigDataReply(byte[] reply);

        /// <summary>
        /// The panic alarm command takes no arguments, and its reply decodes to an ActionResults.
        /// </summary>
        byte[] RequestSetPanicAlarmCommand();

        ActionResults DecodeRequestSetPanicAlarmReply(byte[] reply);
    }
}
