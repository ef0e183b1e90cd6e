/*
 * Builds outgoing byte frames for a panel protocol and parses the replies. Most request methods
 * put an opcode and its arguments into a payload and wrap it with GenerateCommand. The matching
 * decoder checks the reply header in a fixed order (protocol byte, the 0xFD/0x06 authorization
 * NAK, then the 0xFE data type) and reads fields at fixed offsets. Batch requests join single
 * commands, minus their 0x01 type byte, behind a count byte inside a 0x03 frame; their replies are
 * split by ExtractBatches and read by position. Initialize must run after ProtocolFeatures is set
 * and before any batch call, and DecodePanelLanguageReply swaps the encoder that later text
 * decodes use.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text;

using log4net;
using Ssi.Utility;
using Ssi.Utility.ExtensionMethods;

using ServiceModel;
using ServiceModel.Enumerations;
using Ixdalin.Core.Enumerations;
using ServiceModel.Exceptions;

using Mode2Protocol.PanelService.Interfaces;
using Mode2Protocol.PanelService.PanelReplies;
using Mode2Protocol.PanelService.Exceptions;
using Mode2Protocol.PanelService.Model;
using ServiceModel.Interfaces;
using ServiceModel.Model;
using Enumerations;

using AccountManagement.Enumeratioins;

using Ixdalin.FeatureBits;

using System.Reflection;
using System.Security.Cryptography;

using Mode2Protocol.PanelService.Enumerations;

namespace Mode2Protocol.PanelService.FirmwareDrivers
{
    /// <summary>
    /// Holds per-instance state: the text encoder, the feature flags and three lists of deferred
    /// sub-command builders. What one call sets is seen by later calls on the same instance, and
    /// the batch decoders rely on the list order that Initialize builds.
    /// </summary>
    public class Step4FirmwareDriver : IFirmwareDriver
    {
        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly string _panelAddress;
        /// <summary>
        /// Decodes area, output and point text. It starts as the Languages.Unknown encoder and is
        /// replaced by DecodePanelLanguageReply, so text decoded before that reply uses the default
        /// encoder.
        /// </summary>
        IByteEncoder _byteEncoder;

        /// <summary>
        /// The constructor supplies an empty instance, so callers replace or fill it before
        /// Initialize. It is read by Initialize, by the area status encoder and decoder, by the
        /// output status decoder, by the rights-and-configuration batch decoder and by the
        /// multi-item batch builders.
        /// </summary>
        public ProtocolFeatures ProtocolFeatures { get; set; }

        /// <summary>
        /// The constructor does not set this. BatchMultiPaneStatusCommand dereferences it when
        /// point details are configured, so it must be assigned before that call.
        /// </summary>
        public FeatureBitService FeatureBitService { get; set; }


        public Step4FirmwareDriver(string panelAddress)
        {
            ProtocolFeatures = new ProtocolFeatures();

            _panelAddress = panelAddress;
            _byteEncoder = ByteEncoderFactory.GetEncoder(Languages.Unknown);
        }

        #region batch

        // we're going to build these lists in order to make it easier to break the
        // batch command into smaller batches
        private List<Func<IEnumerable<Byte>>> _batchConfigureItemCommands = new List<Func<IEnumerable<byte>>>();
        /// <summary>
        /// Rights sub-commands, kept in the order that DecodeBatchUserRightsCommand and
        /// DecodeBatchRightsAndConfigurationCommand read back by position.
        /// </summary>
        private List<Func<IEnumerable<Byte>>> _batchUserRightsCommands = new List<Func<IEnumerable<byte>>>();
        /// <summary>
        /// Text-request sub-commands, rebuilt by CreateBatchRetrieveTextCommandList from the
        /// provider's configured items. Initialize does not clear or fill this list.
        /// </summary>
        private List<Func<IEnumerable<Byte>>> _batchRetrieveTextCommands = new List<Func<IEnumerable<byte>>>();



        /// <summary>
        /// Initialize is called after the DriverInformation (which includes ProtocolFeatures)
        /// are loaded and before BatchStartUpCommands is called. Since drivers are responsible
        /// for deciding which sub commands go in which command sets, any decisions which might
        /// depend on what the panel supports should go in here.  For example, go ahead and
        /// include door commands in batch because the panel will fail if they're not supported.
        /// But do not do this in the constructor because during upgrades it is likely that the
        /// ProtocolFeatures won't be set then.  The firmware driver is created FIRST, and then
        /// changes to the firmware are made. So if you made these decisions in the constructor
        /// they might not get re-set until after the firmware is updated. You'd have to add a
        /// mechanism to update the drivers which are already loaded.
        /// </summary>
        public void Initialize()
        {
            // need to skip the length byte on these too...
            _batchConfigureItemCommands.Clear();
            // Both lists are cleared first, so calling Initialize again after ProtocolFeatures
            // changes rebuilds them instead of appending duplicates that would shift every decoded
            // position.
            _batchUserRightsCommands.Clear();
            // Each lambda runs only when a batch is built, so its bytes reflect state at that
            // moment. Skip(1) drops the 0x01 frame type that GenerateCommand prepends and keeps
            // the sub-command's length byte and payload. For example, [0x01, 0x01, 0x24] becomes
            // [0x01, 0x24].
            _batchConfigureItemCommands.Add(() => { return RequestConfiguredAreasCommand().Skip(1); });
            _batchConfigureItemCommands.Add(() => { return RequestConfiguredOutputsCommand().Skip(1); });
            _batchConfigureItemCommands.Add(() => { return RequestConfiguredPointsCommand().Skip(1); });

            // The door entry is added after areas, outputs and points, so those three positions
            // stay fixed whether or not doors are supported.
            // DecodeBatchRightsAndConfigurationCommand moves its output-control index from 8 to 9
            // for this extra entry.
            if (ProtocolFeatures.PanelTypeFeatures.SupportsDoors)
            {
                _batchConfigureItemCommands.Add(() => { return RequestConfiguredDoorsCommand().Skip(1); });
            }
             

            // In the order BatchRightsAndConfigurationOperation reads the replies.
            _batchUserRightsCommands.Add(() => { return RequestAllowedAreasForAreaActionCommand(AreaActions.ViewArea).Skip(1); });
            _batchUserRightsCommands.Add(() => { return RequestAllowedAreasForAreaActionCommand(AreaActions.Disarm).Skip(1); });
            _batchUserRightsCommands.Add(() => { return RequestAllowedAreasForAreaActionCommand(AreaActions.GetAlarmEvents).Skip(1); });
            _batchUserRightsCommands.Add(() => { return RequestAllowedAreasForAreaActionCommand(AreaActions.Arm).Skip(1); });
            _batchUserRightsCommands.Add(() => { return RequestAllowedAreasForAreaActionCommand(AreaActions.PerimeterArm).Skip(1); });
            _batchUserRightsCommands.Add(() => { return RequestPermissionForOutputActionCommand(OutputActions.OutputControl).Skip(1); });
            _batchUserRightsCommands.Add(() => { return RequestAllowedPointsForPointActionCommand(PointActions.ViewPoint).Skip(1); });
            _batchUserRightsCommands.Add(() => { return RequestAllowedPointsForPointActionCommand(PointActions.Bypass).Skip(1); });
            _batchUserRightsCommands.Add(() => { return RequestAllowedPointsForPointActionCommand(PointActions.Unbypass).Skip(1); });
            _batchUserRightsCommands.Add(() => { return RequestAllowedAreasForAreaActionCommand(AreaActions.ResetSensors).Skip(1); });
            _batchUserRightsCommands.Add(() => { return RequestAllowedPointsForPointActionCommand(PointActions.Isolate).Skip(1); });
            _batchUserRightsCommands.Add(() => { return RequestAllowedPointsForPointActionCommand(PointActions.UnIsolate).Skip(1); });

            // Door rights come after every other rights entry, so adding them never moves the
            // output-control position.
            if (ProtocolFeatures.PanelTypeFeatures.SupportsDoors)
            {
                _batchUserRightsCommands.Add(() => { return RequestAllowedDoorsForDoorActionCommand(DoorActions.CycleDoor).Skip(1); });
                _batchUserRightsCommands.Add(() => { return RequestAllowedDoorsForDoorActionCommand(DoorActions.SecureDoor).Skip(1); });
                _batchUserRightsCommands.Add(() => { return RequestAllowedDoorsForDoorActionCommand(DoorActions.UnlockDoor).Skip(1); });
            }

            
        }

        #endregion


        #region What are you
        /// <summary>
        /// Opcode 0x01 alone, framed as [0x01, 0x01, 0x01].
        /// </summary>
        public byte[] WhatAreYouCommand()
        {
            return GenerateCommand(new byte[] { 0x01 });
        }


        /// <summary>
        /// Layout after the three header bytes: product id at byte 3, three 4-byte versions at
        /// offsets 4, 8 and 12, and busy flags in byte 16 (bits 0x01, 0x02, 0x04 and 0x80).
        /// Indexing byte 16 throws IndexOutOfRangeException on a reply shorter than 17 bytes.
        /// </summary>
        public WhatAreYouReply DecodeWhatAreYouReply(byte[] reply)
        {
            CheckProtocolByte(reply);
            CheckIfDataMessage(reply);

            WhatAreYouReply message = new WhatAreYouReply
            {
                ProductId = (ProductIds)reply[3],
                RpsProtocolVersion = GetVersionFromBytes(reply.ExtractBytes(4, 4)),
                AutomationProtocolVersion = GetVersionFromBytes(reply.ExtractBytes(8, 4)),
                ExecuteProtocolVersion = GetVersionFromBytes(reply.ExtractBytes(12, 4)),
                BusyWithRps = (reply[16] & 0x01) == 0x01,
                BusyWithAutomation = (reply[16] & 0x02) == 0x02,
                BusyWithIthing = (reply[16] & 0x04) == 0x04,
                BusyTokenBit = (reply[16] & 0x80) == 0x80,
            };

            return message;
        }

        /// <summary>
        /// Same opcode followed by a second byte, 0x03. DecodeWhatAreYouWithFeatureBitsCommand
        /// reads the longer reply to this request.
        /// </summary>
        public byte[] WhatAreYouWithFeatureBitsCommand()
        {
            return GenerateCommand(new byte[] { 0x01, 0x03 });
        }


        /// <summary>
        /// Runs the plain decoder on the first 17 bytes, so its header checks and offsets apply
        /// unchanged. It then reads a 5-byte panel time at 17 and a 4-byte version at 22, and
        /// treats every byte from 26 to the end as feature bits, so a reply with nothing past 26
        /// gives an empty FeatureBits array.
        /// </summary>
        public FeatureBitsReply DecodeWhatAreYouWithFeatureBitsCommand(byte[] reply)
        {
            CheckProtocolByte(reply);
            CheckIfDataMessage(reply);

            FeatureBitsReply message = new FeatureBitsReply
            {
                WhatAreYouReply = DecodeWhatAreYouReply(reply.Take(17).ToArray()),
                PanelTimeAtLogin = BuildDateTime(reply.Skip(17).Take(5).ToArray()),
                AlinkProtocolVersion = GetVersionFromBytes(reply.ExtractBytes(22, 4)),
                FeatureBits = reply.Skip(26).ToArray()
            };

            return message;
        }


        #endregion What are you

        #region Login

        /// <summary>
        /// The payload is 0x06, the user type, and one byte per password character (the low 8 bits
        /// of each char). For passwords of up to 23 characters the array is length + 3, so its last
        /// byte stays zero. For example, "abc" gives 06, type, 61 62 63, 00.
        /// </summary>
        public byte[] TcpTlsLoginCommand(Mode2ConnectionUsers userType, string password)
        {
            var passwordChars = password.ToCharArray();
            var commandBytes = new byte[Math.Min(26, password.Length + 3)];
            commandBytes[0] = 6;
            commandBytes[1] = (byte)userType;
            int i = 2;
            foreach (var passwordChar in passwordChars)
            {
                commandBytes[i++] = (byte) passwordChar;
            }
            return GenerateCommand(commandBytes);
        }

        /// <summary>
        /// Only the protocol byte is checked here. A NAK returns its error byte cast to
        /// ActionResults; any other reply is decided by bit 0 of byte 3, set for Ok and clear for
        /// the remote-login-disabled result.
        /// </summary>
        public ActionResults DecodeTcpTlsLoginReply(byte[] reply)
        {
            CheckProtocolByte(reply);
            if (IsNak(reply))
            {
                return DecodeNak(reply[3]);
            }
            return (reply[3] & 0x01) == 0x01
                ? ActionResults.Ok
                : ActionResults.LoginFailedRpsRemoteLoginNotEnabled;
        }

        /// <summary>
        /// Payload order is 0x62, 0x02, the 4-byte BCD passcode, the length-prefixed connection
        /// password, one byte taken from uId, the registrar id, and then the length-prefixed ASCII
        /// app identifier and device token. A null string is written as a single zero length byte.
        /// Each length prefix is one byte, so a string must stay within 255 characters for its
        /// count to match.
        /// </summary>
        public byte[] UserBasedLoginCommand(string connectionPassword, string userPasscode, string uId,  PushNotificationRegistrar registar, string appIdentifier, string moblileDeviceIdentifier)
        {
            var commandBytes = new List<byte>();

            commandBytes.Add(0x62);  //Passcode login
            commandBytes.Add(0x02);

            //Passcode 
            commandBytes.AddRange(BcdPassword(userPasscode));

            //Password for NCM on panel
            commandBytes.Add((byte)connectionPassword.Length);
            // Each char is cast to one byte, so the prefix taken from the string length equals the
            // number of bytes that follow.
            commandBytes.AddRange(connectionPassword.Select(x => (byte)x));

            // uId must be at least 22 characters, otherwise Substring throws
            // ArgumentOutOfRangeException. The characters at index 20 and 21 go through
            // HexCharsToNibbles, and only its first result is sent.
            commandBytes.Add((Utilities.HexCharsToNibbles(uId.Substring(20, 2))).First());   //UID  


            commandBytes.Add((byte)registar.Id);  //Push Notification Registrar
            if (appIdentifier == null)
            {
                commandBytes.Add(0);
            }
            else
            {
                commandBytes.Add((byte)appIdentifier.Length);
                // ASCII encoding gives one byte per character, so the length byte written just
                // above matches the bytes appended here.
                commandBytes.AddRange(Encoding.ASCII.GetBytes(appIdentifier));  //Mobile application chosen identifier (ASCII data) 
            }
            if (moblileDeviceIdentifier == null)
            {
                commandBytes.Add(0);
            }
            else
            {
                commandBytes.Add((byte)moblileDeviceIdentifier.Length);
                commandBytes.AddRange(Encoding.ASCII.GetBytes(moblileDeviceIdentifier));//Mobile device token (ASCII data)

            }

            var command = GenerateCommand(commandBytes.ToArray());

            return command;
        }

        /// <summary>
        /// The full reply is logged at Info level before its type is checked. A byte 2 of 0xFD
        /// throws, with byte 3 cast to the exception's ActionResult. Otherwise bytes 3 and 4 form a
        /// big-endian user number (00 2A gives 42), which is paired with the password the caller
        /// passed in.
        /// </summary>
        public AuthenticatedUser DecodeUserBasedLoginReply(byte[] reply, string password)
        {
            CheckProtocolByte(reply);
            Logger.Info("USerBased Login reply: " + Utilities.PrintableByteArray(reply));

            if (reply[2] == 0xFD)
            {
                // authentication failed or something else went wrong
                throw new ConnectToPanelException("Authentication failed") { ActionResult = (ActionResults)reply[3] };
            }
            return new AuthenticatedUser(password, reply[3] * 256 + reply[4]);
        }


        /// <summary>
        /// Opcode 0x05 alone.
        /// </summary>
        public byte[] TerminateSessionCommand()
        {
            return GenerateCommand(new byte[] { 0x05 });
        }


        /// <summary>
        /// The reply content is not examined; every reply yields Ok.
        /// </summary>
        public ActionResults DecodeTerminateSessioinReply(byte[] reply)
        {
            return ActionResults.Ok;
        }


        /// <summary>
        /// The payload is 131 bytes: opcode 0x02, the prime copied from offset 1, the generator at
        /// 129 and the user type at 130. A prime shorter than 128 bytes leaves zeros after it in
        /// the array, and a longer one makes CopyTo throw.
        /// </summary>
        public byte[] SetUpEncryptionCommand(IDiffieHellman diffieHellmanKeyService, Mode2ConnectionUsers panelUserTypes)
        {
            const int commandLength = 1 + 128 + 1 + 1;
            var commandBytes = new byte[commandLength];
            commandBytes[0] = 0x02;
            diffieHellmanKeyService.Prime.CopyTo(commandBytes, 1);
            commandBytes[129] = diffieHellmanKeyService.Generator;
            commandBytes[130] = (byte) panelUserTypes;

            return GenerateCommand(commandBytes);
        }


        /// <summary>
        /// After the header checks, it takes the 128 bytes from offset 3 and the 4 bytes from
        /// offset 131. Take stops at the end of the array, so a short reply gives shorter arrays
        /// rather than an exception.
        /// </summary>
        public SetupEncrytionReply DecodeSetupEncryptionReply(byte[] reply)
        {
            CheckProtocolByte(reply);
            CheckIfDataMessage(reply);
            return new SetupEncrytionReply(reply.Skip(3).Take(128).ToArray(), reply.Skip(131).Take(4).ToArray());
        }


        /// <summary>
        /// Opcode 0x03 followed by the 128 bytes of PublicKeyA. The key is logged in printable form
        /// at Info level before it is copied.
        /// </summary>
        public byte[] PublicKeyCommand(IDiffieHellman diffieHellmanKeyService)
        {
            const int commandLength = 1 + 128;
            var commandBytes = new byte[commandLength];
            commandBytes[0] = 0x03;
            Logger.Info("PublicKeyA: " + Utilities.PrintableByteArray(diffieHellmanKeyService.PublicKeyA));
            diffieHellmanKeyService.PublicKeyA.CopyTo(commandBytes, 1);

            return GenerateCommand(commandBytes);
        }

        /// <summary>
        /// The reply is only tested for an ACK, 0xFC at byte 2.
        /// </summary>
        public bool DecodePublicKeyReply(byte[] reply)
        {
            return IsAck(reply);
        }


        /// <summary>
        /// The payload is opcode 0x04, four bytes from the cryptographic random generator, and two
        /// CRC bytes that the key service computes over those same four bytes. A new challenge is
        /// drawn on every call.
        /// </summary>
        public byte[] CheckEncryptionCommand(IDiffieHellman diffieHellmanKeyService)
        {
            const int commandLength = 1 + 4 + 2;
            var commandBytes = new byte[commandLength];
            commandBytes[0] = 0x04;
            var challengeBytes = new byte[4];
            using (var random = RandomNumberGenerator.Create())
            {
                random.GetBytes(challengeBytes);
            }
            challengeBytes.CopyTo(commandBytes, 1);
            var crcBytes = diffieHellmanKeyService.GetCRC(challengeBytes);

            // On little-endian hosts the first two CRC bytes are exchanged before they are written
            // to offsets 5 and 6. The byte order sent therefore depends on both the host and the
            // order GetCRC returns.
            if (BitConverter.IsLittleEndian)
            {
                if (Logger.IsInfoEnabled)
                {
                    Logger.InfoFormat("Switching CRC to little endian");
                }
                byte temp = crcBytes[0];
                crcBytes[0] = crcBytes[1];
                crcBytes[1] = temp;
            }
            commandBytes[5] = crcBytes[0];
            commandBytes[6] = crcBytes[1];

            return GenerateCommand(commandBytes);
        }


        /// <summary>
        /// Every reply that is not an ACK, including a NAK carrying a specific code, is reported as
        /// InvalidChecksum.
        /// </summary>
        public ActionResults DecodeCheckEncryptionReply(byte[] reply)
        {
            if (IsAck(reply))
            {
                return ActionResults.Ok;
            }

            // nack
            return ActionResults.InvalidChecksum;
        }


        /// <summary>
        /// After opcode 0xCE, the layout matches the tail of UserBasedLoginCommand: one byte from
        /// characters 20 and 21 of panelIdentifier, the registrar id, and the two length-prefixed
        /// ASCII strings. panelIdentifier must be at least 22 characters long.
        /// </summary>
        public byte[] CheckTokenCommand(IDiffieHellman diffieHellmanKeyService, PushNotificationRegistrar registar, string panelIdentifier, string appIdentifier, string moblileDeviceIdentifier)
        {

            var commandBytes = new List<byte>();
            commandBytes.Add(0XCE);
            commandBytes.Add((Utilities.HexCharsToNibbles(panelIdentifier.Substring(20, 2))).First());


            commandBytes.Add((byte)registar.Id);
            if (appIdentifier == null)
            {
                commandBytes.Add(0);
            }
            else
            {
                commandBytes.Add((byte)appIdentifier.Length);
                commandBytes.AddRange(Encoding.ASCII.GetBytes(appIdentifier));  //Mobile application chosen identifier (ASCII data) 
            }
            if (moblileDeviceIdentifier == null)
            {
                commandBytes.Add(0);
            }
            else
            {
                commandBytes.Add((byte)moblileDeviceIdentifier.Length);
                commandBytes.AddRange(Encoding.ASCII.GetBytes(moblileDeviceIdentifier));//Mobile device token (ASCII data)

            }

            var command = GenerateCommand(commandBytes.ToArray());
            return command;
        }

        /// <summary>
        /// As in DecodeCheckEncryptionReply, every non-ACK reply maps to InvalidChecksum.
        /// </summary>
        public ActionResults DecodeCheckTokenReply(byte[] reply)
        {
            if (IsAck(reply))
            {
                return ActionResults.Ok;
            }

            // nack
            return ActionResults.InvalidChecksum;
        }

     


        #endregion

        #region Utiltiy

        public byte[] RequestPanelTimeCommand()
        {
            return GenerateCommand(new byte[] { 0x12 });
        }


        /// <summary>
        /// After the three header checks, the bytes from offset 3 go to BuildDateTime, which reads
        /// only the first five of them.
        /// </summary>
        public DateTime DecodeRequestPanelTimeReply(byte[] reply)
        {
            CheckProtocolByte(reply);
            CheckAuthorization(reply);
            CheckIfDataMessage(reply);
            return BuildDateTime(reply.Skip(3).ToArray());
        }


        /// <summary>
        /// The bytes are month, day, years since 2000, hour and minute; seconds are set to zero. An
        /// hour byte of 24 becomes hour 0 of the same date, not the next day. Any other
        /// out-of-range field makes the DateTime constructor throw ArgumentOutOfRangeException.
        /// </summary>
        public DateTime BuildDateTime(byte[] dateTimeBytes)
        {
            var hours = dateTimeBytes[3];
            if (hours == 24)
            {
                hours = 0;
            }
            return new DateTime(2000 + dateTimeBytes[2], dateTimeBytes[0], dateTimeBytes[1],
                                   hours, dateTimeBytes[4], 0);
        }


        /// <summary>
        /// The year check keeps year minus 2000 between 10 and 41, so it fits its byte. Fields are
        /// sent in the order BuildDateTime reads them back (month, day, year, hour, minute), and
        /// seconds are dropped.
        /// </summary>
        public byte[] SetPanelTimeCommand(DateTime dateTime)
        {
            if (dateTime.Year < 2010 || dateTime.Year > 2041)
            {
                throw new ArgumentOutOfRangeException("dateTime", dateTime, "Year must be between 2010 and 2041");
            }

            const int commandLength = 1 + 5;
            var commandBytes = new byte[commandLength];
            commandBytes[0] = 0x11;
            commandBytes[1] = (byte)dateTime.Month;
            commandBytes[2] = (byte)dateTime.Day;
            commandBytes[3] = (byte)(dateTime.Year - 2000);
            commandBytes[4] = (byte)dateTime.Hour;
            commandBytes[5] = (byte)dateTime.Minute;

            return GenerateCommand(commandBytes);
        }


        /// <summary>
        /// The 0xFD/0x06 NAK throws UnauthorizedAccessException. Every other reply, including any
        /// other NAK, counts as Ok, because there is no data-type check.
        /// </summary>
        public ActionResults DecodeSetPanelTimeReply(byte[] reply)
        {
            CheckProtocolByte(reply);
            CheckAuthorization(reply);
            return ActionResults.Ok;
        }


        public byte[] RequestPanelLanguageCommand()
        {
            return GenerateCommand(new byte[] { 0xcc });
        }

        /// <summary>
        /// Reads bytes 4 and 5 as a big-endian value, and any value not defined in Languages falls
        /// back to Unknown. As a side effect it replaces the shared encoder, so it must run before
        /// the area, output and point text decodes that should use the panel's encoding.
        /// </summary>
        public PanelLanguageReply DecodePanelLanguageReply(byte[] reply)
        {
            CheckProtocolByte(reply);
            CheckAuthorization(reply);
            CheckIfDataMessage(reply);

            // two bytes but first byte is 0x08 (LanguageTypes.EightBit)
            // second byte is encoding
            var panelLanguage = reply[4] * 256 + reply[5];
            var panelLanguageResult = Enum.IsDefined(typeof(Languages), panelLanguage) ? (Languages)panelLanguage : Languages.Unknown;

            _byteEncoder = ByteEncoderFactory.GetEncoder(panelLanguageResult);

            Logger.Info(string.Format("Using ByteEncoder {0}", _byteEncoder));
            return new PanelLanguageReply(panelLanguageResult);
        }

        /// <summary>
        /// Reads byte 2 without a length check, so a reply shorter than three bytes throws
        /// IndexOutOfRangeException.
        /// </summary>
        private static bool IsNak(byte[] reply)
        {
            const int ackIndex = 2;
            return (reply[ackIndex] == 0xFD);
        }

        /// <summary>
        /// Returns true only when byte 2 is 0xFC.
        /// </summary>
        private static bool IsAck(byte[] reply)
        {
            const int ackIndex = 2;
            return (reply.Length > 1 && reply[ackIndex] == 0xFC);
        }
        #endregion

        #region Panel status


        public byte[] RequestPanelStatusCommand()
        {
            var commandBytes = new byte[] { 0x20 };
            var command = GenerateCommand(commandBytes);
            return command;
        }


        /// <summary>
        /// Reads the firmware version from bytes 3–5, the product id from byte 6, and bit flags
        /// from bytes 7, 8 and 9. Byte 7 contributes only bits 0x40 and 0x10, and bit 0x40 of byte
        /// 9 is not read.
        /// </summary>
        public PanelStatus DecodeRequestPanelStatusReply(byte[] reply)
        {
            CheckProtocolByte(reply);
            CheckAuthorization(reply);
            CheckIfDataMessage(reply);
            var version = new PanelFirmwareVersion(reply.ExtractBytes(3, 3));
            var productId = (ProductIds)reply[6];
            var feature1 = reply[7];

            var rpsLoginEnabled = (feature1 & 0x40) == 0x40;
            var disableArmingScheduleChanges = (feature1 & 0x10) == 0x10;

            var system5SecondAlarmVerification = ((reply[8] & 0x80) == 0x80);
            var system15MinuteTamperShutdown = ((reply[8] & 0x40) == 0x40);
            var sysmem5SecondAlarmVerification = ((reply[8] & 0x20) == 0x20);
            var autoUnbypass = ((reply[8] & 0x10) == 0x10);
            var enableWalkTest = ((reply[8] & 0x08) == 0x08);
            var enableDisableDoorPointDoorIsolation = ((reply[8] & 0x04) == 0x04);
            var doorRexOverride = ((reply[8] & 0x02) == 0x02);
            var enableScheduleChanges = ((reply[8] & 0x01) == 0x01);

            var dcmOff = ((reply[9] & 0x80) == 0x80);
            var ioExtenderOutput = ((reply[9] & 0x20) == 0x20);
            var batteryTrouble = ((reply[9] & 0x10) == 0x10);
            var batteryLow = ((reply[9] & 0x08) == 0x08);
            var ioExtenderHardwareGood = ((reply[9] & 0x04) == 0x04);
            var freezeSensors = ((reply[9] & 0x02) == 0x02);
            var printerOk = ((reply[9] & 0x01) == 0x01);

            // Trouble takes precedence over low. With both 0x10 and 0x08 set in byte 9, the state
            // is Trouble; with neither set, it stays Normal.
            BatteryStates batteryState = BatteryStates.Normal;
            if (batteryTrouble)
            {
                batteryState = BatteryStates.Trouble;
            }
            else if (batteryLow)
            {
                batteryState = BatteryStates.BatteryLow;
            }


            // The fifth constructor argument is the constant false; no reply bit feeds it.
            return new PanelStatus(version,
                                   productId,
                                   rpsLoginEnabled,
                                   disableArmingScheduleChanges,
                                   false,
                                   system5SecondAlarmVerification,
                                   system15MinuteTamperShutdown,
                                   sysmem5SecondAlarmVerification,
                                   autoUnbypass,
                                   enableWalkTest,
                                   enableDisableDoorPointDoorIsolation,
                                   doorRexOverride,
                                   enableScheduleChanges,
                                   dcmOff,
                                   ioExtenderOutput,
                                   batteryState,
                                   ioExtenderHardwareGood,
                                   freezeSensors,
                                   printerOk);
        }

        public byte[] RequestPanelCapacitiesCommand()
        {
            return GenerateCommand(new byte[] { 0x1F });
        }

        #endregion Panel status


        #region Areas


        public byte[] RequestConfiguredAreasCommand()
        {
            return GenerateCommand(new byte[] { 0x24 });
        }


        /// <summary>
        /// Everything after the 3-byte header goes to ToIntList. The configured doors, outputs and
        /// points decoders and the single-action rights decoders use the same pattern.
        /// </summary>
        public List<int> DecodeRequestConfiguredAreasReply(byte[] reply)
        {
            CheckProtocolByte(reply);
            CheckAuthorization(reply);
            CheckIfDataMessage(reply);

            var areaBytes = reply.Skip(3).ToArray();
            return areaBytes.ToIntList();
        }


        /// <summary>
        /// Opcode 0x25 followed by the authority type byte.
        /// </summary>
        public byte[] RequestAreaAuthoritiesCommand(AuthorityTypes authorityType)
        {
            return GenerateCommand(new byte[] { 0x25, (byte)authorityType });
        }


        public List<int> DecodeAreaAuthorititesReply(byte[] reply)
        {
            CheckProtocolByte(reply);
            CheckAuthorization(reply);
            CheckIfDataMessage(reply);

            var areaBytes = reply.Skip(3).ToArray();
            return areaBytes.ToIntList();
        }


        /// <summary>
        /// The payload has one opcode byte, one more when ShowAlarms is set, and two per area. For
        /// three areas with alarms shown, that is 1 + 1 + 6 = 8 bytes. Areas are written in the
        /// dictionary's enumeration order.
        /// </summary>
        public byte[] RequestAreaStatusCommand(Dictionary<int, string> configuredAreas)
        {
            var commandBytes = configuredAreas.Count * 2 + 1;
            if (ProtocolFeatures.PanelFeatures.ShowAlarms)
            {
                commandBytes += 1;
            }

            var areaBytes = new byte[commandBytes];
            var i = 0;
            areaBytes[i++] = 0x26;

            // The 0x01 flag byte is written only with ShowAlarms. DecodeAreaStatusReply picks the
            // 5-byte or 3-byte record layout from the same flag, so ShowAlarms must not change
            // between a request and its decode.
            if (ProtocolFeatures.PanelFeatures.ShowAlarms)
            {
                areaBytes[i++] = 0x01;
            }

            var j = i;
            foreach (var area in configuredAreas)
            {
                var areaNumberBytes = area.Key.ToByteArray(2);
                areaNumberBytes.CopyTo(areaBytes, j);
                j += 2;
            }

            return GenerateCommand(areaBytes);
        }


        public AreaStatusCollection DecodeAreaStatusReply(byte[] reply, Dictionary<int, string> configuredAreas)
        {
            CheckProtocolByte(reply);
            CheckAuthorization(reply);
            CheckIfDataMessage(reply);
            var areaStatuses = new Dictionary<int, string>(configuredAreas);
            // Area 0 is added as "System" so that its record is kept in the alarm layout. Add
            // throws ArgumentException if configuredAreas already holds key 0.
            areaStatuses.Add(0, "System");

            List<AreaStatus> returnStatuses = new List<AreaStatus>();

            // Each area in the reply with alarms enabled is
            // { AreaNumberHigh AreaNumberLow ArmingState AlarmsHigh AlarmsLow }
            // Each area in the reply without alarms enabled is
            // { AreaNumberHigh AreaNumberLow ArmingState }
            if (ProtocolFeatures.PanelFeatures.ShowAlarms)
            {
                var statusBytes = reply.Skip(3).ToList();
                // reply[1] counts the type byte plus the data, so reply[1] − 1 is the data length.
                // The loop is bounded by the smaller of that and the bytes actually present. For
                // example, reply[1] = 11 gives 10 data bytes, which is two 5-byte records.
                var areaCount = Math.Min((reply[1] - 1) / 5, statusBytes.Count / 5);
                for (var i = 0; i < areaCount; i++)
                {
                    var areaNumber = Utilities.PanelBytesToInt(statusBytes.Skip(i*5).Take(2).ToArray());
                    // Records for area numbers missing from the lookup are skipped instead of
                    // throwing.
                    if (areaStatuses.ContainsKey(areaNumber))
                    {
                        var areaStatus = new AreaStatus(areaNumber, (AreaArmingStates)statusBytes[i * 5 + 2]) { Description = areaStatuses[areaNumber] };

                        // Two alarm bytes follow the arming state. Each set bit adds one
                        // AlarmMemoryPriorities value, from bit 0x02 of the first byte down to bit
                        // 0x01 of the second; bits 0x04–0x80 of the first byte are not read.
                        var alarms = statusBytes.Skip(i * 5 + 3).Take(2).ToArray();
                        if ((alarms[0] & 0x02) == 0x02)
                            areaStatus.Alarms.Add(AlarmMemoryPriorities.PriorityAlarmTap4);

                        if ((alarms[0] & 0x01) == 0x01)
                            areaStatus.Alarms.Add(AlarmMemoryPriorities.PriorityAlarmTap3);

                        if ((alarms[1] & 0x80) == 0x80)
                            areaStatus.Alarms.Add(AlarmMemoryPriorities.PanicAlarm);

                        if ((alarms[1] & 0x40) == 0x40)
                            areaStatus.Alarms.Add(AlarmMemoryPriorities.MedicalAlarm);

                        if ((alarms[1] & 0x20) == 0x20)
                            areaStatus.Alarms.Add(AlarmMemoryPriorities.FireAlarm);

                        if ((alarms[1] & 0x10) == 0x10)
                            areaStatus.Alarms.Add(AlarmMemoryPriorities.PSAlarm);

                        if ((alarms[1] & 0x08) == 0x08)
                            areaStatus.Alarms.Add(AlarmMemoryPriorities.SOSTap5);

                        if ((alarms[1] & 0x04) == 0x04)
                            areaStatus.Alarms.Add(AlarmMemoryPriorities.AreaAlarm);

                        if ((alarms[1] & 0x02) == 0x02)
                            areaStatus.Alarms.Add(AlarmMemoryPriorities.KeyAlarm);

                        if ((alarms[1] & 0x01) == 0x01)
                            areaStatus.Alarms.Add(AlarmMemoryPriorities.PriorityAlarmTap1);

                        returnStatuses.Add(areaStatus);
                    }
                }                
            }
            else
            {
                var statusBytes = reply.Skip(3).ToList();
                // Same bounding as the alarm branch with 3-byte records. For example, reply[1] =
                // 10 gives 9 data bytes, which is three areas.
                var areaCount = Math.Min((reply[1] - 1) / 3, statusBytes.Count / 3);
                for (var i = 0; i < areaCount; i++)
                {
                    var areaNumber = Utilities.PanelBytesToInt(statusBytes.Skip(i * 3).Take(2).ToArray());
                    // This branch looks up configuredAreas, not the copy holding area 0, so an
                    // area 0 record is dropped here.
                    if (configuredAreas.ContainsKey(areaNumber))
                    {
                        returnStatuses.Add(new AreaStatus(areaNumber, (AreaArmingStates)statusBytes[i*3+2]) { Description = configuredAreas[areaNumber] });
                    }
                }  
            }

            return new AreaStatusCollection(returnStatuses);
        }


        /// <summary>
        /// Opcode 0x27 and the arm type, followed by the area numbers as IntListToByteArray lays
        /// them out; the array is sized from that result.
        /// </summary>
        public byte[] ArmAreasCommand(AreaArmTypes areaArmType, List<int> areaNumbers)
        {
            var numberBytes = areaNumbers.IntListToByteArray();
            var commandBytes = new byte[2 + numberBytes.Length];
            commandBytes[0] = 0x27;
            commandBytes[1] = (byte)areaArmType;
            numberBytes.CopyTo(commandBytes, 2);

            return GenerateCommand(commandBytes);
        }


        /// <summary>
        /// A reply with protocol byte 0x01 is Ok unless it is a NAK, in which case byte 3 becomes
        /// the result. A reply with any other protocol byte maps to AnotherPanelIdentifyingCommand.
        /// The silence-bells, bypass, unbypass, service-bypass and reset-sensors decoders use the
        /// same pattern.
        /// </summary>
        public ActionResults DecodeArmAreasReply(byte[] reply)
        {
            if (ProtocolBtypeIsValid(reply))
            {
                return IsNak(reply) ? DecodeNak(reply[3]) : ActionResults.Ok;
            }

            // ack/nack(0xFC) reply is only valid if we try an arm an invalid area
            return ActionResults.AnotherPanelIdentifyingCommand;
        }




        /// <summary>
        /// Opcode 0x19 followed by the areas as IntListToArrayOfWords lays them out.
        /// </summary>
        public byte[] SilenceBellsCommand(List<int> areaNumbers)
        {
            var areaBytes = areaNumbers.IntListToArrayOfWords();
            var commandBytes = new byte[1 + areaBytes.Length];
            commandBytes[0] = 0x19;
            areaBytes.CopyTo(commandBytes, 1);

            var command = GenerateCommand(commandBytes);
            return command;
        }


        public ActionResults DecodeSilenceBellsReply(byte[] reply)
        {
            if (ProtocolBtypeIsValid(reply))
            {
                return IsNak(reply) ? DecodeNak(reply[3]) : ActionResults.Ok;
            }

            // ack/nack(0xFC) reply is only valid if we try an arm an invalid area
            return ActionResults.AnotherPanelIdentifyingCommand;
        }




        /// <summary>
        /// The array is filled as opcode 0x29, two zero placeholders and the language type; the two
        /// bytes from ToByteArray(2) then overwrite the placeholders at offsets 1 and 2.
        /// </summary>
        public byte[] RequestAreaTextCommand(int areaNumber, LanguageTypes languageType)
        {
            var commandBytes = new byte[] { 0x29, 0x00, 0x00, (byte)languageType };
            areaNumber.ToByteArray(2).CopyTo(commandBytes, 1);
            return GenerateCommand(commandBytes);
        }

        /// <summary>
        /// The text is decoded with the shared encoder, so its result depends on whether
        /// DecodePanelLanguageReply has already run. The decoded string then goes through
        /// TruncateNullTerminatedString.
        /// </summary>
        public string DecodeRequestAreaTextReply(byte[] reply)
        {
            CheckProtocolByte(reply);
            CheckAuthorization(reply);
            CheckIfDataMessage(reply);

            var areaTextBytes = reply.Skip(3).ToArray();
            var result = StringExtensions.TruncateNullTerminatedString(_byteEncoder.GetString(areaTextBytes));

            if (Logger.IsDebugEnabled)
            {
                Logger.Debug("bytes: {0} => {1}".Fmt(areaTextBytes.PrintableByteArray(), result));
            }
            return result;
        }


        /// <summary>
        /// Same opcode as the area text request, with area number 0 and a trailing 0x03. The
        /// output, door and point CRC requests use this five-byte shape with their own opcodes.
        /// </summary>
        public byte[] RequestAreaTextCrcCommand( LanguageTypes languageType)
        {
            var commandBytes = new byte[] { 0x29, 0x00, 0x00,  (byte)languageType, 0x03 };
            return GenerateCommand(commandBytes);
        }

        /// <summary>
        /// Bytes 3 and 4 are a big-endian granularity, and the rest are big-endian 16-bit CRCs; an
        /// odd trailing byte is ignored. For example, data 00 10 AB CD 12 gives granularity 16 and
        /// one CRC, 0xABCD.
        /// </summary>
        public TextCrc DecodeRequestTextCrc(byte[] reply)
        {
            CheckProtocolByte(reply);
            CheckAuthorization(reply);
            CheckIfDataMessage(reply);

            var granularityBytes = reply.Skip(3).Take(2).ToArray();
            var crcBytes = reply.Skip(5).ToArray();

            var result = new TextCrc
            {
                Granularity = granularityBytes[0]*256 + granularityBytes[1]
            };

            for (int i = 0; i + 1 < crcBytes.Length; i += 2)
            {
                result.CRCs.Add(crcBytes[i]*256 + crcBytes[i + 1]);
            }

            return result;
        }


        #endregion Areas

        #region Door Capabilty


        /// <summary>
        /// Unlike the area, output and point text decoders, this uses Encoding.Default rather than
        /// the shared encoder. It strips only trailing NULs, so NULs inside the text remain.
        /// </summary>
        public string DecodeRequestDoorTextReply(byte[] reply)
        {
            CheckProtocolByte(reply);
            CheckAuthorization(reply);
            CheckIfDataMessage(reply);
            var doorTextBytes = reply.Skip(3).ToArray();
            var result = Encoding.Default.GetString(doorTextBytes).TrimEnd('\0');

            if (Logger.IsDebugEnabled)
            {
                Logger.Debug("bytes: {0} => {1}".Fmt(doorTextBytes.PrintableByteArray(), result));
            }
            return result;
        }


        #endregion Door Capabilty

        #region Doors


        public byte[] RequestConfiguredDoorsCommand()
        {
            return GenerateCommand(new byte[] { 0x2b });
        }


        public List<int> DecodeRequestConfiguredDoorsReply(byte[] reply)
        {
            CheckProtocolByte(reply);
            CheckAuthorization(reply);
            CheckIfDataMessage(reply);

            var doorBytes = reply.Skip(3).ToArray();
            return doorBytes.ToIntList();
        }


        /// <summary>
        /// One byte per door key, so a key above 255 is sent as its low 8 bits only. Doors are
        /// written in dictionary enumeration order.
        /// </summary>
        public byte[] RequestDoorStatusCommand(Dictionary<int, string> configuredDoors)
        {
            var commandBytes = new byte[1 + configuredDoors.Count];
            commandBytes[0] = 0x2c;

            var j = 1;
            foreach (var door in configuredDoors)
            {
                commandBytes[j++] = (byte)door.Key;
            }

            return GenerateCommand(commandBytes);
        }


        /// <summary>
        /// Records are [door number, mode byte] pairs. The count is the smaller of (reply[1] − 1) /
        /// 2 and the data bytes present / 2, as in the area decoder.
        /// </summary>
        public DoorStatusCollection DecodeDoorStatusReply(byte[] reply, Dictionary<int, string> configuredDoors)
        {
            CheckProtocolByte(reply);
            CheckAuthorization(reply);
            CheckIfDataMessage(reply);

            var returnStatus = new List<DoorStatus>();
            var statusBytes = reply.Skip(3).ToList();
            var numberOfDoors = Math.Min((reply[1] - 1)/2, statusBytes.Count / 2);

            for (int i = 0; i < numberOfDoors; i++)
            {
                var doorModeByte = statusBytes[i*2 + 1];

                DoorModes mode;
                // Bits are tested in a fixed priority: forced open, held open, locked, unlocked,
                // secure access. For example, 0x24 has both 0x04 and 0x20 set and decodes as
                // ForcedOpen. A byte with none of these bits gives NormalAccess.
                if ((doorModeByte & 0x04) == 0x04)
                {
                    mode = DoorModes.ForcedOpen;
                }
                else if ((doorModeByte & 0x10) == 0x10)
                {
                    mode = DoorModes.HeldOpen;
                }
                else if ((doorModeByte & 0x20) == 0x20)
                {
                    mode = DoorModes.Locked;
                }
                else if ((doorModeByte & 0x40) == 0x40)
                {
                    mode = DoorModes.Unlocked;
                }
                else if ((doorModeByte & 0x80) == 0x80)
                {
                    mode = DoorModes.SecureAccess;
                }
                else
                {
                    mode = DoorModes.NormalAccess;
                }

                // Unlike areas, doors missing from configuredDoors are kept, with "Not configured"
                // as their description.
                returnStatus.Add(new DoorStatus(statusBytes[i*2], mode)
                                     {
                                         Description = configuredDoors.ContainsKey(statusBytes[i * 2])
                                                           ? configuredDoors[statusBytes[i*2]]
                                                           : "Not configured"
                                     });
            }

            return new DoorStatusCollection(returnStatus);
        }


        /// <summary>
        /// The door number and the state go in one byte each.
        /// </summary>
        public byte[] SetDoorStateCommand(int door, DoorStates doorState)
        {
            return GenerateCommand(new byte[] { 0x2d, (byte)door, (byte)doorState });
        }


        /// <summary>
        /// Any NAK other than the authorization one maps to AreaInvalid, and its error code is not
        /// read.
        /// </summary>
        public ActionResults DecodeSetDoorStateReply(byte[] reply)
        {
            CheckProtocolByte(reply);
            CheckAuthorization(reply);

            if (IsNak(reply))
            {
                return ActionResults.AreaInvalid;
            }

            return ActionResults.Ok;
        }






        #endregion Doors

        #region Outputs


        /// <summary>
        /// Output text CRC request: opcode 0x33, output number 0, the language type and a trailing
        /// 0x03.
        /// </summary>
        public byte[] RequestOutputTextCrcCommand(LanguageTypes languageType)
        {
            var commandBytes = new byte[] { 0x33, 0x00, 0x00, (byte)languageType, 0x03 };
            return GenerateCommand(commandBytes);
        }


        /// <summary>
        /// Uses opcode 0x2e, the same opcode as RequestDoorTextCommand, but with a two-byte zero
        /// item number and a trailing 0x03, so the CRC request is five bytes and the text request
        /// three.
        /// </summary>
        public byte[] RequestDoorTextCrcCommand(LanguageTypes languageType)
        {
            var commandBytes = new byte[] { 0x2e, 0x00, 0x00, (byte)languageType, 0x03 };
            return GenerateCommand(commandBytes);
        }


        /// <summary>
        /// The door number is a single byte here, unlike output and point numbers, which can take
        /// two.
        /// </summary>
        public byte[] RequestDoorTextCommand(int doorNumber, LanguageTypes languageType)
        {
            return GenerateCommand(new byte[] { 0x2e, (byte)doorNumber, (byte)languageType });
        }


        /// <summary>
        /// Decodes as ASCII and trims trailing NULs. DecodeRequestDoorTextReply does the same with
        /// Encoding.Default.
        /// </summary>
        public string DecodeDoorTextReply(byte[] reply)
        {
            CheckProtocolByte(reply);
            CheckAuthorization(reply);
            CheckIfDataMessage(reply);

            var areaTextBytes = reply.Skip(3).ToArray();

            return Encoding.ASCII.GetString(areaTextBytes).TrimEnd('\0');
        }


        public byte[] RequestConfiguredOutputsCommand()
        {
            return GenerateCommand(new byte[] { 0x30 });
        }


        /// <summary>
        /// Same pattern as the configured areas decoder, for opcode 0x30 replies.
        /// </summary>
        public List<int> DecodeRequestConfiguredOutputsReply(byte[] reply)
        {
            CheckProtocolByte(reply);
            CheckAuthorization(reply);
            CheckIfDataMessage(reply);

            var outputBytes = reply.Skip(3).ToArray();
            return outputBytes.ToIntList();
        }


        public string DecodeRequestOutputTextReply(byte[] reply)
        {
            CheckProtocolByte(reply);
            CheckAuthorization(reply);
            CheckIfDataMessage(reply);

            var outputTextBytes = reply.Skip(3).ToArray();
            var result = StringExtensions.TruncateNullTerminatedString(_byteEncoder.GetString(outputTextBytes));

            if (Logger.IsDebugEnabled)
            {
                Logger.Debug("bytes: {0} => {1}".Fmt(outputTextBytes.PrintableByteArray(), result));
            }
            return result;
        }


        public byte[] RequestOutputStatusCommand()
        {
            return GenerateCommand(new byte[] { 0x31 });
        }


        /// <summary>
        /// For each configured output, GetByteBitmaskForOffset gives a byte index and a bit mask
        /// into the data after the header; an index past the reply leaves the output off. With
        /// HasRelaysABC, outputs at the relay A, B or C addresses are held apart. A relay whose
        /// address is not configured stays null in the collection.
        /// </summary>
        public OutputStatusCollection DecodeOutputStatusReply(byte[] reply, Dictionary<int, string> configuredOutputs)
        {
            CheckProtocolByte(reply);
            CheckAuthorization(reply);
            CheckIfDataMessage(reply);

            var outputBytes = reply.Skip(3).ToList();

            var output = new List<OutputStatus>();
            OutputStatus relayA = null;
            OutputStatus relayB = null;
            OutputStatus relayC = null;
            foreach (var o in configuredOutputs)
            {
                int byteIndex;
                Byte bitMask;
                Utilities.GetByteBitmaskForOffset(o.Key, out byteIndex, out bitMask);
                bool state = (byteIndex < outputBytes.Count && ((outputBytes[byteIndex] & bitMask) == bitMask));
                if (ProtocolFeatures.PanelTypeFeatures.HasRelaysABC && o.Key == ProtocolFeatures.PanelTypeFeatures.RelayAAddress)
                {
                    relayA = new OutputStatus(o.Key, state) { Description = o.Value };
                }
                else if (ProtocolFeatures.PanelTypeFeatures.HasRelaysABC && o.Key == ProtocolFeatures.PanelTypeFeatures.RelayBAddress)
                {
                    relayB = new OutputStatus(o.Key, state) { Description = o.Value };
                }
                else if(ProtocolFeatures.PanelTypeFeatures.HasRelaysABC && o.Key == ProtocolFeatures.PanelTypeFeatures.RelayCAddress)
                {
                    relayC = new OutputStatus(o.Key, state) { Description = o.Value };
                }
                else
                {
                    output.Add(new OutputStatus(o.Key, state) { Description = o.Value });
                }
            }
            return new OutputStatusCollection(output, relayA, relayB, relayC);
        }


        /// <summary>
        /// Numbers up to 255 go as one byte and larger ones as two big-endian bytes, so the payload
        /// is 3 or 4 bytes. For example, output 300 sends 32 01 2C and then the state byte.
        /// </summary>
        public byte[] SetOutputStateCommand(int output, OutputStates outputState)
        {
            if (output <= 255)
            {
                return GenerateCommand(new byte[] { 0x32, (byte)output, (byte)outputState });
            }
            return GenerateCommand(new byte[] { 0x32, (byte)(output / 256), (byte)(output % 256), (byte)outputState });
        }


        /// <summary>
        /// Same mapping as the door-state decoder: any non-authorization NAK becomes AreaInvalid.
        /// </summary>
        public ActionResults DecodeSetOutputStateReply(byte[] reply)
        {
            CheckProtocolByte(reply);
            CheckAuthorization(reply);
            if (IsNak(reply))
            {
                return ActionResults.AreaInvalid;
            }

            return ActionResults.Ok;
        }


        /// <summary>
        /// Up to 255 the output number is one byte. Above that it is two big-endian bytes plus a
        /// trailing 0x00, so 300 gives 33 01 2C, the language byte, 00.
        /// </summary>
        public byte[] RequestOutputTextCommand(int outputNumber, LanguageTypes languageType)
        {
            if (outputNumber <= 255)
            {
                return GenerateCommand(new byte[] { 0x33, (byte)outputNumber, (byte)languageType });
            }

            return GenerateCommand(new byte[] { 0x33, (byte)(outputNumber / 256), (byte)(outputNumber % 256), (byte)languageType, 0x00 });
        }


        /// <summary>
        /// Decodes the same way as DecodeRequestOutputTextReply but without the debug log.
        /// </summary>
        public string DecodeOutputTextReply(byte[] reply)
        {
            CheckProtocolByte(reply);
            CheckAuthorization(reply);
            CheckIfDataMessage(reply);

            var outputTextBytes = reply.Skip(3).ToArray();
            return StringExtensions.TruncateNullTerminatedString(_byteEncoder.GetString(outputTextBytes));
        }

        #endregion Outputs

        #region Users


        /// <summary>
        /// Opcode 0xc9 and 0x01, followed by the starting user number as two big-endian bytes.
        /// </summary>
        public byte[] RequestConfiguredUserTextCommand(int startingUserNumber)
        {
            return GenerateCommand(new byte[] { 0xc9, 0x01, (byte)(startingUserNumber / 256), (byte)(startingUserNumber % 256) });
        }


        /// <summary>
        /// Reads a 2-byte user count, then entries made of a 2-byte user number and a
        /// NUL-terminated UTF-8 name. For example, data 00 02 00 01 41 6C 00 00 05 42 00 gives user
        /// 1 "Al" and user 5 "B". Every number and name is logged at Info level.
        /// </summary>
        public List<UserSummary> DecodeProtocol1ConfiguredUserTextReply(byte[] reply)
        {
            CheckProtocolByte(reply);
            CheckAuthorization(reply);
            CheckIfDataMessage(reply);

            var userBytes = reply.Skip(3).ToArray();

            // first two bytes of response is how many users
            // then for each user two bytes of user number
            // followed by the null terminated name

            var results = new List<UserSummary>();
            var userCount = userBytes[0] * 256 + userBytes[1];
            Logger.Info(string.Format("User names count = {0}", userCount));
            var i = 0;
            var index = 2;
            // Stops after userCount entries or when fewer than two bytes remain for a user number,
            // so a truncated reply returns the users read so far.
            while (i < userCount && index + 1 < userBytes.Length)
            {
                var user = new UserSummary { UserNumber = (userBytes[index] * 256 + userBytes[index + 1]) };
                Logger.Info(string.Format("User Number = {0}", user.UserNumber));

                // name starts after the user number and ends at the null terminator

                var startTextPosition = index + 2;
                var textLength = 0;
                // A name without a terminator runs to the end of the data, and the next loop check
                // then ends the list.
                while (startTextPosition + textLength < userBytes.Length && userBytes[startTextPosition + textLength] != 0)
                {
                    ++textLength;
                }

                Logger.Info(string.Format("Length of username = {0}", textLength));
                user.UserName = Encoding.UTF8.GetString(userBytes, startTextPosition, textLength);
                Logger.Info("User Name = " + user.UserName);
                // Moves past the two number bytes, the name and its terminator to the next entry's
                // number.
                index = index + 2 + textLength + 1;
                ++i;
                results.Add(user);
                Logger.Info(string.Format("last reply user in list == null: {0}", (reply.Last() == null)));
       
            }
            return results;
        }


        #endregion Users

        #region Points 


        public byte[] RequestConfiguredPointsCommand()
        {
            return GenerateCommand(new byte[] { 0x35 });
        }


        public List<int> DecodeRequestConfiguredPointsReply(byte[] reply)
        {
            CheckProtocolByte(reply);
            CheckAuthorization(reply);
            CheckIfDataMessage(reply);

            var pointBytes = reply.Skip(3).ToArray();
            return pointBytes.ToIntList();
        }


        /// <summary>
        /// Opcode 0x36 with the area number as the two bytes from ToByteArray(2).
        /// </summary>
        public byte[] RequestPointsInAreaCommand(int areaNumber)
        {
            var commandBytes = new byte[3];
            commandBytes[0] = 0x36;
            areaNumber.ToByteArray(2).CopyTo(commandBytes, 1);
            return GenerateCommand(commandBytes);
        }


        /// <summary>
        /// Reads each byte from its most significant bit: bit 0x80 of byte i is point i*8+1 and bit
        /// 0x01 is point i*8+8. For example, [0xA0, 0x01] gives points 1, 3 and 16. An empty mask
        /// gives an empty list.
        /// </summary>
        public List<int> DecodePointsInAreaMask(byte[] pointMask)
        {
            var decodedMask = new List<int>();
            for (var i = 0; i < pointMask.Length; i++)
            {
                if ((pointMask[i] & 0x80) == 0x80)
                {
                    decodedMask.Add(i * 8 + 1);
                }
                if ((pointMask[i] & 0x40) == 0x40)
                {
                    decodedMask.Add(i * 8 + 2);
                }
                if ((pointMask[i] & 0x20) == 0x20)
                {
                    decodedMask.Add(i * 8 + 3);
                }
                if ((pointMask[i] & 0x10) == 0x10)
                {
                    decodedMask.Add(i * 8 + 4);
                }
                if ((pointMask[i] & 0x08) == 0x08)
                {
                    decodedMask.Add(i * 8 + 5);
                }
                if ((pointMask[i] & 0x04) == 0x04)
                {
                    decodedMask.Add(i * 8 + 6);
                }
                if ((pointMask[i] & 0x02) == 0x02)
                {
                    decodedMask.Add(i * 8 + 7);
                }
                if ((pointMask[i] & 0x01) == 0x01)
                {
                    decodedMask.Add(i * 8 + 8);
                }
            }

            Logger.Info("DecodePointsInAreaMask, Len:{0}, pointsInArea{1}".Fmt(pointMask.Length,decodedMask.ToArray()));
            return decodedMask;
        }


        public List<int> DecodeRequestPointsInAreaReply(byte[] reply)
        {
            CheckProtocolByte(reply);
            CheckAuthorization(reply);
            CheckIfDataMessage(reply);

            var maskBytes = reply.Skip(3).ToArray();
            return DecodePointsInAreaMask(maskBytes);
        }


        public byte[] RequestFaultedPointsCommand()
        {
            var commandBytes = new byte[] { 0x37 };
            return GenerateCommand(commandBytes);
        }

        /// <summary>
        /// No data-type check runs here. When the reply is longer than two bytes, the bytes after
        /// the header are read with the same bit order as DecodePointsInAreaMask; a three-byte
        /// reply gives no points.
        /// </summary>
        public List<int> DecodeRequestFaultedPointsReply(byte[] reply)
        {
            CheckProtocolByte(reply);
            CheckAuthorization(reply);

            var faultedPoints = new List<int>();
            if (reply.Length > 2)
            {
                var maskBytes = reply.ExtractBytes(3, reply.Length - 3);
                for (var i = 0; i < maskBytes.Length; i++)
                {
                    if ((maskBytes[i] & 0x80) == 0x80)
                    {
                        faultedPoints.Add(i * 8 + 1);
                    }
                    if ((maskBytes[i] & 0x40) == 0x40)
                    {
                        faultedPoints.Add(i * 8 + 2);
                    }
                    if ((maskBytes[i] & 0x20) == 0x20)
                    {
                        faultedPoints.Add(i * 8 + 3);
                    }
                    if ((maskBytes[i] & 0x10) == 0x10)
                    {
                        faultedPoints.Add(i * 8 + 4);
                    }
                    if ((maskBytes[i] & 0x08) == 0x08)
                    {
                        faultedPoints.Add(i * 8 + 5);
                    }
                    if ((maskBytes[i] & 0x04) == 0x04)
                    {
                        faultedPoints.Add(i * 8 + 6);
                    }
                    if ((maskBytes[i] & 0x02) == 0x02)
                    {
                        faultedPoints.Add(i * 8 + 7);
                    }
                    if ((maskBytes[i] & 0x01) == 0x01)
                    {
                        faultedPoints.Add(i * 8 + 8);
                    }
                }
            }
            return faultedPoints;
        }


        public byte[] RequestBypassedPointsCommand()
        {
            var commandBytes = new byte[] { 0x39 };
            return GenerateCommand(commandBytes);
        }


        /// <summary>
        /// Points are big-endian pairs after the header, and an odd trailing byte is ignored. For
        /// example, 00 05 01 2C gives 5 and 300. MorePoints is always false here.
        /// </summary>
        public BypassedPointsCollection DecodeRequestBypassedPointsReply(byte[] reply)
        {
            CheckProtocolByte(reply);
            CheckAuthorization(reply);
            CheckIfDataMessage(reply);

            var results = new BypassedPointsCollection();
            if (reply.Length > 2)
            {
                var pointBytes = reply.Skip(3).Take(reply.Length - 2).ToList();
                var numberOfPoints = pointBytes.Count/2;
                for (var i = 0; i < numberOfPoints; i++)
                {
                    var pointNumber = pointBytes[i*2]*256 + pointBytes[i*2 + 1];
                    results.PointNumbers.Add(pointNumber);
                }
            }
            results.MorePoints = false;
            return results;
        }



        /// <summary>
        /// Payload 0x65, 0x01, 0x01 and two zero bytes.
        /// </summary>
        public byte[] RequestIsolatededPointsCommand()
        {
            var commandBytes = new byte[] { 0x65, 0x01, 0x01, 0x00, 0x00 };
            return GenerateCommand(commandBytes);
        }

        /// <summary>
        /// Skip(3) followed by Take(reply.Length − 4) leaves out the final reply byte. For example,
        /// a 10-byte reply uses data bytes 3–8, which is three points. Pairs are big-endian, as in
        /// the bypassed-points decoder.
        /// </summary>
        public BypassedPointsCollection DecodeRequestIsolatedPointsReply(byte[] reply)
        {
            CheckProtocolByte(reply);
            CheckAuthorization(reply);
            CheckIfDataMessage(reply);

            var results = new BypassedPointsCollection();
            var pointBytes = reply.Skip(3).Take(reply.Length - 4).ToList();
            var numberOfPoints = pointBytes.Count / 2;
            for (var i = 0; i < numberOfPoints; i++)
            {
                var pointNumber = pointBytes[i * 2] * 256 + pointBytes[i * 2 + 1];
                results.PointNumbers.Add(pointNumber);
            }
            results.MorePoints = false;
            return results;
        }


        /// <summary>
        /// Opcode 0x3c, the point number as two big-endian bytes, then the language type.
        /// </summary>
        public byte[] RequestPointTextCommand(int pointNumber, LanguageTypes languageType)
        {
            var commandBytes = new byte[] { 0x3c, (byte)(pointNumber / 256), (byte)(pointNumber % 256), (byte)languageType };
            return GenerateCommand(commandBytes);
        }


        public string DecodePointTextReply(byte[] reply)
        {
            CheckProtocolByte(reply);
            CheckAuthorization(reply);
            CheckIfDataMessage(reply);

            var pointTextBytes = reply.Skip(3).ToArray();
            var result = StringExtensions.TruncateNullTerminatedString(_byteEncoder.GetString(pointTextBytes));

            if (Logger.IsDebugEnabled)
            {
                Logger.Debug("bytes: {0} => {1}".Fmt(pointTextBytes.PrintableByteArray(), result));
            }
            return result;
        }


        public byte[] RequestPointTextCrcCommand(LanguageTypes languageType)
        {
            var commandBytes = new byte[] { 0x3c, 0x00, 0x00, (byte)languageType, 0x03 };
            return GenerateCommand(commandBytes);
        }


        /// <summary>
        /// Two big-endian bytes per point after opcode 0x3a. For example, points 5 and 300 give 3a
        /// 00 05 01 2c.
        /// </summary>
        public byte[] BypassPointsCommand(List<int> pointNumbers)
        {
            var commandBytes = new byte[1 + pointNumbers.Count * 2];
            commandBytes[0] = 0x3a;
            int j = 1;
            foreach (var pointNumber in pointNumbers)
            {
                commandBytes[j++] = (byte)(pointNumber / 256);
                commandBytes[j++] = (byte)(pointNumber % 256);
            }

            return GenerateCommand(commandBytes);
        }


        public ActionResults DecodeBypassPopintsReply(byte[] reply)
        {
            if (ProtocolBtypeIsValid(reply))
            {
                return IsNak(reply) ? DecodeNak(reply[3]) : ActionResults.Ok;
            }
            return ActionResults.AnotherPanelIdentifyingCommand;
        }


        /// <summary>
        /// Same layout as BypassPointsCommand under opcode 0x3b.
        /// </summary>
        public byte[] UnbypassPointsCommand(List<int> pointNumbers)
        {
            var commandBytes = new byte[1 + pointNumbers.Count * 2];
            commandBytes[0] = 0x3b;
            int j = 1;
            foreach (var pointNumber in pointNumbers)
            {
                commandBytes[j++] = (byte)(pointNumber / 256);
                commandBytes[j++] = (byte)(pointNumber % 256);
            }

            return GenerateCommand(commandBytes);
        }


        public ActionResults DecodeUnbypassPopintsReply(byte[] reply)
        {
            if (ProtocolBtypeIsValid(reply))
            {
                return IsNak(reply) ? DecodeNak(reply[3]) : ActionResults.Ok;
            }
            return ActionResults.AnotherPanelIdentifyingCommand;
        }


        /// <summary>
        /// The header is opcode 0x66, version byte 0x01 and the action byte, followed by two
        /// big-endian bytes per point.
        /// </summary>
        public byte[] ServiceBypassPointsCommand(List<int> pointNumbers, ServiceBypassActions serviceBypassAction)
        {
            var commandBytes = new byte[3 + pointNumbers.Count * 2];
            int index = 0;
            commandBytes[index++] = 0x66;
            commandBytes[index++] = 0x01;  // version
            commandBytes[index++] = (byte) serviceBypassAction;  //add, delete, search
            foreach (var pointNumber in pointNumbers)
            {
                commandBytes[index++] = (byte)(pointNumber / 256);
                commandBytes[index++] = (byte)(pointNumber % 256);
            }

            return GenerateCommand(commandBytes);
        }


        public ActionResults DecodeServiceBypassPointsReply(byte[] reply)
        {
            if (ProtocolBtypeIsValid(reply))
            {
                return IsNak(reply) ? DecodeNak(reply[3]) : ActionResults.Ok;
            }
            return ActionResults.AnotherPanelIdentifyingCommand;
        }




        #endregion Points

        #region Set user Passwords


        /// <summary>
        /// The payload is one opcode byte plus the four BCD bytes; the 'F' padding fills the unused
        /// nibbles of a short passcode.
        /// </summary>
        public byte[] LoginUserCommand(string passcode)
        {
            if (passcode.Length < 3 || passcode.Length > 6)
                throw new ArgumentException("Step 4 passcodes must be between 3 and 6 digits", "passcode");
            
            var commandLength = 1 + 4;

            var commandBytes = new byte[commandLength];
            commandBytes[0] = 0x3e;

            //bcd encoded password
            var passwordBytes = BcdPassword(passcode);

            passwordBytes.CopyTo(commandBytes, 1);

            var command = GenerateCommand(commandBytes);

            return command;
        }

        /// <summary>
        /// Same reply handling as DecodeUserBasedLoginReply, without logging the reply.
        /// </summary>
        public AuthenticatedUser DecodeLoginUserReply(byte[] reply, string password)
        {
            CheckProtocolByte(reply);
            if (reply[2] == 0xFD)
            {
                // authentication failed or something else went wrong
                throw new ConnectToPanelException("Authentication failed ") { ActionResult = (ActionResults)reply[3] };
            }
            return new AuthenticatedUser(password, reply[3] * 256 + reply[4]);
        }

        #endregion Set user Passwords

        #region PanelActions

      

        public byte[] RequestPermissionsForPanelActionCommand(PanelActions panelAction)
        {
            return GenerateCommand(new byte[] { 0x07, (byte)panelAction });
        }

        /// <summary>
        /// One action byte per entry after 0x07, in list order. A list of one gives the same bytes
        /// as RequestPermissionsForPanelActionCommand.
        /// </summary>
        public byte[] RequestPermissionsForMultiplePanelActionsCommand(List<PanelActions> panelActions)
        {

            var commandBytes = new byte[1 + panelActions.Count];
            commandBytes[0] = 0x07;

            for (int i = 1; i <= panelActions.Count; i++)
            {
                commandBytes[i] = (byte)panelActions[i - 1];
            }

            return GenerateCommand(commandBytes);
        }



        public bool DecodePermissionsForPanelActionReply(byte[] reply)
        {
            CheckProtocolByte(reply);
            CheckAuthorization(reply);
            CheckIfDataMessage(reply);
            // Only the first data byte is read; 1 means permitted and any other value means not.
            return reply[3] == 1;
        }


        /// <summary>
        /// The data is [action, flag] pairs, where flag 1 means allowed. An odd trailing byte is
        /// ignored, and a duplicate action in the reply makes Dictionary.Add throw
        /// ArgumentException.
        /// </summary>
        public Dictionary<PanelActions, bool> DecodePermissionsForMultiplePanelActionsReply(byte[] reply)
        {
            CheckProtocolByte(reply);
            CheckAuthorization(reply);
            CheckIfDataMessage(reply);
            var results = new Dictionary<PanelActions, bool>();
            var bytes = reply.Skip(3).ToArray();
            for (int i = 0; i + 1 < bytes.Length; i += 2)
            {
                results.Add((PanelActions)bytes[i], bytes[i + 1] == 1);
            }
            return results;
        }
        #endregion PanelActions


        #region AreaActions



        /// <summary>
        /// Opcode 0x09 with one action byte. Initialize reuses it for the area entries of the
        /// rights batch.
        /// </summary>
        public byte[] RequestAllowedAreasForAreaActionCommand(AreaActions areaAction)
        {
            return GenerateCommand(new byte[] { 0x09, ((byte)areaAction) });
        }

        public List<int> DecodeAllowedAreasForAreaActionReply(byte[] reply)
        {
            CheckProtocolByte(reply);
            CheckAuthorization(reply);
            CheckIfDataMessage(reply);

            var areaBytes = reply.Skip(3).ToArray();
            return areaBytes.ToIntList();
        }
        /// <summary>
        /// Opcode 0x09 followed by one byte per action in list order; the decoder below keys
        /// results by the action byte echoed in the reply.
        /// </summary>
        public byte[] RequestAllowedAreasForMultipleAreaActionsCommand(List<AreaActions> areaActions)
        {
            var commandBytes = new byte[areaActions.Count + 1];
            commandBytes[0] = 0x09;

            for (int i = 0; i < areaActions.Count; i++)
            {
                commandBytes[i + 1] = (byte)(areaActions[i]);
            }

            return GenerateCommand(commandBytes);
        }


        /// <summary>
        /// The data is repeated [action, length, bytes] groups. Each group's bytes go to ToIntList,
        /// and i advances by length + 2. For example, 01 02 00 03 04 00 gives action 1 with bytes
        /// 00 03 and action 4 with none. A duplicate action throws from Dictionary.Add.
        /// </summary>
        public Dictionary<AreaActions, List<int>> DecodeAllowedAreasForMultipleAreaActionsReply(byte[] reply)
        {
            CheckProtocolByte(reply);
            CheckAuthorization(reply);
            CheckIfDataMessage(reply);

            var bytes = reply.Skip(3).ToArray();
            var results = new Dictionary<AreaActions, List<int>>();
            int i = 0;
            while (i + 1 < bytes.Length)
            {
                var len = bytes[i + 1];
                // Take stops at the end of the data, so a length larger than what remains gives a
                // shorter byte list.
                var listBytes = bytes.Skip(i + 2).Take(len).ToArray();
                results.Add((AreaActions)bytes[i], listBytes.ToIntList());
                i += len + 2;
            }

            return results;
        }

        #endregion AreaActions


        #region DoorActions


      

        /// <summary>
        /// Opcode 0x0a with one door action byte. Initialize adds the three door actions only when
        /// doors are supported.
        /// </summary>
        public byte[] RequestAllowedDoorsForDoorActionCommand(DoorActions doorAction)
        {
            return GenerateCommand(new byte[] { 0x0a, ((byte)doorAction) });
        }


        public List<int> DecodeAllowedDoorsForDoorActionReply(byte[] reply)
        {
            CheckProtocolByte(reply);
            CheckAuthorization(reply);
            CheckIfDataMessage(reply);

            var doorBytes = reply.Skip(3).ToArray();
            return doorBytes.ToIntList();
        }
        #endregion DoorActions


        #region OutputActions


        /// <summary>
        /// Opcode 0x0b with one output action byte. Its reply is a single permission byte, not a
        /// list.
        /// </summary>
        public byte[] RequestPermissionForOutputActionCommand(OutputActions outputAction)
        {
            return GenerateCommand(new byte[] { 0x0b, ((byte)outputAction) });
        }


        public bool DecodePermissionForOutputActionReply(byte[] reply)
        {
            CheckProtocolByte(reply);
            CheckAuthorization(reply);
            CheckIfDataMessage(reply);
            return reply[3] == 1;
        }


        #endregion OutputActions

        #region PointActions


        /// <summary>
        /// Opcode 0x0c with one point action byte.
        /// </summary>
        public byte[] RequestAllowedPointsForPointActionCommand(PointActions pointAction)
        {
            return GenerateCommand(new byte[] { 0x0c, ((byte)pointAction) });
        }

        public List<int> DecodeAllowedPointsForPointActionReply(byte[] reply)
        {
            CheckProtocolByte(reply);
            CheckAuthorization(reply);
            CheckIfDataMessage(reply);

            var pointBytes = reply.Skip(3).ToArray();
            return pointBytes.ToIntList();
        }

        /// <summary>
        /// Multi-action form of the point rights request under opcode 0x0c. Its reply has the
        /// [action, length, bytes] grouping read below.
        /// </summary>
        public byte[] RequestAllowedPointsForMultiplePointActionsCommand(List<PointActions> pointActions)
        {
            var commandBytes = new byte[pointActions.Count + 1];
            commandBytes[0] = 0x0c;

            for (int i = 0; i < pointActions.Count; i++)
            {
                commandBytes[i + 1] = (byte)(pointActions[i]);
            }

            return GenerateCommand(commandBytes);
        }


        public Dictionary<PointActions, List<int>> DecodeAllowedPointsForMultiplePointActionsReply(byte[] reply)
        {
            CheckProtocolByte(reply);
            CheckAuthorization(reply);
            CheckIfDataMessage(reply);

            var bytes = reply.Skip(3).ToArray();
            var results = new Dictionary<PointActions, List<int>>();
            int i = 0;
            while (i + 1 < bytes.Length)
            {
                var len = bytes[i + 1];
                var listBytes = bytes.Skip(i + 2).Take(len).ToArray();
                results.Add((PointActions)bytes[i], listBytes.ToIntList());
                i += len + 2;
            }

            return results;
        }


        #endregion PointActions


        #region Alarm Memory


        public byte[] RequestAlarmMemorySummaryCommand()
        {
            return GenerateCommand(new byte[] { 0x08, 0x02 });
        }


        /// <summary>
        /// Exactly 22 data bytes are required. They are read as 11 two-byte values through
        /// PanelBytesToInt, in reply order.
        /// </summary>
        public List<int> DecodeAlarmMemorySummaryReply(byte[] reply)
        {
            CheckProtocolByte(reply);
            CheckAuthorization(reply);
            CheckIfDataMessage(reply);

            var statusBytes = reply.Skip(3).ToArray();

            if (statusBytes.Length != 22)
            {
                throw new Exceptions.InvalidDataException("Data Length should be 22. Was {0}".Fmt(statusBytes.Length));
            }

            var results = new List<int>();
            for (int i = 0; i < 11; ++i)
            {
                results.Add(Utilities.PanelBytesToInt(statusBytes.Skip(i*2).Take(2).ToArray()));
            }

            return results;
        }


        public byte[] RequestAlarmMemoryDetailCommand(AlarmMemoryPriorities alarmMemoryPriority)
        {
            return GenerateCommand(new byte[] { 0x23, (byte)alarmMemoryPriority });
        }


        /// <summary>
        /// Passing a value of 0 for lastAreaNumber, lastItemNumber and detailType
        /// produces the same results as calling the RequestAlarmMemoryDetailCommand
        /// with one parameter
        /// </summary>
        public byte[] RequestAlarmMemoryDetailCommand(AlarmMemoryPriorities alarmMemoryPriority, int lastAreaNumber, int lastItemNumber, AlarmMemoryDetailTypes alarmMemoryDetailType)
        {
            // The payload is seven bytes: opcode, priority, last area at bytes 2–3, last item at
            // bytes 4–5, and detail type at byte 6.
            var commandBytes = new byte[] { 0x23, (byte)alarmMemoryPriority, 0x00, 0x00, 0x00, 0x00, 0x00 };
            Utilities.IntToByteArray(lastAreaNumber, 2).CopyTo(commandBytes, 2);
            Utilities.IntToByteArray(lastItemNumber, 2).CopyTo(commandBytes, 4);
            commandBytes[6] = (byte)alarmMemoryDetailType;
            return GenerateCommand(commandBytes);
        }


        /// <summary>
        /// Records are 5 bytes: area (2), detail type (1) and item (2). Only the first 10 are
        /// returned, and MoreItems is set when more than 10 whole records arrive. For example, 55
        /// data bytes give 11 records: 10 are returned and MoreItems is true.
        /// </summary>
        public AlarmItemCollection DecodeAlarmMemoryDetailReply(byte[] reply)
        {
            CheckProtocolByte(reply);
            CheckAuthorization(reply);
            CheckIfDataMessage(reply);

            var statusBytes = reply.Skip(3).ToArray();
            var collection = new AlarmItemCollection();

            var numberOfAlarmItems = statusBytes.Length / 5;
            collection.MoreItems = numberOfAlarmItems > 10;

            numberOfAlarmItems = Math.Min(numberOfAlarmItems, 10);

            for (int i = 0; i < numberOfAlarmItems; i++)
            {
                var item = new AlarmItem
                {
                    AreaNumber = Utilities.PanelBytesToInt(statusBytes.Skip(i*5).Take(2).ToArray()),
                    DetailTypes = (AlarmMemoryDetailTypes)statusBytes[i*5 + 2],
                    ItemNumber = Utilities.PanelBytesToInt(statusBytes.Skip(i*5 + 3).Take(2).ToArray())
                };

                collection.AlarmItems.Add(item);
            }

            return collection;
        }


        #endregion Alarm Memory

        #region Batch
        /// <summary>
        /// Calls each builder from startAt onward, in list order, and chains the results. The
        /// builders run at this call, so the sub-commands reflect ProtocolFeatures and captured
        /// arguments as they are now.
        /// </summary>
        private IEnumerable<byte> GetBatchCoammnds(IEnumerable<Func<IEnumerable<byte>>> commands, int startAt)
        {
            IEnumerable<byte> unionOfBytes = new byte[] {};
            foreach (var action in commands.Skip(startAt))
            {
                unionOfBytes = unionOfBytes.Concat(action());
            }
            
            return unionOfBytes;
        }

        /// <summary>
        /// The count byte equals the number of entries sent. For example, with three configuration
        /// entries and startAt 1 the payload is 02 01 30 01 35 and the frame is 03 00 05 02 01 30
        /// 01 35.
        /// </summary>
        public byte[] BatchConfiguredItemsCommand(int startAt = 0)
        {
            var numberOfSubCommands = (byte)(_batchConfigureItemCommands.Count - startAt);
            var batchCommandsList = new byte[] { numberOfSubCommands }.Concat(GetBatchCoammnds(_batchConfigureItemCommands, startAt));
            return GenerateCommand(batchCommandsList.ToArray(), 0x03);
        }

        /// <summary>
        /// In the batch reply, byte 3 is 0xFD on a whole-batch NAK, byte 4 is the sub-reply count
        /// and sub-replies start at byte 5. Each sub-reply is [length, type, data]. A NAK type with
        /// code 6 throws UnauthorizedAccessException and other NAKs throw InvalidDataException;
        /// otherwise the data becomes one result list, in request order.
        /// </summary>
        public List<List<int>> DecodeBatchConfiguredItemsCommand(byte[] reply)
        {
            // Batch replies carry protocol byte 0x03, not 0x01.
            CheckProtocolByte(reply, (byte)3);
            if (reply[3] == 0xFD)
            {
                if (reply[4] == 6)
                {
                    throw new UnauthorizedAccessException();
                }
                throw new Mode2Protocol.PanelService.Exceptions.InvalidDataException("Nack: {0}".Fmt(reply[4]));
            }
            // Skip(5) followed by Take(reply.Length − 5) is simply the rest of the reply.
            var batches = reply.Skip(5).Take(reply.Length - 5).ToArray();
            var extractedBatches = ExtractBatches(batches, reply[4]);
            var results = new List<List<int>>();
            foreach (var extractedBatch in extractedBatches)
            {
                if (extractedBatch[1] == 0xFD)
                {
                    if (extractedBatch[2] == 6)
                    {
                        throw new UnauthorizedAccessException();
                    }
                    throw new Mode2Protocol.PanelService.Exceptions.InvalidDataException("Nack: {0}".Fmt(reply[4]));
                }

                var packet = extractedBatch.Skip(2).ToArray();
                results.Add(packet.ToIntList());
            }

            return results;
        }


        /// <summary>
        /// Same shape as BatchConfiguredItemsCommand, over the rights list.
        /// </summary>
        public byte[] BatchUserRightsCommand(int startAt = 0)
        {
            var numberOfSubCommands = (byte)(_batchUserRightsCommands.Count() - startAt);
            var batchCommandsList = new byte[] { numberOfSubCommands }.Concat(GetBatchCoammnds(_batchUserRightsCommands, startAt));
            return GenerateCommand(batchCommandsList.ToArray(), 0x03);
        }

        /// <summary>
        /// Same header and NAK handling as DecodeBatchConfiguredItemsCommand. The output-control
        /// entry is special-cased by position below.
        /// </summary>
        public List<List<int>> DecodeBatchUserRightsCommand(byte[] reply)
        {
            CheckProtocolByte(reply, (byte)3);
            if (reply[3] == 0xFD)
            {
                if (reply[4] == 6)
                {
                    throw new UnauthorizedAccessException();
                }
                throw new Mode2Protocol.PanelService.Exceptions.InvalidDataException("Nack: {0}".Fmt(reply[4]));
            }
            var batches = reply.Skip(5).Take(reply.Length - 5).ToArray();
            var extractedBatches = ExtractBatches(batches, reply[4]);
            var results = new List<List<int>>();
            foreach (var extractedBatch in extractedBatches)
            {
                if (extractedBatch[1] == 0xFD)
                {
                    if (extractedBatch[2] == 6)
                    {
                        throw new UnauthorizedAccessException();
                    }
                    throw new Mode2Protocol.PanelService.Exceptions.InvalidDataException("Nack: {0}".Fmt(reply[4]));
                }

                var packet = extractedBatch.Skip(2).ToArray();
                // The sixth sub-reply, output control, is reduced to its first data byte; every
                // other entry is decoded as a list of item numbers.
                if (results.Count == 5)
                {
                    results.Add(new List<int> { packet[0] });
                }
                else
                {
                    results.Add(packet.ToIntList());
                }

            }

            return results;
        }


        public byte[] BatchRightsAndConfigurationCommand(int startAt = 0)
        {
            // startAt counts across the concatenation of both lists, so leading entries are
            // skipped once and the count byte matches the sub-commands sent.
            var numberOfSubCommands = (byte)(_batchConfigureItemCommands.Count + _batchUserRightsCommands.Count - startAt);
            IEnumerable<byte> batchCommandsList = new byte[] { numberOfSubCommands };
            batchCommandsList = batchCommandsList.Concat(GetBatchCoammnds(_batchConfigureItemCommands, startAt));
            // Once startAt is past the configuration list, the remaining offset applies to the
            // rights list. For example, without doors (3 + 12 entries), startAt 5 sends count 10,
            // no configuration entries, and rights from the third entry on.
            batchCommandsList = batchCommandsList.Concat(GetBatchCoammnds(_batchUserRightsCommands, Math.Max(0, startAt - _batchConfigureItemCommands.Count)));
            return GenerateCommand(batchCommandsList.ToArray(), 0x03);
        }

        /// <summary>
        /// Returns one list per sub-reply, in sending order: the configuration lists first, then
        /// the rights lists.
        /// </summary>
        public List<List<int>> DecodeBatchRightsAndConfigurationCommand(byte[] reply)
        {
            CheckProtocolByte(reply, (byte)3);
            if (reply[3] == 0xFD)
            {
                if (reply[4] == 6)
                {
                    throw new UnauthorizedAccessException();
                }
                throw new Mode2Protocol.PanelService.Exceptions.InvalidDataException("Nack: {0}".Fmt(reply[4]));
            }
            var batches = reply.Skip(5).Take(reply.Length - 5).ToArray();
            var extractedBatches = ExtractBatches(batches, reply[4]);
            var results = new List<List<int>>();
            foreach (var extractedBatch in extractedBatches)
            {
                if (extractedBatch[1] == 0xFD)
                {
                    if (extractedBatch[2] == 6)
                    {
                        throw new UnauthorizedAccessException();
                    }
                    throw new Mode2Protocol.PanelService.Exceptions.InvalidDataException("Nack: {0}".Fmt(reply[4]));
                }

                var packet = extractedBatch.Skip(2).ToArray();
                // The output-control reply comes after the configuration entries and five
                // area-rights entries: 3 + 5 = 8 without doors, or 4 + 5 = 9 with the door entry.
                // That reply is reduced to its first data byte.
                var index = 8;
                if (ProtocolFeatures.PanelTypeFeatures.SupportsDoors)
                {
                    index = 9;
                }

                if (index < extractedBatches.Count && extractedBatch == extractedBatches[index])  // Continue List  DO NOT convert to .Last(), this needs to be an equality check not a value check
                {
                    results.Add(new List<int> { packet[0] });
                }
                else
                {
                    results.Add(packet.ToIntList());
                }

            }

            return results;
        }

        /// <summary>
        /// Opcode 0x18 followed by the areas as IntListToArrayOfWords lays them out, as in
        /// SilenceBellsCommand.
        /// </summary>
        public byte[] ResetSensorsCommand(List<int> areaNumbers)
        {
            var areaBytes = areaNumbers.IntListToArrayOfWords();
            var commandBytes = new byte[1 + areaBytes.Length];
            commandBytes[0] = 0x18;
            areaBytes.CopyTo(commandBytes, 1);

            return GenerateCommand(commandBytes);
        }


        public ActionResults DecodeResetSensorsReply(byte[] reply)
        {
            if (ProtocolBtypeIsValid(reply))
            {
                return IsNak(reply) ? DecodeNak(reply[3]) : ActionResults.Ok;
            }

            // ack/nack(0xFC) reply is only valid if we try an arm an invalid area
            return ActionResults.AnotherPanelIdentifyingCommand;
        }


        #endregion Batch


        #region PanelHistory


        /// <summary>
        /// The payload is 0x63, the count as one byte, and the starting event number as four bytes.
        /// Reversing BitConverter's output gives big-endian on little-endian hosts, so 1000 becomes
        /// 00 00 03 E8.
        /// </summary>
        public byte[] RequestPanelHistoryCommand(int startingEventNumber, int count)
        {
            var commandBytes = new byte[6];
            commandBytes[0] = 0x63;
            commandBytes[1] = (byte)count;

            BitConverter.GetBytes(startingEventNumber).Reverse().ToArray().CopyTo(commandBytes, 2);

            return GenerateCommand(commandBytes);
        }


        /// <summary>
        /// Byte 3 is the event count, bytes 4–7 the starting number (reversed as in the request),
        /// and 8-byte events follow from byte 8. The count is capped by the whole events present.
        /// Events are numbered consecutively from the start, and skipped events still use up a
        /// number.
        /// </summary>
        public IPanelReply DecodeRequestPanelHistoryReply(byte[] reply, IEventLogDataParser eventLogDataParser)
        {
            CheckProtocolByte(reply);
            CheckAuthorization(reply);
            CheckIfDataMessage(reply);

            var eventBytes = reply.Skip(8).ToArray();
            var startingEventNumber = BitConverter.ToInt32(reply.Skip(4).Take(4).Reverse().ToArray(), 0);
            var numberOfEvents = Math.Min(reply[3], eventBytes.Length / 8);
            var results = new PanelHistoryReply();
            for (int index = 0; index < numberOfEvents; index++)
            {
                var historyEvent = eventLogDataParser.Parse(eventBytes.Skip(index*8).Take(8).ToArray());
                historyEvent.EventNumber = startingEventNumber++;
                if (IsSkippedHistoryEvent(historyEvent))
                {
                    Logger.Info("Skipping event " + historyEvent.MessageLookupKey);
                }
                else
                {
                    results.HistoryEvents.Add(historyEvent);
                }
            }
            return results;
        }


        public IPanelReply DecodeRequestPanelHistoryReply(byte[] reply, IEventLogDataParser eventLogDataParser, int startingNumber, int count)
        {
            CheckProtocolByte(reply);
            CheckAuthorization(reply);
            CheckIfDataMessage(reply);

            var eventBytes = reply.Skip(8).ToArray();
            var startingEventNumber = BitConverter.ToInt32(reply.Skip(4).Take(4).Reverse().ToArray(), 0);
            // For example, a reply starting at event 100 with count 5 accepts events 100–104.
            // Reaching 105 sets AllRetrieved and stops the loop.
            var greatestExpectedEventNumber = startingEventNumber + count - 1;
            int numberOfEvents = Math.Min(reply[3], eventBytes.Length / 8);
            Logger.Info(string.Format("DecodePanelHistory. numberOfEvents: {0}, startingEventNumber:{1}, greatestExpectedEventNumber: {2}",
                                      numberOfEvents, startingEventNumber, greatestExpectedEventNumber));

            var results = new PanelHistoryReply();
            for (int index = 0; index < numberOfEvents; index++)
            {
                var historyEvent = eventLogDataParser.Parse(eventBytes.Skip(index * 8).Take(8).ToArray());
                historyEvent.EventNumber = startingEventNumber++;

                if (historyEvent.EventNumber > greatestExpectedEventNumber)
                {
                    Logger.Info(string.Format("Received event # {0} greater than greatestExpectedEventNumber {1}", historyEvent.EventNumber, greatestExpectedEventNumber));
                    results.AllRetrieved = true;
                    break;
                }

                if (IsSkippedHistoryEvent(historyEvent))
                {
                    Logger.Info("Skipping event " + historyEvent.MessageLookupKey);
                }
                else
                {
                    results.HistoryEvents.Add(historyEvent);
                }
            }
            return results;
        }


        /// <summary>
        /// Events with either of these two lookup keys are left out of the returned history, after
        /// their number has been assigned.
        /// </summary>
        private static bool IsSkippedHistoryEvent(HistoryEvent historyEvent)
        {
            return historyEvent.MessageLookupKey == "EventMessage_00_0110" ||
                   historyEvent.MessageLookupKey == "EventMessage_00_0111";
        }


        /// <summary>
        /// Count 0 with start int.MaxValue (7F FF FF FF). DecodeRequestPanelLastHistoryNumberReply
        /// reads only the start field of the reply.
        /// </summary>
        public byte[] RequestPanelLastHistoryNumberCommand()
        {
            var commandBytes = new byte[6];
            commandBytes[0] = 0x63;
            commandBytes[1] = 0x00;

            BitConverter.GetBytes(int.MaxValue).Reverse().ToArray().CopyTo(commandBytes, 2);

            return GenerateCommand(commandBytes);
        }


        /// <summary>
        /// Reads bytes 4–7 as a big-endian event number, the same field that holds the starting
        /// number in a history reply.
        /// </summary>
        public int DecodeRequestPanelLastHistoryNumberReply(byte[] reply)
        {
            CheckProtocolByte(reply);
            CheckAuthorization(reply);
            CheckIfDataMessage(reply);
            var lastEventNumber = BitConverter.ToInt32(reply.Skip(4).Take(4).Reverse().ToArray(), 0);
            return lastEventNumber;
        }


        #endregion PanelHistory


        #region Byte manipulation utiltiies


        /// <summary>
        /// Splits the data into length-prefixed chunks, each holding its length byte plus that many
        /// bytes. For example, 02 FE 05 01 FE with count 2 gives [02 FE 05] and [01 FE]. It stops
        /// at commandCount or at the end of the data, and a chunk cut off by the end of the data
        /// comes back shorter.
        /// </summary>
        public static List<byte[]> ExtractBatches(byte[] data, byte commandCount)
        {
            var batches = new List<byte[]>();
            var currentOffset = 0;

            for (var batchIndex = 0; batchIndex < commandCount && currentOffset < data.Length; ++batchIndex)
            {
                var batchLength = data[currentOffset];
                batches.Add(data.Skip(currentOffset).Take(batchLength + 1).ToArray());
                currentOffset += batchLength + 1;
            }

            return batches;
        }
        #endregion Byte manipulation utiltiies


        #region Low level utility

        /// <summary>
        /// Throws when byte 2 is 0xFD and byte 3 is 0x06. Decoders call this before
        /// CheckIfDataMessage, so that NAK surfaces as an access error rather than as invalid data.
        /// </summary>
        static void CheckAuthorization(byte[] reply)
        {
            if (IsAuthorized(reply))
            {
                throw new UnauthorizedAccessException();
            }
        }

        /// <summary>
        /// True only for the 0xFD/0x06 NAK pair at bytes 2 and 3.
        /// </summary>
        private static bool IsAuthorized(byte[] reply)
        {
            const int indexOfErrorMessage = 2;
            const int indexOfErrorValue = 3;
            return (reply[indexOfErrorMessage] == 0xFD &&
                    reply[indexOfErrorValue] == 0x06);
        }


        /// <summary>
        /// Type 0x01 frames carry a one-byte payload length, so a payload over 255 bytes keeps only
        /// the low 8 bits of its length. Types 0x03 and 0x04 use a two-byte big-endian length; for
        /// example, 300 bytes gives 01 2C. Any other type throws.
        /// </summary>
        private static byte[] GenerateCommand(byte[] commandBytes, byte commandType = 0x01)
        {
            byte[] history_command;

            if (commandType == 1)
            {
                history_command = new byte[commandBytes.Length + 2];
                history_command[0] = commandType;
                history_command[1] = (byte)(commandBytes.Length);
                commandBytes.CopyTo(history_command, 2);
            }
            else if (commandType == 0x03) // batch command
            {
                history_command = new byte[commandBytes.Length + 3];
                history_command[0] = commandType;//value of batch command
                history_command[1] = (byte)(commandBytes.Length / 256);
                history_command[2] = (byte)(commandBytes.Length % 256);
                commandBytes.CopyTo(history_command, 3);
            }
            else if(commandType ==0x04)// CAN BUS command
            {
                history_command = new byte[commandBytes.Length + 3];
                history_command[0] = commandType;
                history_command[1] = (byte)(commandBytes.Length / 256);
                history_command[2] = (byte)(commandBytes.Length % 256);
                commandBytes.CopyTo(history_command, 3);
            }
            else
            {
                throw new Exception("Unsupported command type '{0}'".Fmt(commandType));
            }

            return history_command;
        }

        /// <summary>
        /// Pads to 8 characters with 'F' and packs two characters per byte through CharToNibble,
        /// the first into the high nibble. Characters past the eighth are ignored. For example,
        /// "1234" packs as 1,2 / 3,4 / F,F / F,F.
        /// </summary>
        private static byte[] BcdPassword(string value)
        {
            value = value.PadRight(8, 'F');
            var bytes = new byte[] { 0xFF, 0xFF, 0xFF, 0xFF };

            var i = 0;
            for (var j = 0; j < bytes.Length; j++)
            {
                var first = Utilities.CharToNibble(value[i++]) << 4;
                var second = Utilities.CharToNibble(value[i++]);

                var mergedNibbles = first + second;
                bytes[j] = (byte)mergedNibbles;
            }

            return bytes;
        }

        /// <summary>
        /// The third value is little-endian. For example, 02 05 10 01 gives 2, 5 and 0x0110 = 272.
        /// </summary>
        private static IxdalinVersion GetVersionFromBytes(byte[] versionBytes)
        {
            if (versionBytes.Length != 4)
            {
                throw new ArgumentException("Version should be 4 bytes", "versionBytes");
            }

            return new IxdalinVersion(versionBytes[0], versionBytes[1], versionBytes[3] * 256 + versionBytes[2]);
        }

        /// <summary>
        /// The third value is big-endian here. The same bytes 02 05 10 01 give 2, 5 and 0x1001 =
        /// 4097.
        /// </summary>
        private static IxdalinVersion GetVersionFromBytesMsb(byte[] versionBytes)
        {
            if (versionBytes.Length != 4)
            {
                throw new ArgumentException("Version should be 4 bytes", "versionBytes");
            }

            return new IxdalinVersion(versionBytes[0], versionBytes[1], versionBytes[2] * 256 + versionBytes[3]);
        }

        static void CheckIfDataMessage(byte[] reply)
        {
            // if the reply is not the standard data type message, and it 
            // is not an error reply, then throw the exception!
            if (IsNotDataMessage(reply))
            {
                if (Logger.IsErrorEnabled)
                {
                    var message = "ReplyType should be Data (0xFE); was {0:X}. Reply: {1}".Fmt(reply[2], reply.PrintableByteArray());
                    Logger.Error(message);
                }
                // The 0x41 NAK code gets its own exception type. Every other non-data reply throws
                // InvalidDataException after the error is logged.
                if (reply[2] == 0xFD && reply[3] == 0x41)
                {
                    throw new ConfigurationChangedException("Received 0x41 NAK from panel.");
                }
                throw new Exceptions.InvalidDataException("ReplyType should be Data (0xFE); was {0:X}".Fmt(reply[2]));
            }
        }

        private static bool IsNotDataMessage(byte[] reply)
        {
            // 0xFE is the 'normal data message' id
            return (reply[2] != 0xFE);
        }

        
        /// <summary>
        /// Compares only byte 0 with the expected type, 0x01 by default and 0x03 for batch replies.
        /// A mismatch is logged and throws InvalidDataException.
        /// </summary>
        private static void CheckProtocolByte(byte[] reply, byte replyType = (byte)0x01)
        {
            if (ProtocolBtypeIsValid(reply, replyType))
            {
                return;
            }

            if (Logger.IsErrorEnabled)
            {
                var message = "Protocol byte should be 0x01; was {0:X}. Reply: {1}".Fmt(reply[2], reply.PrintableByteArray());
                Logger.Error(message);
            }
            throw new Exceptions.InvalidDataException("Protocol byte should be 0x01; was {0:X}".Fmt(reply[0]));
        }

        private static bool ProtocolBtypeIsValid(byte[] reply, byte replyType = (byte)0x01)
        {
            return reply[0] == replyType;

        }


        /// <summary>
        /// The NAK error byte is cast directly to ActionResults, so codes without a defined member
        /// still pass through as numeric values.
        /// </summary>
        private static ActionResults DecodeNak(byte errorInfo)
        {
            return (ActionResults)errorInfo;
        }

        #endregion lowlevel utility

        /// <summary>
        /// Sub-commands are sent in this order: one permission request covering time, status, alarm
        /// memory and events; the panel time; one points-in-area request per entry of areaList;
        /// and, when RemoteUserEnabledByPanel is set, the product/version and data requests. Reply
        /// positions after the time entry depend on how many areas areaList holds.
        /// </summary>
        public byte[] BatchMultiPanelInfoCommand(List<int> areaList, int startAt = 0)
        {
            var batchCommands = new List<Func<IEnumerable<byte>>>();
            List<PanelActions> panelActions = new List<PanelActions> { PanelActions.RequestPanelTime, PanelActions.RequestPanelStatus, PanelActions.RequestAlarmMemory, PanelActions.ReadEvents };
            // Permissions for time, status, alarm memory and history are requested first, in one
            // sub-command, ahead of the data they guard.
            batchCommands.Add(() => { return RequestPermissionsForMultiplePanelActionsCommand(panelActions).Skip(1); });
            batchCommands.Add(() => { return RequestPanelTimeCommand().Skip(1); });

            foreach (var areaID in areaList)
            {
                // Each lambda captures its own areaID, because C# gives every foreach iteration a
                // fresh variable.
                batchCommands.Add(() => { return RequestPointsInAreaCommand(areaID).Skip(1); });
            }

            if (ProtocolFeatures.PanelFeatures.RemoteUserEnabledByPanel)
            {
                batchCommands.Add(() => { return RequestProductIDandVersionInfoCommand(Sdi2DeviceTypes.Panel, 1).Skip(1); });
                batchCommands.Add(() => { return RequestReadBigDataCommand(1).Skip(1); });
            }

            var numberOfSubCommands = (byte)(batchCommands.Count() - startAt);
            var batchCommandsList = new byte[] { numberOfSubCommands }.Concat(GetBatchCoammnds(batchCommands, startAt));
            return GenerateCommand(batchCommandsList.ToArray(), 0x03);
        }

        /// <summary>
        /// Returns the raw data of each sub-reply, without its length and type bytes, in sending
        /// order. NAKs throw as in the other batch decoders.
        /// </summary>
        public List<byte[]> DecodeBatchMultiCommonCommands(byte[] reply)
        {
            CheckProtocolByte(reply, (byte)3);
            if (reply[3] == 0xFD)
            {
                if (reply[4] == 6)
                {
                    throw new UnauthorizedAccessException();
                }
                throw new Mode2Protocol.PanelService.Exceptions.InvalidDataException("Nack: {0}".Fmt(reply[4]));
            }
            var commandNumber = reply[4];
            var batches = reply.Skip(5).Take(reply.Length - 5).ToArray();
            var extractedBatches = ExtractBatches(batches, commandNumber);
            var results = new List<byte[]>();
            foreach (var extractedBatch in extractedBatches)
            {
                if (extractedBatch[1] == 0xFD)
                {
                    if (extractedBatch[2] == 6)
                    {
                        throw new UnauthorizedAccessException();
                    }
                    throw new Mode2Protocol.PanelService.Exceptions.InvalidDataException("Nack: {0}".Fmt(reply[4]));
                }

                var packet = extractedBatch.Skip(2).ToArray();
                results.Add(packet);
            }
            return results;
        }

        /// <summary>
        /// Rebuilds each sub-reply as a standard frame by prefixing 0x01, giving [0x01, length,
        /// type, data], so the single-command readers can use their usual offsets. Sub-reply NAKs
        /// are not checked here and are passed on unchanged.
        /// </summary>
        public List<byte[]> DecodeBatch03PacketInto01Packets(byte[] reply)
        {
            CheckProtocolByte(reply, (byte)3);
            if (reply[3] == 0xFD)
            {
                if (reply[4] == 6)
                {
                    throw new UnauthorizedAccessException();
                }
                throw new Mode2Protocol.PanelService.Exceptions.InvalidDataException("Nack: {0}".Fmt(reply[4]));
            }
            var commandNumber = reply[4];
            var batches = reply.Skip(5).Take(reply.Length - 5).ToArray();
            var extractedBatches = ExtractBatches(batches, commandNumber);
            var results = new List<byte[]>();
            foreach (var extractedBatch in extractedBatches)
            {
                byte[] update2Packets = AddProtocolByteToArray(extractedBatch, 0x01);
                results.Add(update2Packets);
            }
            return results;
        }

        public List<byte[]> DecodeBatchMultiPanelInfoCommand(byte[] reply)
        {
            return DecodeBatchMultiCommonCommands(reply);
        }

        /// <summary>
        /// Must run before BatchRetrieveTextCommand, which sends only what this list holds. Entries
        /// go in the order areas, doors, outputs, points, all in English. Item numbers are fixed
        /// here, while the bytes are produced when the batch is generated.
        /// </summary>
        public void CreateBatchRetrieveTextCommandList(IPanelServiceProvider Provider)
        {
            _batchRetrieveTextCommands.Clear();
            
            foreach (var  area in Provider.ConfiguredAreaNames)
            {
                _batchRetrieveTextCommands.Add(() => { return RequestAreaTextCommand(area.Key, LanguageTypes.English).Skip(1); });
            }

            if (Provider.ConfiguredDoorNames.Count > 0)
            {
                foreach (var door in Provider.ConfiguredDoorNames)
                {
                    _batchRetrieveTextCommands.Add(() => { return RequestDoorTextCommand(door.Key, LanguageTypes.English).Skip(1); });
                }
            }
            
            if (Provider.ConfiguredOutputNames.Count > 0)
            {
                foreach (var output in Provider.ConfiguredOutputNames)
                {
                    _batchRetrieveTextCommands.Add(() => { return RequestOutputTextCommand(output.Key, LanguageTypes.English).Skip(1); });
                }
            }

            foreach (var point in Provider.ConfiguredPointDetails)
            {
                _batchRetrieveTextCommands.Add(() => { return RequestPointTextCommand(point.Key, LanguageTypes.English).Skip(1); });
            }
        }

        public byte[] BatchRetrieveTextCommand(IPanelServiceProvider Provider, int startAt = 0)
        {
            // The count byte equals the entries sent from startAt onward in the list built by
            // CreateBatchRetrieveTextCommandList.
            var numberOfSubCommands = (byte)(_batchRetrieveTextCommands.Count() - startAt);
            var batchCommandsList = new byte[] { numberOfSubCommands }.Concat(GetBatchCoammnds(_batchRetrieveTextCommands, startAt));
            return GenerateCommand(batchCommandsList.ToArray(), 0x03);
        }

        public List<byte[]> DecodeBatchRetrieveTextCommand(byte[] reply)
        {
            return DecodeBatchMultiCommonCommands(reply);
        }

        /// <summary>
        /// Sub-commands are sent in this order: panel status; area status when the user can view
        /// areas; door status; output status; alarm summary when AlarmEvents is set; faulted,
        /// bypassed and isolated points; and the network module state, always last. Which entries
        /// appear depends on these conditions, so replies have to be matched under the same
        /// conditions.
        /// </summary>
        public byte[] BatchMultiPaneStatusCommand(BatchMultiItemsStatus multiItemsNames, int startAt = 0)
        {            

            var batchCommands = new List<Func<IEnumerable<byte>>>();
            batchCommands.Add(() => { return RequestPanelStatusCommand().Skip(1); });

            if (multiItemsNames.ViewAreaRights.AreaList.Count > 0)
            {
                batchCommands.Add(() => { return RequestAreaStatusCommand(multiItemsNames.configuredAreaNames).Skip(1); });
            }

            if (multiItemsNames.configuredDoorNames.Count > 0)
            {
                batchCommands.Add(() => { return RequestDoorStatusCommand(multiItemsNames.configuredDoorNames).Skip(1); });
            }
            
            if (multiItemsNames.configuredOutputNames.Count > 0)
            {
                batchCommands.Add(() => { return RequestOutputStatusCommand().Skip(1); });
            }

            if (ProtocolFeatures.PanelFeatures.AlarmEvents)
            {
                batchCommands.Add(() => { return RequestAlarmMemorySummaryCommand().Skip(1); });
            }

            if (multiItemsNames.configuredPointDetails.Count > 0)
            {
                batchCommands.Add(() => { return RequestFaultedPointsCommand().Skip(1); });

                // Bypassed and isolated point requests are included only when the feature-bit
                // service reports format 1 for their command codes.
                var supportedFormats =  FeatureBitService.GetSupportedFormats(CommandCodes.RequestBypassedPoints);
                if (supportedFormats.Any(x => x.FormatNumber == 1))
                {
                    batchCommands.Add(() => { return RequestBypassedPointsCommand().Skip(1); });
                }
                if (FeatureBitService.GetSupportedFormats(CommandCodes.ReadIsolatedPoints).Any(x => x.FormatNumber == 1))
                {
                    batchCommands.Add(() => { return RequestIsolatededPointsCommand().Skip(1); });
                }
            }

            batchCommands.Add(() => { return RequestNetworkModuleStateCommand().Skip(1); });  // This command need to put at last, due to decode position issue

            var numberOfSubCommands = (byte)(batchCommands.Count() - startAt);

            IEnumerable<byte> batchCommandsList = new byte[] { numberOfSubCommands };
            batchCommandsList = batchCommandsList.Concat(GetBatchCoammnds(batchCommands, startAt));
            return GenerateCommand(batchCommandsList.ToArray(), 0x03);
        }

        public List<byte[]> DecodeBatchMultiPanelStatusCommand(byte[] reply)
        {
            return DecodeBatch03PacketInto01Packets(reply);
         }


        /// <summary>
        /// Requests interface info for identifiers 1 and 2. DecodeBatchNetInfoCommand turns the
        /// replies back into 0x01 frames.
        /// </summary>
        public byte[] BatchNetInfoCommand(int startAt = 0)
        {
            var batchCommands = new List<Func<IEnumerable<byte>>>();
            batchCommands.Add(() => { return RequestNetworkInterfaceIdentifierInfoCommand(1).Skip(1); });
            batchCommands.Add(() => { return RequestNetworkInterfaceIdentifierInfoCommand(2).Skip(1); });

            var numberOfSubCommands = (byte)(batchCommands.Count() - startAt);

            var batchCommandsList = new byte[] { numberOfSubCommands }.Concat(GetBatchCoammnds(batchCommands, startAt));
            return GenerateCommand(batchCommandsList.ToArray(), 0x03);
        }

        public List<byte[]> DecodeBatchNetInfoCommand(byte[] reply)
        {
            return DecodeBatch03PacketInto01Packets(reply);
        }

        /// <summary>
        /// Returns a new array one byte longer, with protocolType first and the source bytes after
        /// it; the source array is not changed.
        /// </summary>
        public byte[] AddProtocolByteToArray(byte[] bScrArray, byte protocolType)
        {
            var dstArray = new byte[bScrArray.Length + 1];
            Buffer.BlockCopy(bScrArray, 0, dstArray, 1, bScrArray.Length);
            dstArray[0] = protocolType;
            return dstArray;
        }

        public byte[] RequestProductIDandVersionInfoCommand(Sdi2DeviceTypes deviceType, int index)
        {
            var batchCommandsList = new byte[] { 0x4a, (byte)deviceType, (byte)index };
            return GenerateCommand(batchCommandsList.ToArray());
        }


        /// <summary>
        /// Reads the first 6 bytes as the product id, a hardware version from bytes 6–9 and a
        /// version from bytes 18–21. Both versions use a big-endian third value.
        /// </summary>
        public PanelProductIDandVerInfoC DecodeRequestProductIDandVersionInfoReply(byte[] reply)
        {
            var panelProductIDandVerInfo = new PanelProductIDandVerInfoC();
            panelProductIDandVerInfo.product_id = reply.Take(6).ToArray();
            panelProductIDandVerInfo.version_str = GetVersionFromBytesMsb(reply.ExtractBytes(18, 4)).ToString();
            panelProductIDandVerInfo.hw_ver_str = GetVersionFromBytesMsb(reply.ExtractBytes(6, 4)).ToString();

            return panelProductIDandVerInfo;
        }


        public byte[] RequestNetworkInterfaceIdentifierInfoCommand(int ni_id)
        {
            var batchCommandsList = new byte[] { 0x4b, (byte)ni_id };
            return GenerateCommand(batchCommandsList.ToArray());
        }


        /// <summary>
        /// Offsets start at 3, past the [0x01, length, type] header that
        /// DecodeBatch03PacketInto01Packets restores. Four IPv4 bytes follow, then 16 IPv6 bytes.
        /// </summary>
        public ModuleIPAddressInfoC RequestNetworkInterfaceIdentifierInfoReply(byte[] reply)
        {
            var NIIdentifierInfo = new ModuleIPAddressInfoC();
            NIIdentifierInfo.ipv4 = reply.Skip(3).Take(4).ToArray();
            NIIdentifierInfo.ipv6 = reply.Skip(7).Take(16).ToArray();

            return NIIdentifierInfo;
        }


        public byte[] RequestNetworkModuleStateCommand()
        {
            var batchCommandsList = new byte[] { 0x4c, 0x01 }; //request bitmap of which modules are present.
            return GenerateCommand(batchCommandsList.ToArray());
        }

        /// <summary>
        /// Byte 3, the first data byte of a 0x01 frame, holds pairs of flags for modules 1 and 2:
        /// present (0x01, 0x02), programming disabled (0x04, 0x08) and cloud status (0x10, 0x20).
        /// </summary>
        public ModuleNetworkStateInfoC RequestNetworkModuleStateReply(byte[] reply)
        {
            var bitmap = reply[3];

            var  ModuleState = new ModuleNetworkStateInfoC();
            ModuleState.bModule1Present = ((bitmap & 0X01) == 0X01);
            ModuleState.bModule2Present = ((bitmap & 0X02) == 0X02);

            ModuleState.bModule1ProgmDisabled = ((bitmap & 0X04) == 0X04);
            ModuleState.bModule2ProgmDisabled = ((bitmap & 0X08) == 0X08);

            ModuleState.bModule1CloudStatus = ((bitmap & 0X10) == 0X10);
            ModuleState.bModule2CloudStatus = ((bitmap & 0X20) == 0X20);

            return ModuleState;
        }

        public byte[] RequestReadBigDataCommand(byte type)
        {
            var batchCommandsList = new byte[] { 0xa8, type };
            return GenerateCommand(batchCommandsList.ToArray());
        }

        /// <summary>
        /// Reads two 22-byte ASCII fields, from offsets 1 and 23. Nothing is trimmed, so any NUL
        /// bytes inside the fields remain in the strings.
        /// </summary>
        public ModuleUidInfoC RequestReadBigDataReply(byte[] reply)
        {
            var BigDataReplyReply = new ModuleUidInfoC();
            BigDataReplyReply.sModule1UID = Encoding.ASCII.GetString(reply.Skip(1).Take(22).ToArray());  //there is extra 0x00 in 24 length of this field
            BigDataReplyReply.sModule2UID = Encoding.ASCII.GetString(reply.Skip(23).Take(22).ToArray());  //there is extra 0x00 in 24 length of this field  

            return BigDataReplyReply;
        }

        /// <summary>
        /// Payload 0x84, 0x01.
        /// </summary>
        public byte[] RequestSetPanicAlarmCommand()
        {
            var batchCommandsList = new byte[] { 0x84, 0x01 };  
            return GenerateCommand(batchCommandsList.ToArray());
        }

        /// <summary>
        /// An ACK gives Ok, and any other reply is reported as InvalidChecksum.
        /// </summary>
        public ActionResults DecodeRequestSetPanicAlarmReply(byte[] reply)
        {
            if (IsAck(reply))
            {
                return ActionResults.Ok;
            }

            // nack
            return ActionResults.InvalidChecksum;
        }
    }
}
