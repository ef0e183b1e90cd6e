/*
 * Builds a fixed catalogue of panel commands, one static readonly PanelCommands instance per
 * command. Each instance pairs a CommandCodes value with a description, a CommandGroups value and
 * a list of CommandFormat entries; each entry holds a format number, a byte number and a bit
 * number. In every entry here BitNumber lies from 1 to 8 and ByteNumber from 2 to 28, and bits run
 * 1 to 8 within a byte before moving to bit 1 of the next, e.g. SetOutputState takes byte 9 bit 8
 * and then byte 10 bit 1. The instances are built in textual order when the static fields are
 * initialized, through the internal constructor, which hands the code's int value and enum name to
 * the Enumeration base and then sets the four properties. The using static directives let every
 * initializer name code and group members without their type prefix.
 */
using System;
using static Ixdalin.FeatureBits.CommandCodes;
using System.Collections.Generic;
using Enumerations;
using static Ixdalin.FeatureBits.CommandGroups;

namespace Ixdalin.FeatureBits
{
    /// <summary>
    /// PanelCommands strongly-typed enumeration of Ixdalin panel communications commands. Includes a helpful description
    /// of the command.
    /// </summary>
    public class PanelCommands:Enumeration
    {
        /// <summary>
        /// Unauthenticated Commands
        /// </summary>
        public static readonly PanelCommands WhatAreYouCommand = 
            new PanelCommands(
                WhatAreYou, 
                "Unauthenticated commands", 
                UnauthenticatedCommands, 
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // WhatAreYou code in the UnauthenticatedCommands group with six formats;
                        // formats 1 to 3 take bits 1, 2 and 3 of byte 2, while formats 4 to 6 take
                        // bits 3, 4 and 5 of byte 28, so later formats of one command can sit far
                        // from its first.
                        FormatNumber = 1,
                        ByteNumber = 2,
                        BitNumber = 1,
                        Description = "What are you"
                    },
                    new CommandFormat
                    {
                        FormatNumber = 2,
                        ByteNumber = 2,
                        BitNumber = 2,
                        Description = "What are you(1) + panel time"
                    },
                    new CommandFormat
                    {
                        FormatNumber = 3,
                        ByteNumber = 2,
                        BitNumber = 3,
                        Description = "What are you(2) + Alink version + feature bits"
                    },
                    new CommandFormat
                    {
                        FormatNumber = 4,
                        ByteNumber = 28,
                        BitNumber = 3,
                        Description = "Supported protocols"
                    },
                    new CommandFormat
                    {
                        FormatNumber = 5,
                        ByteNumber = 28,
                        BitNumber = 4,
                        Description = "Supported features"
                    },
                    new CommandFormat
                    {
                        FormatNumber = 6,
                        ByteNumber = 28,
                        BitNumber = 5,
                        Description = "Supported PIEs"
                    }
                }	
            ));
        /// <summary>
        /// SetupEncryption code, UnauthenticatedCommands group, one format; the base receives
        /// (int)SetupEncryption and the enum name "SetupEncryption".
        /// </summary>
        public static readonly PanelCommands SetupEncryptionCommand = 
            new PanelCommands(
                SetupEncryption, 
                "Setup encryption",
                UnauthenticatedCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 2 bit 4, directly after the three byte-2 bits used by the first
                        // formats of WhatAreYouCommand.
                        FormatNumber = 1,
                        ByteNumber = 2,
                        BitNumber = 4,
                        Description = "Setup encryption"
                    }

                }					
            ));
        /// <summary>
        /// PublicKey code in the UnauthenticatedCommands group; the group argument shares a line
        /// with the description but is still the third constructor parameter.
        /// </summary>
        public static readonly PanelCommands PublicKeyCommand = 
            new PanelCommands(
                PublicKey, 
                "Public Key",UnauthenticatedCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 2 bit 5, the next free bit after SetupEncryptionCommand's bit 4.
                        FormatNumber = 1,
                        ByteNumber = 2,
                        BitNumber = 5,
                        Description = "Public Key"
                    }

                }					
            ));
        /// <summary>
        /// CheckEncryption code, UnauthenticatedCommands group, single format; the description
        /// passed to the constructor differs in letter case from the format's own Description
        /// string.
        /// </summary>
        public static readonly PanelCommands CheckEncryptionCommand = 
            new PanelCommands(
                CheckEncryption, 
                "Check encryption",
                UnauthenticatedCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 2 bit 6; the format Description is stored exactly as written, so
                        // any lookup by this string must match its capitals.
                        FormatNumber = 1,
                        ByteNumber = 2,
                        BitNumber = 6,
                        Description = "CHeck encryption"
                    }

                }					
            ));
        /// <summary>
        /// The field name differs from its code: the base receives "TerminateSession", the enum
        /// name from TerminateSession.ToString(), not the field's own name.
        /// </summary>
        public static readonly PanelCommands TerminstaeSessionCommand = 
            new PanelCommands(
                TerminateSession, 
                "Terminate session",
                UnauthenticatedCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 2 bit 7, one below the last bit of that byte.
                        FormatNumber = 1,
                        ByteNumber = 2,
                        BitNumber = 7,
                        Description = "Terminate session"
                    }

                }					
            ));
        /// <summary>
        /// Mode2Login code in the UnauthenticatedCommands group with two formats, placed in two
        /// different bytes.
        /// </summary>
        public static readonly PanelCommands Mode2LoginCommand = 
            new PanelCommands(
                Mode2Login, 
                "Mode 2 login",UnauthenticatedCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Format 1 takes byte 2 bit 8, the last bit of byte 2; format 2 sits at
                        // byte 27 bit 6, between SilenceClearBellsCommand at bit 5 and
                        // RequestPointsStatusExtendedCommand's third format at bit 7.
                        FormatNumber = 1,
                        ByteNumber = 2,
                        BitNumber = 8,
                        Description = "Mode 2 login"
                    },
                    new CommandFormat
                    {
                        FormatNumber = 2,
                        ByteNumber = 27,
                        BitNumber = 6,
                        Description = "Mode 2 login with charset"
                    }

                }					
            ));
        /// <summary>
        /// First entry in the AuthenticatedCommands group; two formats for single and multiple
        /// permission requests.
        /// </summary>
        public static readonly PanelCommands RequestPermissionForPanelActionCommand = 
            new PanelCommands(
                RequestPermissionForPanelAction, 
                "Request Permission For Panel Action",AuthenticatedCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 3 starts here at bit 1 because byte 2 was filled up to bit 8 by
                        // Mode2LoginCommand; format 2 follows at bit 2.
                        FormatNumber = 1,
                        ByteNumber = 3,
                        BitNumber = 1,
                        Description = "Request single permission"
                    },
                    new CommandFormat
                    {
                        FormatNumber = 2,
                        ByteNumber = 3,
                        BitNumber = 2,
                        Description = "Request multiple permissions"
                    }

                }					
            ));
        /// <summary>
        /// RequestAlarmMemorySummary code in the RequestCommands group; the description keeps a
        /// trailing space, which string comparisons against it must include.
        /// </summary>
        public static readonly PanelCommands RequestAlarmMemorySummaryCommand = 
            new PanelCommands(
                RequestAlarmMemorySummary, 
                "Request Alarm Memory Summary ",
                RequestCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Formats 1 and 2 take byte 3 bits 3 and 4; the second format adds tamper
                        // to the summary.
                        FormatNumber = 1,
                        ByteNumber = 3,
                        BitNumber = 3,
                        Description = "Request Alarm Memory Summary "
                    },
                    new CommandFormat
                    {
                        FormatNumber = 2,
                        ByteNumber = 3,
                        BitNumber = 4,
                        Description = "Request Alarm Memory Summary with Tamper"
                    }

                }					
            ));
        /// <summary>
        /// RequestAllowedAreasforAreaAction code, AreaCommands group, with single and multiple
        /// action formats.
        /// </summary>
        public static readonly PanelCommands RequestAllowedAreasforAreaActionCommand = 
            new PanelCommands(
                RequestAllowedAreasforAreaAction, 
                "Request Allowed Areas for Area Action ",
                AreaCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 3 bits 5 and 6, continuing after the alarm memory summary bits.
                        FormatNumber = 1,
                        ByteNumber = 3,
                        BitNumber = 5,
                        Description = "Request single action"
                    },
                    new CommandFormat
                    {
                        FormatNumber = 2,
                        ByteNumber = 3,
                        BitNumber = 6,
                        Description = "Request multiple actions"
                    }

                }					
            ));
        /// <summary>
        /// RequestAllowedDoorsforDoorAction code in the DoorCommands group, laid out like the area
        /// variant above.
        /// </summary>
        public static readonly PanelCommands RequestAllowedDoorsforDoorActionCommand = 
            new PanelCommands(
                RequestAllowedDoorsforDoorAction, 
                "Request Allowed Doors for Door Action ",
                DoorCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 3 bits 7 and 8, which fill byte 3; the next command starts on byte
                        // 4.
                        FormatNumber = 1,
                        ByteNumber = 3,
                        BitNumber = 7,
                        Description = "Request single action"
                    },
                    new CommandFormat
                    {
                        FormatNumber = 2,
                        ByteNumber = 3,
                        BitNumber = 8,
                        Description = "Request multiple actions"
                    }

                }					
            ));
        /// <summary>
        /// RequestPermissionForOutputAction code in the OutputCommands group, one format.
        /// </summary>
        public static readonly PanelCommands RequestPermissionForOutputActionCommand = 
            new PanelCommands(
                RequestPermissionForOutputAction, 
                "Request Permission For Output Action",
                OutputCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 4 bit 1, the first bit after byte 3 was filled by the door action
                        // formats.
                        FormatNumber = 1,
                        ByteNumber = 4,
                        BitNumber = 1,
                        Description = "Request Permission For Output Action"
                    }

                }					
            ));
        /// <summary>
        /// RequestAllowedPointsForPointAction code in the PointCommands group; two formats, single
        /// and multiple actions.
        /// </summary>
        public static readonly PanelCommands RequestAllowedPointsForPointActionCommand = 
            new PanelCommands(
                RequestAllowedPointsForPointAction, 
                "Request Allowed Points For Point Action ",
                PointCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 4 bits 2 and 3.
                        FormatNumber = 1,
                        ByteNumber = 4,
                        BitNumber = 2,
                        Description = "Request single action"
                    },
                    new CommandFormat
                    {
                        FormatNumber = 2,
                        ByteNumber = 4,
                        BitNumber = 3,
                        Description = "Request multiple actions"
                    }

                }					
            ));
        /// <summary>
        /// RequestProtocolVersion code in the AuthenticatedCommands group, one format.
        /// </summary>
        public static readonly PanelCommands RequestProtocolVersionCommand = 
            new PanelCommands(
                RequestProtocolVersion, 
                "Request Protocol Version ",
                AuthenticatedCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 4 bit 4.
                        FormatNumber = 1,
                        ByteNumber = 4,
                        BitNumber = 4,
                        Description = "Request Protocol Version "
                    }

                }					
            ));
        /// <summary>
        /// SetPanelDateTime code in the AuthenticatedCommands group; the UTC variant is a separate
        /// field, SetPanelUtcDateTimeCommand.
        /// </summary>
        public static readonly PanelCommands SetPanelDateTimeCommand = 
            new PanelCommands(
                SetPanelDateTime, 
                "Set Panel Date Time ",
                AuthenticatedCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 4 bit 5.
                        FormatNumber = 1,
                        ByteNumber = 4,
                        BitNumber = 5,
                        Description = "Set Panel Date Time "
                    }

                }					
            ));
        /// <summary>
        /// RequestPanelDateTime code, AuthenticatedCommands group, one format.
        /// </summary>
        public static readonly PanelCommands RequestPanelDateTimeCommand = 
            new PanelCommands(
                RequestPanelDateTime, 
                "Request Panel Date Time ",
                AuthenticatedCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 4 bit 6, right after the set command's bit 5.
                        FormatNumber = 1,
                        ByteNumber = 4,
                        BitNumber = 6,
                        Description = "Request Panel Date Time "
                    }

                }					
            ));
        /// <summary>
        /// RequestWalkTestStatus code in the DeviceCommands group; the group shares a line with the
        /// description.
        /// </summary>
        public static readonly PanelCommands RequestWalkTestStatusCommand = 
            new PanelCommands(
                RequestWalkTestStatus, 
                "Request Walk Test Status ",DeviceCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 4 bit 7.
                        FormatNumber = 1,
                        ByteNumber = 4,
                        BitNumber = 7,
                        Description = "Request Walk Test Status "
                    }

                }					
            ));
        /// <summary>
        /// RequestRawHistoryEvents code, RequestCommands group, one format; the extended variant is
        /// RequestRawHistoryEventsExtCommand.
        /// </summary>
        public static readonly PanelCommands RequestRawHistoryEventsCommand = 
            new PanelCommands(
                RequestRawHistoryEvents, 
                "Request Raw History Events ",
                RequestCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 4 bit 8, the last bit of byte 4.
                        FormatNumber = 1,
                        ByteNumber = 4,
                        BitNumber = 8,
                        Description = "Request Raw History Events "
                    }

                }					
            ));
        /// <summary>
        /// RequestTextHistoryEvents code in the RequestCommands group with five formats spread
        /// across byte 5 and byte 26.
        /// </summary>
        public static readonly PanelCommands RequestTextHistoryEventsCommand = 
            new PanelCommands(
                RequestTextHistoryEvents, 
                "Request Text History Events ",
                RequestCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Formats 1 to 3 take byte 5 bits 1, 2 and 3; formats 4 and 5 take byte 26
                        // bits 1 and 2, ahead of RequestSdi2NetworkModuleStateCommand's second
                        // format at byte 26 bit 3.
                        FormatNumber = 1,
                        ByteNumber = 5,
                        BitNumber = 1,
                        Description = "Single event in response"
                    },
                    new CommandFormat
                    {
                        FormatNumber = 2,
                        ByteNumber = 5,
                        BitNumber = 2,
                        Description = "Single event in response, Protocols 1 & 3"
                    },
                    new CommandFormat
                    {
                        FormatNumber = 3,
                        ByteNumber = 5,
                        BitNumber = 3,
                        Description = "Multiple events in response, Protocols 1 & 3"
                    },
                    new CommandFormat
                    {
                        FormatNumber = 4,
                        ByteNumber = 26,
                        BitNumber = 1,
                        Description = "Single event in response, Protocols 4 & 5"
                    },
                    new CommandFormat
                    {
                        FormatNumber = 5,
                        ByteNumber = 26,
                        BitNumber = 2,
                        Description = "Multiple events in response, Protocols 4 & 5"
                    }

                }					
            ));
        /// <summary>
        /// SetWatchMode code placed in the AreaCommands group, one format.
        /// </summary>
        public static readonly PanelCommands SetWatchModeCommand = 
            new PanelCommands(
                SetWatchMode, 
                "Set Watch Mode ",
                AreaCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 5 bit 4, after the three byte-5 bits used by
                        // RequestTextHistoryEventsCommand.
                        FormatNumber = 1,
                        ByteNumber = 5,
                        BitNumber = 4,
                        Description = "Set Watch Mode "
                    }

                }					
            ));
        /// <summary>
        /// ResetSensors code in the RequestCommands group, one format.
        /// </summary>
        public static readonly PanelCommands ResetSensorsCommand = 
            new PanelCommands(
                ResetSensors, 
                "Reset Sensors ",
                RequestCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 5 bit 5.
                        FormatNumber = 1,
                        ByteNumber = 5,
                        BitNumber = 5,
                        Description = "Reset Sensors "
                    }

                }					
            ));
        /// <summary>
        /// SilenceBells code in the RequestCommands group; SilenceClearBellsCommand is a separate
        /// entry with its own code.
        /// </summary>
        public static readonly PanelCommands SilenceBellsCommand = 
            new PanelCommands(
                SilenceBells, 
                "Silence Bells ",
                RequestCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 5 bit 6.
                        FormatNumber = 1,
                        ByteNumber = 5,
                        BitNumber = 6,
                        Description = "Silence Bells "
                    }

                }					
            ));
        /// <summary>
        /// ActivateBellTest code in the DeviceCommands group, one format.
        /// </summary>
        public static readonly PanelCommands ActivateBellTestCommand = 
            new PanelCommands(
                ActivateBellTest, 
                "Activate Bell Test ",
                DeviceCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 5 bit 7.
                        FormatNumber = 1,
                        ByteNumber = 5,
                        BitNumber = 7,
                        Description = "Activate Bell Test "
                    }

                }					
            ));
        /// <summary>
        /// SendReport code in the DeviceCommands group; the domestic variant is
        /// SendDomesticReportCommand with its own code.
        /// </summary>
        public static readonly PanelCommands SendReportCommand = 
            new PanelCommands(
                SendReport, 
                "Send Report ",
                DeviceCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 5 bit 8, the last bit of byte 5.
                        FormatNumber = 1,
                        ByteNumber = 5,
                        BitNumber = 8,
                        Description = "Send Report "
                    }

                }					
            ));
        /// <summary>
        /// DisplayTextAtKeypad code in the NetworkCommands group, one format.
        /// </summary>
        public static readonly PanelCommands DisplayTextAtKeypadCommand = 
            new PanelCommands(
                DisplayTextAtKeypad, 
                "Display Text At Keypad ",
                NetworkCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 6 bit 1, opening byte 6.
                        FormatNumber = 1,
                        ByteNumber = 6,
                        BitNumber = 1,
                        Description = "Display Text At Keypad "
                    }

                }					
            ));
        /// <summary>
        /// SetSkedTime code in the ConfigurationCommands group; the description keeps the enum's
        /// spelling of Sked.
        /// </summary>
        public static readonly PanelCommands SetSkedTimeCommand = 
            new PanelCommands(
                SetSkedTime, 
                "Set Sked Time ",
                ConfigurationCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 6 bit 2.
                        FormatNumber = 1,
                        ByteNumber = 6,
                        BitNumber = 2,
                        Description = "Set Sked Time "
                    }

                }					
            ));
        /// <summary>
        /// SetLateToCloseWindow code in the ConfigurationCommands group, one format.
        /// </summary>
        public static readonly PanelCommands SetLateToCloseWindowCommand = 
            new PanelCommands(
                SetLateToCloseWindow, 
                "Set Late To Close Window ",
                ConfigurationCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 6 bit 3.
                        FormatNumber = 1,
                        ByteNumber = 6,
                        BitNumber = 3,
                        Description = "Set Late To Close Window "
                    }

                }					
            ));
        /// <summary>
        /// RequestPanelCapacities code in the AuthenticatedCommands group, one format.
        /// </summary>
        public static readonly PanelCommands RequestPanelCapacitiesCommand = 
            new PanelCommands(
                RequestPanelCapacities, 
                "Request Panel Capacities ",
                AuthenticatedCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 6 bit 4.
                        FormatNumber = 1,
                        ByteNumber = 6,
                        BitNumber = 4,
                        Description = "Request Panel Capacities "
                    }

                }					
            ));
        /// <summary>
        /// RequestPanelSystemStatus code in the AuthenticatedCommands group, one format.
        /// </summary>
        public static readonly PanelCommands RequestPanelSystemStatusCommand = 
            new PanelCommands(
                RequestPanelSystemStatus, 
                "Request Panel System Status ",
                AuthenticatedCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 6 bit 5.
                        FormatNumber = 1,
                        ByteNumber = 6,
                        BitNumber = 5,
                        Description = "Request Panel System Status "
                    }

                }					
            ));
        /// <summary>
        /// RequestAlarmMemoryPriorities code in the RequestCommands group; two formats, plain and
        /// with tamper.
        /// </summary>
        public static readonly PanelCommands RequestAlarmMemoryPrioritiesCommand = 
            new PanelCommands(
                RequestAlarmMemoryPriorities, 
                "Request Alarm Memory Priorities ",
                RequestCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 6 bits 6 and 7.
                        FormatNumber = 1,
                        ByteNumber = 6,
                        BitNumber = 6,
                        Description = "Request Alarm Memory Priorities "
                    },
                    new CommandFormat
                    {
                        FormatNumber = 2,
                        ByteNumber = 6,
                        BitNumber = 7,
                        Description = "Request Alarm Memory Priorities with Tamper"
                    }

                }					
            ));
        /// <summary>
        /// RequestAlarmAreasByPriority code in the RequestCommands group; its two formats straddle
        /// a byte boundary.
        /// </summary>
        public static readonly PanelCommands RequestAlarmAreasByPriorityCommand = 
            new PanelCommands(
                RequestAlarmAreasByPriority, 
                "Request Alarm Areas By Priority ",
                RequestCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Format 1 takes byte 6 bit 8, the last bit of byte 6, so format 2 moves
                        // to byte 7 bit 1.
                        FormatNumber = 1,
                        ByteNumber = 6,
                        BitNumber = 8,
                        Description = "Request Alarm Areas By Priority "
                    },
                    new CommandFormat
                    {
                        FormatNumber = 2,
                        ByteNumber = 7,
                        BitNumber = 1,
                        Description = "Request Alarm Areas By Priority with Tamper"
                    }

                }					
            ));
        /// <summary>
        /// RequestAlarmMemoryDetail code in the RequestCommands group; two formats, the second
        /// adding tamper.
        /// </summary>
        public static readonly PanelCommands RequestAlarmMemoryDetailCommand = 
            new PanelCommands(
                RequestAlarmMemoryDetail, 
                "Request Alarm Memory Detail ",
                RequestCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 7 bits 2 and 3.
                        FormatNumber = 1,
                        ByteNumber = 7,
                        BitNumber = 2,
                        Description = "Request Alarm Memory Detail "
                    },
                    new CommandFormat
                    {
                        FormatNumber = 2,
                        ByteNumber = 7,
                        BitNumber = 3,
                        Description = "Request Alarm Memory Detail with Tamper"
                    }

                }					
            ));
        /// <summary>
        /// RequestConfiguredAreas code in the AreaCommands group, one format.
        /// </summary>
        public static readonly PanelCommands RequestConfiguredAreasCommand = 
            new PanelCommands(
                RequestConfiguredAreas, 
                "Request Configured Areas ",
                AreaCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 7 bit 4.
                        FormatNumber = 1,
                        ByteNumber = 7,
                        BitNumber = 4,
                        Description = "Request Configured Areas "
                    }

                }					
            ));
        /// <summary>
        /// RequestAreaAuthorities code in the AreaCommands group, queried by one authority or by
        /// several.
        /// </summary>
        public static readonly PanelCommands RequestAreaAuthoritiesCommand = 
            new PanelCommands(
                RequestAreaAuthorities, 
                "Request Area Authorities ",
                AreaCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 7 bits 5 and 6.
                        FormatNumber = 1,
                        ByteNumber = 7,
                        BitNumber = 5,
                        Description = "Query by single authority"
                    },
                    new CommandFormat
                    {
                        FormatNumber = 2,
                        ByteNumber = 7,
                        BitNumber = 6,
                        Description = "Query by multiple authorities"
                    }

                }					
            ));
        /// <summary>
        /// RequestAreaStatus code in the AreaCommands group with three formats, each returning more
        /// than the last.
        /// </summary>
        public static readonly PanelCommands RequestAreaStatusCommand = 
            new PanelCommands(
                RequestAreaStatus, 
                "Request Area Status ",
                AreaCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Formats 1 and 2 take byte 7 bits 7 and 8; format 3 jumps to byte 24 bit
                        // 7, between PerformCustomFunctionCommand's bits 5 and 6 and
                        // RequestBypassedPointsCommand's bit 8.
                        FormatNumber = 1,
                        ByteNumber = 7,
                        BitNumber = 7,
                        Description = "Returns status only"
                    },
                    new CommandFormat
                    {
                        FormatNumber = 2,
                        ByteNumber = 7,
                        BitNumber = 8,
                        Description = "Status and alarms"
                    },
                    new CommandFormat
                    {
                        FormatNumber = 3,
                        ByteNumber = 24,
                        BitNumber = 7,
                        Description = "Status and alarms extended"
                    }

                }					
            ));
        /// <summary>
        /// ArmPanelAreas code in the AreaCommands group, one format.
        /// </summary>
        public static readonly PanelCommands ArmPanelAreasCommand = 
            new PanelCommands(
                ArmPanelAreas, 
                "Arm Panel Areas ",
                AreaCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 8 bit 1, since byte 7 was filled by the area status formats.
                        FormatNumber = 1,
                        ByteNumber = 8,
                        BitNumber = 1,
                        Description = "Arm Panel Areas "
                    }

                }					
            ));
        /// <summary>
        /// RequestAreasNotReadyToArm code in the AreaCommands group, one format.
        /// </summary>
        public static readonly PanelCommands RequestAreasNotReadyToArmCommand = 
            new PanelCommands(
                RequestAreasNotReadyToArm, 
                "Request Areas Not Ready To Arm ",
                AreaCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 8 bit 2.
                        FormatNumber = 1,
                        ByteNumber = 8,
                        BitNumber = 2,
                        Description = "Request Areas Not Ready To Arm "
                    }

                }					
            ));
        /// <summary>
        /// RequestAreaText code in the AreaCommands group with five formats, all in byte 8.
        /// </summary>
        public static readonly PanelCommands RequestAreaTextCommand = 
            new PanelCommands(
                RequestAreaText, 
                "Request Area Text ",
                AreaCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Formats 1 to 5 take byte 8 bits 3 to 7; formats 1 and 2 carry the same
                        // text apart from a trailing space, so they are told apart by
                        // FormatNumber, not Description.
                        FormatNumber = 1,
                        ByteNumber = 8,
                        BitNumber = 3,
                        Description = "Returns single area text "
                    },
                    new CommandFormat
                    {
                        FormatNumber = 2,
                        ByteNumber = 8,
                        BitNumber = 4,
                        Description = "Returns single area text"
                    },
                    new CommandFormat
                    {
                        FormatNumber = 3,
                        ByteNumber = 8,
                        BitNumber = 5,
                        Description = "Returns multiple area text"
                    },
                    new CommandFormat
                    {
                        FormatNumber = 4,
                        ByteNumber = 8,
                        BitNumber = 6,
                        Description = "Returns area text CRCs"
                    },
                    new CommandFormat
                    {
                        FormatNumber = 5,
                        ByteNumber = 8,
                        BitNumber = 7,
                        Description = "Returns area text CRCs with granularity"
                    }

                }					
            ));
        /// <summary>
        /// SetAreaText code in the AreaCommands group, one format.
        /// </summary>
        public static readonly PanelCommands SetAreaTextCommand = 
            new PanelCommands(
                SetAreaText, 
                "Set Area Text ",
                AreaCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 8 bit 8, the last bit of byte 8.
                        FormatNumber = 1,
                        ByteNumber = 8,
                        BitNumber = 8,
                        Description = "Set Area Text "
                    }

                }					
            ));
        /// <summary>
        /// RequestConfiguredDoors code in the DoorCommands group, one format.
        /// </summary>
        public static readonly PanelCommands RequestConfiguredDoorsCommand = 
            new PanelCommands(
                RequestConfiguredDoors, 
                "Request Configured Doors ",
                DoorCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 9 bit 1.
                        FormatNumber = 1,
                        ByteNumber = 9,
                        BitNumber = 1,
                        Description = "Request Configured Doors "
                    }

                }					
            ));
        /// <summary>
        /// RequestDoorStatus code in the DoorCommands group, one format.
        /// </summary>
        public static readonly PanelCommands RequestDoorStatusCommand = 
            new PanelCommands(
                RequestDoorStatus, 
                "Request Door Status ",
                DoorCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 9 bit 2.
                        FormatNumber = 1,
                        ByteNumber = 9,
                        BitNumber = 2,
                        Description = "Request Door Status "
                    }

                }					
            ));
        /// <summary>
        /// SetDoorState code in the DoorCommands group, one format.
        /// </summary>
        public static readonly PanelCommands SetDoorStateCommand = 
            new PanelCommands(
                SetDoorState, 
                "Set Door State ",
                DoorCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 9 bit 3.
                        FormatNumber = 1,
                        ByteNumber = 9,
                        BitNumber = 3,
                        Description = "Set Door State "
                    }

                }					
            ));
        /// <summary>
        /// RequestDoorText code in the DoorCommands group; unlike the area and output text requests
        /// it has a single format.
        /// </summary>
        public static readonly PanelCommands RequestDoorTextCommand = 
            new PanelCommands(
                RequestDoorText, 
                "Request Door Text ",
                DoorCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 9 bit 4.
                        FormatNumber = 1,
                        ByteNumber = 9,
                        BitNumber = 4,
                        Description = "Request Door Text "
                    }

                }					
            ));
        /// <summary>
        /// SetDoorText code in the DoorCommands group, one format.
        /// </summary>
        public static readonly PanelCommands SetDoorTextCommand = 
            new PanelCommands(
                SetDoorText, 
                "Set Door Text ",
                DoorCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 9 bit 5.
                        FormatNumber = 1,
                        ByteNumber = 9,
                        BitNumber = 5,
                        Description = "Set Door Text "
                    }

                }					
            ));
        /// <summary>
        /// RequestConfiguredOutputs code in the OutputCommands group, one format.
        /// </summary>
        public static readonly PanelCommands RequestConfiguredOutputsCommand = 
            new PanelCommands(
                RequestConfiguredOutputs, 
                "Request Configured Outputs ",
                OutputCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 9 bit 6.
                        FormatNumber = 1,
                        ByteNumber = 9,
                        BitNumber = 6,
                        Description = "Request Configured Outputs "
                    }

                }					
            ));
        /// <summary>
        /// RequestOutputStatus code in the OutputCommands group, one format.
        /// </summary>
        public static readonly PanelCommands RequestOutputStatusCommand = 
            new PanelCommands(
                RequestOutputStatus, 
                "Request Output Status ",
                OutputCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 9 bit 7.
                        FormatNumber = 1,
                        ByteNumber = 9,
                        BitNumber = 7,
                        Description = "Request Output Status "
                    }

                }					
            ));
        /// <summary>
        /// SetOutputState code in the OutputCommands group with single and multiple output formats.
        /// </summary>
        public static readonly PanelCommands SetOutputStateCommand = 
            new PanelCommands(
                SetOutputState, 
                "Set Output State ",
                OutputCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Format 1 takes byte 9 bit 8, the last bit of byte 9, so format 2
                        // continues at byte 10 bit 1.
                        FormatNumber = 1,
                        ByteNumber = 9,
                        BitNumber = 8,
                        Description = "Set single output state"
                    },
                    new CommandFormat
                    {
                        FormatNumber = 2,
                        ByteNumber = 10,
                        BitNumber = 1,
                        Description = "Set multiple output's state"
                    }

                }					
            ));
        /// <summary>
        /// RequestOutputText code in the OutputCommands group; five formats laid out like
        /// RequestAreaTextCommand's.
        /// </summary>
        public static readonly PanelCommands RequestOutputTextCommand = 
            new PanelCommands(
                RequestOutputText, 
                "Request Output Text ",
                OutputCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 10 bits 2 to 6 in format order; formats 1 and 2 share one
                        // Description string, so only FormatNumber separates them.
                        FormatNumber = 1,
                        ByteNumber = 10,
                        BitNumber = 2,
                        Description = "Returns single output text"
                    },
                    new CommandFormat
                    {
                        FormatNumber = 2,
                        ByteNumber = 10,
                        BitNumber = 3,
                        Description = "Returns single output text"
                    },
                    new CommandFormat
                    {
                        FormatNumber = 3,
                        ByteNumber = 10,
                        BitNumber = 4,
                        Description = "Returns multiple output's text"
                    },
                    new CommandFormat
                    {
                        FormatNumber = 4,
                        ByteNumber = 10,
                        BitNumber = 5,
                        Description = "Returns output text CRCs"
                    },
                    new CommandFormat
                    {
                        FormatNumber = 5,
                        ByteNumber = 10,
                        BitNumber = 6,
                        Description = "Returns output text CRCs with granularity"
                    }

                }					
            ));
        /// <summary>
        /// SetOutputText code in the OutputCommands group, split by single or double byte outputs.
        /// </summary>
        public static readonly PanelCommands SetOutputTextCommand = 
            new PanelCommands(
                SetOutputText, 
                "Set Output Text ",
                OutputCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 10 bits 7 and 8, filling byte 10.
                        FormatNumber = 1,
                        ByteNumber = 10,
                        BitNumber = 7,
                        Description = "Single byte outputs"
                    },
                    new CommandFormat
                    {
                        FormatNumber = 2,
                        ByteNumber = 10,
                        BitNumber = 8,
                        Description = "Double byte outputs"
                    }

                }					
            ));
        /// <summary>
        /// RequestConfiguredPoints code in the PointCommands group, one format.
        /// </summary>
        public static readonly PanelCommands RequestConfiguredPointsCommand = 
            new PanelCommands(
                RequestConfiguredPoints, 
                "Request Configured Points ",
                PointCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 11 bit 1.
                        FormatNumber = 1,
                        ByteNumber = 11,
                        BitNumber = 1,
                        Description = "Request Configured Points "
                    }

                }					
            ));
        /// <summary>
        /// RequestPointsInArea code in the PointCommands group, one format.
        /// </summary>
        public static readonly PanelCommands RequestPointsInAreaCommand = 
            new PanelCommands(
                RequestPointsInArea, 
                "Request Points In Area ",
                PointCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 11 bit 2.
                        FormatNumber = 1,
                        ByteNumber = 11,
                        BitNumber = 2,
                        Description = "Request Points In Area "
                    }

                }					
            ));
        /// <summary>
        /// RequestFaultedPoints code in the PointCommands group, one format.
        /// </summary>
        public static readonly PanelCommands RequestFaultedPointsCommand = 
            new PanelCommands(
                RequestFaultedPoints, 
                "Request Faulted Points ",
                PointCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 11 bit 3.
                        FormatNumber = 1,
                        ByteNumber = 11,
                        BitNumber = 3,
                        Description = "Request Faulted Points "
                    }

                }					
            ));
        /// <summary>
        /// RequestPointsStatus code in the PointCommands group; the extended form is
        /// RequestPointsStatusExtendedCommand with its own code.
        /// </summary>
        public static readonly PanelCommands RequestPointsStatusCommand = 
            new PanelCommands(
                RequestPointsStatus, 
                "Request Points Status ",
                PointCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 11 bit 4.
                        FormatNumber = 1,
                        ByteNumber = 11,
                        BitNumber = 4,
                        Description = "Request Points Status "
                    }

                }					
            ));
        /// <summary>
        /// RequestBypassedPoints code in the PointCommands group with four formats that differ in
        /// starting point and count limit.
        /// </summary>
        public static readonly PanelCommands RequestBypassedPointsCommand = 
            new PanelCommands(
                RequestBypassedPoints, 
                "Request Bypassed Points ",
                PointCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Formats 1 and 2 take byte 11 bits 5 and 6; formats 3 and 4 take byte 24
                        // bit 8 and byte 25 bit 1, crossing a byte boundary between them.
                        FormatNumber = 1,
                        ByteNumber = 11,
                        BitNumber = 5,
                        Description = "Return up to the first 99"
                    },
                    new CommandFormat
                    {
                        FormatNumber = 2,
                        ByteNumber = 11,
                        BitNumber = 6,
                        Description = "Return up to 99 from any starting point"
                    },
                    new CommandFormat
                    {
                        FormatNumber = 3,
                        ByteNumber = 24,
                        BitNumber = 8,
                        Description = "Return up to 98 from any starting point"
                    },
                    new CommandFormat
                    {
                        FormatNumber = 4,
                        ByteNumber = 25,
                        BitNumber = 1,
                        Description = "Return up to 98 from any starting point by Bypass Action"
                    }

                }					
            ));
        /// <summary>
        /// BypassPoints code in the PointCommands group, one format.
        /// </summary>
        public static readonly PanelCommands BypassPointsCommand = 
            new PanelCommands(
                BypassPoints, 
                "Bypass Points ",
                PointCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 11 bit 7.
                        FormatNumber = 1,
                        ByteNumber = 11,
                        BitNumber = 7,
                        Description = "Bypass Points "
                    }

                }					
            ));
        /// <summary>
        /// UnbypassPoints code in the PointCommands group, one format.
        /// </summary>
        public static readonly PanelCommands UnbypassPointsCommand = 
            new PanelCommands(
                UnbypassPoints, 
                "Unbypass Points ",
                PointCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 11 bit 8, the last bit of byte 11.
                        FormatNumber = 1,
                        ByteNumber = 11,
                        BitNumber = 8,
                        Description = "Unbypass Points "
                    }

                }					
            ));
        /// <summary>
        /// RequestPointText code in the PointCommands group; five formats matching the area and
        /// output text layout.
        /// </summary>
        public static readonly PanelCommands RequestPointTextCommand = 
            new PanelCommands(
                RequestPointText, 
                "Request Point Text ",
                PointCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 12 bits 1 to 5 in format order; formats 1 and 2 share one
                        // Description.
                        FormatNumber = 1,
                        ByteNumber = 12,
                        BitNumber = 1,
                        Description = "Returns single point text"
                    },
                    new CommandFormat
                    {
                        FormatNumber = 2,
                        ByteNumber = 12,
                        BitNumber = 2,
                        Description = "Returns single point text"
                    },
                    new CommandFormat
                    {
                        FormatNumber = 3,
                        ByteNumber = 12,
                        BitNumber = 3,
                        Description = "Returns multiple point text"
                    },
                    new CommandFormat
                    {
                        FormatNumber = 4,
                        ByteNumber = 12,
                        BitNumber = 4,
                        Description = "Returns point text CRCs"
                    },
                    new CommandFormat
                    {
                        FormatNumber = 5,
                        ByteNumber = 12,
                        BitNumber = 5,
                        Description = "Returns point text CRCs with granularity"
                    }

                }					
            ));
        /// <summary>
        /// SetPointText code in the PointCommands group, one format.
        /// </summary>
        public static readonly PanelCommands SetPointTextCommand = 
            new PanelCommands(
                SetPointText, 
                "Set Point Text ",
                PointCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 12 bit 6.
                        FormatNumber = 1,
                        ByteNumber = 12,
                        BitNumber = 6,
                        Description = "Set Point Text "
                    }

                }					
            ));
        /// <summary>
        /// LoginRemoteUser code in the RemoteUserCommands group; the two formats differ in what the
        /// response returns.
        /// </summary>
        public static readonly PanelCommands LoginRemoteUserCommand = 
            new PanelCommands(
                LoginRemoteUser, 
                "Login Remote User ",
                RemoteUserCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 12 bits 7 and 8, filling byte 12.
                        FormatNumber = 1,
                        ByteNumber = 12,
                        BitNumber = 7,
                        Description = "Returns user id"
                    },
                    new CommandFormat
                    {
                        FormatNumber = 2,
                        ByteNumber = 12,
                        BitNumber = 8,
                        Description = "Returns user id and language"
                    }

                }					
            ));
        /// <summary>
        /// ChangeRemoteAccessUserPasscode code in the RemoteUserCommands group, one format.
        /// </summary>
        public static readonly PanelCommands ChangeRemoteAccessUserPasscodeCommand = 
            new PanelCommands(
                ChangeRemoteAccessUserPasscode, 
                "Change Remote Access User Passcode ",
                RemoteUserCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 13 bit 1.
                        FormatNumber = 1,
                        ByteNumber = 13,
                        BitNumber = 1,
                        Description = "Change Remote Access User Passcode "
                    }

                }					
            ));
        /// <summary>
        /// RequestUser code in the UserCommands group, one format.
        /// </summary>
        public static readonly PanelCommands RequestUserCommand = 
            new PanelCommands(
                RequestUser, 
                "Request User ",
                UserCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 13 bit 2.
                        FormatNumber = 1,
                        ByteNumber = 13,
                        BitNumber = 2,
                        Description = "Request User "
                    }

                }					
            ));
        /// <summary>
        /// AddUser code in the UserCommands group, one format.
        /// </summary>
        public static readonly PanelCommands AddUserCommand = 
            new PanelCommands(
                AddUser, 
                "Add User ",
                UserCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 13 bit 3.
                        FormatNumber = 1,
                        ByteNumber = 13,
                        BitNumber = 3,
                        Description = "Add User "
                    }

                }					
            ));
        /// <summary>
        /// DeleteUser code in the UserCommands group, one format.
        /// </summary>
        public static readonly PanelCommands DeleteUserCommand = 
            new PanelCommands(
                DeleteUser, 
                "Delete User ",
                UserCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 13 bit 4.
                        FormatNumber = 1,
                        ByteNumber = 13,
                        BitNumber = 4,
                        Description = "Delete User "
                    }

                }					
            ));
        /// <summary>
        /// EditUser code in the UserCommands group, one format.
        /// </summary>
        public static readonly PanelCommands EditUserCommand = 
            new PanelCommands(
                EditUser, 
                "Edit User ",
                UserCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 13 bit 5.
                        FormatNumber = 1,
                        ByteNumber = 13,
                        BitNumber = 5,
                        Description = "Edit User "
                    }

                }					
            ));
        /// <summary>
        /// RequestAuthorityLevelMap code in the ConfigurationCommands group, one format.
        /// </summary>
        public static readonly PanelCommands RequestAuthorityLevelMapCommand = 
            new PanelCommands(
                RequestAuthorityLevelMap, 
                "Request Authority Level Map ",
                ConfigurationCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 13 bit 6.
                        FormatNumber = 1,
                        ByteNumber = 13,
                        BitNumber = 6,
                        Description = "Request Authority Level Map "
                    }

                }					
            ));
        /// <summary>
        /// RequestBusModuleDiagnostics code in the NetworkCommands group; the extended variant is
        /// RequestBusModuleDiagnosticsExtendedCommand.
        /// </summary>
        public static readonly PanelCommands RequestBusModuleDiagnosticsCommand = 
            new PanelCommands(
                RequestBusModuleDiagnostics, 
                "Request Bus Module Diagnostics ",
                NetworkCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 13 bit 7.
                        FormatNumber = 1,
                        ByteNumber = 13,
                        BitNumber = 7,
                        Description = "Request Bus Module Diagnostics "
                    }

                }					
            ));
        /// <summary>
        /// RequestKeyfobLowBatteryDiagnostics code in the NetworkCommands group; the formats differ
        /// in where the returned range may start.
        /// </summary>
        public static readonly PanelCommands RequestKeyfobLowBatteryDiagnosticsCommand = 
            new PanelCommands(
                RequestKeyfobLowBatteryDiagnostics, 
                "Request Keyfob Low Battery Diagnostics ",
                NetworkCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Format 1 takes byte 13 bit 8, the last bit of byte 13, so format 2 moves
                        // to byte 14 bit 1.
                        FormatNumber = 1,
                        ByteNumber = 13,
                        BitNumber = 8,
                        Description = "Return up to the first 999"
                    },
                    new CommandFormat
                    {
                        FormatNumber = 2,
                        ByteNumber = 14,
                        BitNumber = 1,
                        Description = "Return up to 999 from any starting point"
                    }

                }					
            ));
        /// <summary>
        /// RequestPointExtendedStatesDiagnostics code in the NetworkCommands group; format 2
        /// extends format 1's states.
        /// </summary>
        public static readonly PanelCommands RequestPointExtendedStatesDiagnosticsCommand = 
            new PanelCommands(
                RequestPointExtendedStatesDiagnostics, 
                "Request Point Extended States Diagnostics ",
                NetworkCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 14 bits 2 and 3.
                        FormatNumber = 1,
                        ByteNumber = 14,
                        BitNumber = 2,
                        Description = "Request Point Extended States Diagnostics "
                    },
                    new CommandFormat
                    {
                        FormatNumber = 2,
                        ByteNumber = 14,
                        BitNumber = 3,
                        Description = "Adds RX2, RX3 and Unknown"
                    }

                }					
            ));
        /// <summary>
        /// RequestWirelessSignalStrengthDiagnostics code in the NetworkCommands group, one format.
        /// </summary>
        public static readonly PanelCommands RequestWirelessSignalStrengthDiagnosticsCommand = 
            new PanelCommands(
                RequestWirelessSignalStrengthDiagnostics, 
                "Request Wireless Signal Strength Diagnostics ",
                NetworkCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 14 bit 4.
                        FormatNumber = 1,
                        ByteNumber = 14,
                        BitNumber = 4,
                        Description = "Request Wireless Signal Strength Diagnostics "
                    }

                }					
            ));
        /// <summary>
        /// ResetDiagnosticCounts code in the NetworkCommands group, one format.
        /// </summary>
        public static readonly PanelCommands ResetDiagnosticCountsCommand = 
            new PanelCommands(
                ResetDiagnosticCounts, 
                "Reset Diagnostic Counts ",
                NetworkCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 14 bit 5.
                        FormatNumber = 1,
                        ByteNumber = 14,
                        BitNumber = 5,
                        Description = "Reset Diagnostic Counts "
                    }

                }					
            ));
        /// <summary>
        /// RequestProductSerialIDandVersionInfo code in the NetworkCommands group; the base
        /// receives that enum name as written.
        /// </summary>
        public static readonly PanelCommands RequestProductSerialIDandVersionInfoCommand = 
            new PanelCommands(
                RequestProductSerialIDandVersionInfo, 
                "Request Product Serial ID and Version Info ",
                NetworkCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 14 bit 6.
                        FormatNumber = 1,
                        ByteNumber = 14,
                        BitNumber = 6,
                        Description = "Request Product Serial ID and Version Info "
                    }

                }					
            ));
        /// <summary>
        /// RequestNetworkInterfaceIdentifierInfo code in the NetworkCommands group, one format.
        /// </summary>
        public static readonly PanelCommands RequestNetworkInterfaceIdentifierInfoCommand = 
            new PanelCommands(
                RequestNetworkInterfaceIdentifierInfo, 
                "Request Network Interface Identifier Info ",
                NetworkCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 14 bit 7.
                        FormatNumber = 1,
                        ByteNumber = 14,
                        BitNumber = 7,
                        Description = "Request Network Interface Identifier Info "
                    }

                }					
            ));
        /// <summary>
        /// RequestSdi2NetworkModuleState code in the NetworkCommands group with two formats in
        /// different bytes.
        /// </summary>
        public static readonly PanelCommands RequestSdi2NetworkModuleStateCommand = 
            new PanelCommands(
                RequestSdi2NetworkModuleState, 
                "Request SDI2 Network Module State ",
                NetworkCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Format 1 takes byte 14 bit 8, the last bit of byte 14; format 2 sits at
                        // byte 26 bit 3, after RequestTextHistoryEventsCommand's formats 4 and 5
                        // at bits 1 and 2.
                        FormatNumber = 1,
                        ByteNumber = 14,
                        BitNumber = 8,
                        Description = "Request SDI2 Network Module State "
                    },
                    new CommandFormat
                    {
                        FormatNumber = 2,
                        ByteNumber = 26,
                        BitNumber = 3,
                        Description = "Request SDI2 Network Module State With Nodule 2 Cloud State"
                    }

                }					
            ));
        /// <summary>
        /// RequestSdiFaultSummary code in the NetworkCommands group, one format.
        /// </summary>
        public static readonly PanelCommands RequestSdiFaultSummaryCommand = 
            new PanelCommands(
                RequestSdiFaultSummary, 
                "Request SDI Fault Summary ",
                NetworkCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 15 bit 1.
                        FormatNumber = 1,
                        ByteNumber = 15,
                        BitNumber = 1,
                        Description = "Request SDI Fault Summary "
                    }

                }					
            ));
        /// <summary>
        /// RequestCellularDiagnostics code in the NetworkCommands group; unlike most descriptions
        /// here, this one has no trailing space.
        /// </summary>
        public static readonly PanelCommands RequestCellularDiagnosticsCommand = 
            new PanelCommands(
                RequestCellularDiagnostics, 
                "Request Cellular Diagnostics",
                NetworkCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 15 bit 2.
                        FormatNumber = 1,
                        ByteNumber = 15,
                        BitNumber = 2,
                        Description = "Request Cellular Diagnostics"
                    }

                }					
            ));
        /// <summary>
        /// RequestCellularHistoricalSignalStrength code in the NetworkCommands group, one format.
        /// </summary>
        public static readonly PanelCommands RequestCellularHistoricalSignalStrengthCommand = 
            new PanelCommands(
                RequestCellularHistoricalSignalStrength, 
                "Request Cellular Historical Signal Strength ",
                NetworkCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 15 bit 3.
                        FormatNumber = 1,
                        ByteNumber = 15,
                        BitNumber = 3,
                        Description = "Request Cellular Historical Signal Strength "
                    }

                }					
            ));
        /// <summary>
        /// RequestEngineeringLoggingControlStates code in the NetworkCommands group; it is paired
        /// with the set command that follows.
        /// </summary>
        public static readonly PanelCommands RequestEngineeringLoggingControlStatesCommand = 
            new PanelCommands(
                RequestEngineeringLoggingControlStates, 
                "Request Engineering Logging Control States ",
                NetworkCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 15 bit 4.
                        FormatNumber = 1,
                        ByteNumber = 15,
                        BitNumber = 4,
                        Description = "Request Engineering Logging Control States "
                    }

                }					
            ));
        /// <summary>
        /// SetEngineeringLoggingControlState code in the NetworkCommands group, one format.
        /// </summary>
        public static readonly PanelCommands SetEngineeringLoggingControlStateCommand = 
            new PanelCommands(
                SetEngineeringLoggingControlState, 
                "Set Engineering Logging Control State ",
                NetworkCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 15 bit 5.
                        FormatNumber = 1,
                        ByteNumber = 15,
                        BitNumber = 5,
                        Description = "Set Engineering Logging Control State "
                    }

                }					
            ));
        /// <summary>
        /// RequestCameraDiagnostics code in the NetworkCommands group, with one-camera and
        /// many-camera formats.
        /// </summary>
        public static readonly PanelCommands RequestCameraDiagnosticsCommand = 
            new PanelCommands(
                RequestCameraDiagnostics, 
                "Request Camera Diagnostics ",
                NetworkCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Format 1 takes byte 15 bit 6; format 2 sits at byte 28 bit 2, between
                        // RequestSubscriptionsCommand's third format at bit 1 and
                        // WhatAreYouCommand's fourth at bit 3.
                        FormatNumber = 1,
                        ByteNumber = 15,
                        BitNumber = 6,
                        Description = "Request Camera Diagnostics "
                    },
                    new CommandFormat
                    {
                        FormatNumber = 2,
                        ByteNumber = 28,
                        BitNumber = 2,
                        Description = "Request Multiple Cameras Diagnostics"
                    }

                }					
            ));
        /// <summary>
        /// RequestExtendedCellularDiagnostics code in the NetworkCommands group, one format.
        /// </summary>
        public static readonly PanelCommands RequestExtendedCellularDiagnosticsCommand = 
            new PanelCommands(
                RequestExtendedCellularDiagnostics, 
                "Request Extended Cellular Diagnostics ",
                NetworkCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 15 bit 7.
                        FormatNumber = 1,
                        ByteNumber = 15,
                        BitNumber = 7,
                        Description = "Request Extended Cellular Diagnostics "
                    }

                }					
            ));
        /// <summary>
        /// RequestCameraName code in the NetworkCommands group, one format.
        /// </summary>
        public static readonly PanelCommands RequestCameraNameCommand = 
            new PanelCommands(
                RequestCameraName, 
                "Request Camera Name ",
                NetworkCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 15 bit 8, the last bit of byte 15.
                        FormatNumber = 1,
                        ByteNumber = 15,
                        BitNumber = 8,
                        Description = "Request Camera Name "
                    }

                }					
            ));
        /// <summary>
        /// RequestCameraLiveViewerData code in the NetworkCommands group, one format.
        /// </summary>
        public static readonly PanelCommands RequestCameraLiveViewerDataCommand = 
            new PanelCommands(
                RequestCameraLiveViewerData, 
                "Request Camera Live Viewer Data ",
                NetworkCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 16 bit 1.
                        FormatNumber = 1,
                        ByteNumber = 16,
                        BitNumber = 1,
                        Description = "Request Camera Live Viewer Data "
                    }

                }					
            ));
        /// <summary>
        /// RequestConfiguredCameras code in the NetworkCommands group, one format.
        /// </summary>
        public static readonly PanelCommands RequestConfiguredCamerasCommand = 
            new PanelCommands(
                RequestConfiguredCameras, 
                "Request Configured Cameras ",
                NetworkCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 16 bit 2.
                        FormatNumber = 1,
                        ByteNumber = 16,
                        BitNumber = 2,
                        Description = "Request Configured Cameras "
                    }

                }					
            ));
        /// <summary>
        /// RequestPanelUtcDateTime code in the AuthenticatedCommands group, the UTC counterpart of
        /// RequestPanelDateTimeCommand.
        /// </summary>
        public static readonly PanelCommands RequestPanelUtcDateTimeCommand = 
            new PanelCommands(
                RequestPanelUtcDateTime, 
                "Request Panel UTC Date Time ",
                AuthenticatedCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 16 bit 3.
                        FormatNumber = 1,
                        ByteNumber = 16,
                        BitNumber = 3,
                        Description = "Request Panel UTC Date Time "
                    }

                }					
            ));
        /// <summary>
        /// SetPanelUtcDateTime code in the AuthenticatedCommands group, one format.
        /// </summary>
        public static readonly PanelCommands SetPanelUtcDateTimeCommand = 
            new PanelCommands(
                SetPanelUtcDateTime, 
                "Set Panel UTC Date Time ",
                AuthenticatedCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 16 bit 4.
                        FormatNumber = 1,
                        ByteNumber = 16,
                        BitNumber = 4,
                        Description = "Set Panel UTC Date Time "
                    }

                }					
            ));
        /// <summary>
        /// RequestPointsStatusExtended code in the PointCommands group; each later format adds more
        /// condition detail.
        /// </summary>
        public static readonly PanelCommands RequestPointsStatusExtendedCommand = 
            new PanelCommands(
                RequestPointsStatusExtended, 
                "Request Points Status Extended ",
                PointCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Format 1 takes byte 16 bit 5, format 2 byte 24 bit 3 and format 3 byte
                        // 27 bit 7, so the three formats of one command span three bytes.
                        FormatNumber = 1,
                        ByteNumber = 16,
                        BitNumber = 5,
                        Description = "Request Points Status Extended "
                    },
                    new CommandFormat
                    {
                        FormatNumber = 2,
                        ByteNumber = 24,
                        BitNumber = 3,
                        Description = "Request Points Status Extended With Area and Point Conditions"
                    },
                    new CommandFormat
                    {
                        FormatNumber = 3,
                        ByteNumber = 27,
                        BitNumber = 7,
                        Description = "Request Points Status Extended With Area and Finer Grained Point Conditions"
                    }

                }					
            ));
        /// <summary>
        /// RequestUserInfo code in the UserCommands group; its description text matches
        /// RequestUserInformationCommand's, so the two are told apart by code, not description.
        /// </summary>
        public static readonly PanelCommands RequestUserInfoCommand = 
            new PanelCommands(
                RequestUserInfo, 
                "Request User Information ",UserCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 16 bit 6.
                        FormatNumber = 1,
                        ByteNumber = 16,
                        BitNumber = 6,
                        Description = "Request User Information "
                    }

                }					
            ));
        /// <summary>
        /// SetUserInfo code in the UserCommands group, one format.
        /// </summary>
        public static readonly PanelCommands SetUserInfoCommand = 
            new PanelCommands(
                SetUserInfo, 
                "Set User Information ",UserCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 16 bit 7.
                        FormatNumber = 1,
                        ByteNumber = 16,
                        BitNumber = 7,
                        Description = "Set User Information "
                    }

                }					
            ));
        /// <summary>
        /// RequestSkedInfo code in the ConfigurationCommands group, one format.
        /// </summary>
        public static readonly PanelCommands RequestSkedInfoCommand = 
            new PanelCommands(
                RequestSkedInfo, 
                "Request Sked Info ",
                ConfigurationCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 16 bit 8, the last bit of byte 16.
                        FormatNumber = 1,
                        ByteNumber = 16,
                        BitNumber = 8,
                        Description = "Request Sked Info "
                    }

                }					
            ));
        /// <summary>
        /// SetSkedInfo code in the ConfigurationCommands group, one format.
        /// </summary>
        public static readonly PanelCommands SetSkedInfoCommand = 
            new PanelCommands(
                SetSkedInfo, 
                "Set Sked Info ",
                ConfigurationCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 17 bit 1.
                        FormatNumber = 1,
                        ByteNumber = 17,
                        BitNumber = 1,
                        Description = "Set Sked Info "
                    }

                }					
            ));
        /// <summary>
        /// RequestOverallConfigChecksum code in the ConfigurationCommands group, one format.
        /// </summary>
        public static readonly PanelCommands RequestOverallConfigChecksumCommand = 
            new PanelCommands(
                RequestOverallConfigChecksum, 
                "Request Overall Config Checksum ",
                ConfigurationCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 17 bit 2.
                        FormatNumber = 1,
                        ByteNumber = 17,
                        BitNumber = 2,
                        Description = "Request Overall Config Checksum "
                    }

                }					
            ));
        /// <summary>
        /// SetSubscriptions code in the AuthenticatedCommands group with three formats, each
        /// widening what can be subscribed.
        /// </summary>
        public static readonly PanelCommands SetSubscriptionsCommand = 
            new PanelCommands(
                SetSubscriptions, 
                "Set Subscriptions ",
                AuthenticatedCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Format 1 takes byte 17 bit 3, format 2 byte 25 bit 2 and format 3 byte
                        // 27 bit 8, the last bit of byte 27.
                        FormatNumber = 1,
                        ByteNumber = 17,
                        BitNumber = 3,
                        Description = "Set Subscriptions "
                    },
                    new CommandFormat
                    {
                        FormatNumber = 2,
                        ByteNumber = 25,
                        BitNumber = 2,
                        Description = "Set Subscriptions With WalkTest and Panel"
                    },
                    new CommandFormat
                    {
                        FormatNumber = 3,
                        ByteNumber = 27,
                        BitNumber = 8,
                        Description = "Set Subscriptions With Point Ext. Status"
                    }

                }					
            ));
        /// <summary>
        /// RequestUserInformation code in the ConfigurationCommands group, unlike
        /// RequestUserInfoCommand, which carries the same description under UserCommands.
        /// </summary>
        public static readonly PanelCommands RequestUserInformationCommand = 
            new PanelCommands(
                RequestUserInformation, 
                "Request User Information ",
                ConfigurationCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 17 bit 4.
                        FormatNumber = 1,
                        ByteNumber = 17,
                        BitNumber = 4,
                        Description = "Request User Information "
                    }

                }					
            ));
        /// <summary>
        /// Field name ends in CommandCommand because the code itself is named
        /// SetUserInformationCommand; the base receives "SetUserInformationCommand" as the name.
        /// </summary>
        public static readonly PanelCommands SetUserInformationCommandCommand = 
            new PanelCommands(
                SetUserInformationCommand, 
                "Set User Information Command ",
                UserCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 17 bit 5.
                        FormatNumber = 1,
                        ByteNumber = 17,
                        BitNumber = 5,
                        Description = "Set User Information Command "
                    }

                }					
            ));
        /// <summary>
        /// UserBasedLogin code in the UnauthenticatedCommands group, one of the few entries that
        /// group holds outside byte 2.
        /// </summary>
        public static readonly PanelCommands UserBasedLoginCommand = 
            new PanelCommands(
                UserBasedLogin, 
                "User Based Login ",UnauthenticatedCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Format 1 takes byte 17 bit 6; format 2 sits at byte 25 bit 3, right
                        // after SetSubscriptionsCommand's second format at bit 2.
                        FormatNumber = 1,
                        ByteNumber = 17,
                        BitNumber = 6,
                        Description = "User Based Login "
                    },
                    new CommandFormat
                    {
                        FormatNumber = 2,
                        ByteNumber = 25,
                        BitNumber = 3,
                        Description = "User Based Login For TUTK"
                    }

                }					
            ));
        /// <summary>
        /// RequestRawHistoryEventsExt code in the RequestCommands group, separate from
        /// RequestRawHistoryEventsCommand.
        /// </summary>
        public static readonly PanelCommands RequestRawHistoryEventsExtCommand = 
            new PanelCommands(
                RequestRawHistoryEventsExt, 
                "Request Raw History Events Ext ",
                RequestCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 17 bit 7.
                        FormatNumber = 1,
                        ByteNumber = 17,
                        BitNumber = 7,
                        Description = "Request Raw History Events Ext "
                    }

                }					
            ));
        /// <summary>
        /// RequestBusModuleDiagnosticsExtended code in the NetworkCommands group, one format.
        /// </summary>
        public static readonly PanelCommands RequestBusModuleDiagnosticsExtendedCommand = 
            new PanelCommands(
                RequestBusModuleDiagnosticsExtended, 
                "Request Bus Module Diagnostics Extended ",
                NetworkCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 17 bit 8, the last bit of byte 17.
                        FormatNumber = 1,
                        ByteNumber = 17,
                        BitNumber = 8,
                        Description = "Request Bus Module Diagnostics Extended "
                    }

                }					
            ));
        /// <summary>
        /// RequestBypassedPointsExt code in the PointCommands group, a separate code from
        /// RequestBypassedPointsCommand's four formats.
        /// </summary>
        public static readonly PanelCommands RequestBypassedPointsExtCommand = 
            new PanelCommands(
                RequestBypassedPointsExt, 
                "Request Bypassed Points Ext ",
                PointCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 18 bit 1.
                        FormatNumber = 1,
                        ByteNumber = 18,
                        BitNumber = 1,
                        Description = "Request Bypassed Points Ext "
                    }

                }					
            ));
        /// <summary>
        /// ServiceBypassPoints code in the PointCommands group, one format.
        /// </summary>
        public static readonly PanelCommands ServiceBypassPointsCommand = 
            new PanelCommands(
                ServiceBypassPoints, 
                "Service Bypass Points ",
                PointCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 18 bit 2.
                        FormatNumber = 1,
                        ByteNumber = 18,
                        BitNumber = 2,
                        Description = "Service Bypass Points "
                    }

                }					
            ));
        /// <summary>
        /// RequestCloudId code in the NetworkCommands group; the description has no trailing space.
        /// </summary>
        public static readonly PanelCommands RequestCloudIdCommand = 
            new PanelCommands(
                RequestCloudId, 
                "Request Cloud Id",
                NetworkCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 18 bit 3.
                        FormatNumber = 1,
                        ByteNumber = 18,
                        BitNumber = 3,
                        Description = "Request Cloud Id"
                    }

                }					
            ));
        /// <summary>
        /// FirmwareWriteItem code in the FirmwareCommands group with three formats that differ in
        /// slice size and in whether a response is sent.
        /// </summary>
        public static readonly PanelCommands FirmwareWriteItemCommand = 
            new PanelCommands(
                FirmwareWriteItem, 
                "Firmware Write Item ",
                FirmwareCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Format 1 takes byte 18 bit 4, and formats 2 and 3 both carry byte 18 bit
                        // 5, so a lookup by position alone returns two formats here.
                        FormatNumber = 1,
                        ByteNumber = 18,
                        BitNumber = 4,
                        Description = "Slice up to 225 bytes"
                    },
                    new CommandFormat
                    {
                        FormatNumber = 2,
                        ByteNumber = 18,
                        BitNumber = 5,
                        Description = "Slice up to 1350 bytes"
                    },
                    new CommandFormat
                    {
                        FormatNumber = 3,
                        ByteNumber = 18,
                        BitNumber = 5,
                        Description = "Slice up to 1350 bytes, No Response"
                    }

                }					
            ));
        /// <summary>
        /// RequestFirmwareCrc code in the FirmwareCommands group, one format.
        /// </summary>
        public static readonly PanelCommands RequestFirmwareCrcCommand = 
            new PanelCommands(
                RequestFirmwareCrc, 
                "Request Firmware CRC ",
                FirmwareCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 18 bit 6.
                        FormatNumber = 1,
                        ByteNumber = 18,
                        BitNumber = 6,
                        Description = "Request FirmwareUpdate CRC "
                    }

                }					
            ));
        /// <summary>
        /// RequestItemSliceCrc code in the ConfigurationCommands group; the group sits on the
        /// description line.
        /// </summary>
        public static readonly PanelCommands RequestItemSliceCrcCommand = 
            new PanelCommands(
                RequestItemSliceCrc, 
                "Request Item Slice CRC ",ConfigurationCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 18 bit 7.
                        FormatNumber = 1,
                        ByteNumber = 18,
                        BitNumber = 7,
                        Description = "Request Item Slice CRC "
                    }

                }					
            ));
        /// <summary>
        /// RequestSubitemSliceCrc code in the ConfigurationCommands group, one format.
        /// </summary>
        public static readonly PanelCommands RequestSubitemSliceCrcCommand = 
            new PanelCommands(
                RequestSubitemSliceCrc, 
                "Request Subitem Slice CRC ",
                ConfigurationCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 18 bit 8, the last bit of byte 18.
                        FormatNumber = 1,
                        ByteNumber = 18,
                        BitNumber = 8,
                        Description = "Request Subitem Slice CRC "
                    }

                }					
            ));
        /// <summary>
        /// RequestPifDetail code in the ConfigurationCommands group, one format.
        /// </summary>
        public static readonly PanelCommands RequestPifDetailCommand = 
            new PanelCommands(
                RequestPifDetail, 
                "Request PIF Detail ",
                ConfigurationCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 19 bit 1.
                        FormatNumber = 1,
                        ByteNumber = 19,
                        BitNumber = 1,
                        Description = "Request PIF Detail "
                    }

                }					
            ));
        /// <summary>
        /// WriteItemSlice code in the ConfigurationCommands group; the formats are split by
        /// protocol and, for format 3, by the response being suppressed.
        /// </summary>
        public static readonly PanelCommands WriteItemSliceCommand = 
            new PanelCommands(
                WriteItemSlice, 
                "Write Item Slice ",
                ConfigurationCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Formats 1 and 2 take byte 19 bits 2 and 3; format 3 sits at byte 25 bit
                        // 5, after AuthorizeFirmwareUpdateCommand at bit 4.
                        FormatNumber = 1,
                        ByteNumber = 19,
                        BitNumber = 2,
                        Description = "Proctocol 1 and 3"
                    },
                    new CommandFormat
                    {
                        FormatNumber = 2,
                        ByteNumber = 19,
                        BitNumber = 3,
                        Description = "Proctocol 4 and 5"
                    },
                    new CommandFormat
                    {
                        FormatNumber = 3,
                        ByteNumber = 25,
                        BitNumber = 5,
                        Description = "Proctocol 4 and 5, No Response"
                    }

                }					
            ));
        /// <summary>
        /// ReadItemSlice code in the ConfigurationCommands group; its three formats mirror
        /// WriteItemSliceCommand's.
        /// </summary>
        public static readonly PanelCommands ReadItemSliceCommand = 
            new PanelCommands(
                ReadItemSlice, 
                "Read Item Slice ",
                ConfigurationCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Formats 1 and 2 take byte 19 bits 4 and 5; format 3 takes byte 25 bit 6,
                        // next to WriteItemSliceCommand's third format.
                        FormatNumber = 1,
                        ByteNumber = 19,
                        BitNumber = 4,
                        Description = "Proctocol 1 and 3"
                    },
                    new CommandFormat
                    {
                        FormatNumber = 2,
                        ByteNumber = 19,
                        BitNumber = 5,
                        Description = "Proctocol 4 and 5"
                    },
                    new CommandFormat
                    {
                        FormatNumber = 3,
                        ByteNumber = 25,
                        BitNumber = 6,
                        Description = "Proctocol 4 and 5, No Response"
                    }

                }					
            ));
        /// <summary>
        /// RequestControlPanelConfigurationElementCrc code in the ConfigurationCommands group, one
        /// format.
        /// </summary>
        public static readonly PanelCommands RequestControlPanelConfigurationElementCrcCommand = 
            new PanelCommands(
                RequestControlPanelConfigurationElementCrc, 
                "Request Control Panel Configuration Element CRC ",
                ConfigurationCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 19 bit 6.
                        FormatNumber = 1,
                        ByteNumber = 19,
                        BitNumber = 6,
                        Description = "Request Control Panel Configuration Element CRC "
                    }

                }					
            ));
        /// <summary>
        /// RequestControlPanelConfigurationElement code in the ConfigurationCommands group, one
        /// format.
        /// </summary>
        public static readonly PanelCommands RequestControlPanelConfigurationElementCommand = 
            new PanelCommands(
                RequestControlPanelConfigurationElement, 
                "Request Control Panel Configuration Element ",
                ConfigurationCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 19 bit 7.
                        FormatNumber = 1,
                        ByteNumber = 19,
                        BitNumber = 7,
                        Description = "Request Control Panel Configuration Element "
                    }

                }					
            ));
        /// <summary>
        /// WriteControlPanelConfigurationElement code in the ConfigurationCommands group, one
        /// format.
        /// </summary>
        public static readonly PanelCommands WriteControlPanelConfigurationElementCommand = 
            new PanelCommands(
                WriteControlPanelConfigurationElement, 
                "Write Control Panel Configuration Element ",
                ConfigurationCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 19 bit 8, the last bit of byte 19.
                        FormatNumber = 1,
                        ByteNumber = 19,
                        BitNumber = 8,
                        Description = "Write Control Panel Configuration Element "
                    }

                }					
            ));
        /// <summary>
        /// StartFirmwareUpdate code in the FirmwareCommands group; the format Description wording
        /// differs from the command description.
        /// </summary>
        public static readonly PanelCommands StartFirmwareUpdateCommand = 
            new PanelCommands(
                StartFirmwareUpdate, 
                "Start Firmware Update ",
                FirmwareCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 20 bit 1.
                        FormatNumber = 1,
                        ByteNumber = 20,
                        BitNumber = 1,
                        Description = "Start FirmwareUpdate Update "
                    }

                }					
            ));
        /// <summary>
        /// RequestFirmwareUpdateStatus code in the FirmwareCommands group, one format.
        /// </summary>
        public static readonly PanelCommands RequestFirmwareUpdateStatusCommand = 
            new PanelCommands(
                RequestFirmwareUpdateStatus, 
                "Request Firmware Update Status ",
                FirmwareCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 20 bit 2.
                        FormatNumber = 1,
                        ByteNumber = 20,
                        BitNumber = 2,
                        Description = "Request FirmwareUpdate Update Status "
                    }

                }					
            ));
        /// <summary>
        /// RequestModuleFirmwareState code in the FirmwareCommands group, one format.
        /// </summary>
        public static readonly PanelCommands RequestModuleFirmwareStateCommand = 
            new PanelCommands(
                RequestModuleFirmwareState, 
                "Request Module Firmware State ",
                FirmwareCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 20 bit 3.
                        FormatNumber = 1,
                        ByteNumber = 20,
                        BitNumber = 3,
                        Description = "Request Module FirmwareUpdate State "
                    }

                }					
            ));
        /// <summary>
        /// RequestSupportedCommandList code in the AuthenticatedCommands group, one format.
        /// </summary>
        public static readonly PanelCommands RequestSupportedCommandListCommand = 
            new PanelCommands(
                RequestSupportedCommandList, 
                "Request Supported Command List ",
                AuthenticatedCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 20 bit 4.
                        FormatNumber = 1,
                        ByteNumber = 20,
                        BitNumber = 4,
                        Description = "Request Supported Command List "
                    }

                }					
            ));
        /// <summary>
        /// GetWireless code in the ConfigurationCommands group; each of the three formats names a
        /// different wireless query.
        /// </summary>
        public static readonly PanelCommands GetWirelessCommand = 
            new PanelCommands(
                GetWireless, 
                "Get Wireless Info",
                ConfigurationCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 20 bits 5, 6 and 7 for formats 1, 2 and 3.
                        FormatNumber = 1,
                        ByteNumber = 20,
                        BitNumber = 5,
                        Description = "Get Wireless Device List"
                    },
                    new CommandFormat
                    {
                        FormatNumber = 2,
                        ByteNumber = 20,
                        BitNumber = 6,
                        Description = "Get Wireless Item Status"
                    },
                    new CommandFormat
                    {
                        FormatNumber = 3,
                        ByteNumber = 20,
                        BitNumber = 7,
                        Description = "Get Wireless Learn Mode Status"
                    }

                }					
            ));
        /// <summary>
        /// SetWireless code in the ConfigurationCommands group; its five formats are distinct
        /// wireless actions rather than revisions of one request.
        /// </summary>
        public static readonly PanelCommands SetWirelessCommand = 
            new PanelCommands(
                SetWireless, 
                "Set Wireless Info",
                ConfigurationCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Format 1 takes byte 20 bit 8, the last bit of byte 20, so formats 2 to 5
                        // continue at byte 21 bits 1 to 4.
                        FormatNumber = 1,
                        ByteNumber = 20,
                        BitNumber = 8,
                        Description = "Cancel learn mode"
                    },
                    new CommandFormat
                    {
                        FormatNumber = 2,
                        ByteNumber = 21,
                        BitNumber = 1,
                        Description = "Set RFID"
                    },
                    new CommandFormat
                    {
                        FormatNumber = 3,
                        ByteNumber = 21,
                        BitNumber = 2,
                        Description = "Enroll"
                    },
                    new CommandFormat
                    {
                        FormatNumber = 4,
                        ByteNumber = 21,
                        BitNumber = 3,
                        Description = "Replace"
                    },
                    new CommandFormat
                    {
                        FormatNumber = 5,
                        ByteNumber = 21,
                        BitNumber = 4,
                        Description = "Remove"
                    }

                }					
            ));
        /// <summary>
        /// GetThermostatStatus code in the WirelessCommands group, one format.
        /// </summary>
        public static readonly PanelCommands GetThermostatStatusCommand = 
            new PanelCommands(
                GetThermostatStatus, 
                "Get Thermostat Status ",WirelessCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 21 bit 5.
                        FormatNumber = 1,
                        ByteNumber = 21,
                        BitNumber = 5,
                        Description = "Get Thermostat Status "
                    }

                }					
            ));
        /// <summary>
        /// SetThermostatStatus code in the WirelessCommands group, one format.
        /// </summary>
        public static readonly PanelCommands SetThermostatStatusCommand = 
            new PanelCommands(
                SetThermostatStatus, 
                "Set Thermostat Status ",WirelessCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 21 bit 6.
                        FormatNumber = 1,
                        ByteNumber = 21,
                        BitNumber = 6,
                        Description = "Set Thermostat Status "
                    }

                }					
            ));
        /// <summary>
        /// ReadConfigImage code in the ConfigurationCommands group, one format.
        /// </summary>
        public static readonly PanelCommands ReadConfigImageCommand = 
            new PanelCommands(
                ReadConfigImage, 
                "Read Config Image ",
                ConfigurationCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 21 bit 7.
                        FormatNumber = 1,
                        ByteNumber = 21,
                        BitNumber = 7,
                        Description = "Read Config Image "
                    }

                }					
            ));
        /// <summary>
        /// WriteConfigImage code in the ConfigurationCommands group; CommitConfigImageCommand is a
        /// separate entry.
        /// </summary>
        public static readonly PanelCommands WriteConfigImageCommand = 
            new PanelCommands(
                WriteConfigImage, 
                "Write Config Image ",
                ConfigurationCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 21 bit 8, the last bit of byte 21.
                        FormatNumber = 1,
                        ByteNumber = 21,
                        BitNumber = 8,
                        Description = "Write Config Image "
                    }

                }					
            ));
        /// <summary>
        /// RequestConfigFeatures code in the ConfigurationCommands group, one format.
        /// </summary>
        public static readonly PanelCommands RequestConfigFeaturesCommand = 
            new PanelCommands(
                RequestConfigFeatures, 
                "Request Config Features ",
                ConfigurationCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 22 bit 1.
                        FormatNumber = 1,
                        ByteNumber = 22,
                        BitNumber = 1,
                        Description = "Request Config Features "
                    }

                }					
            ));
        /// <summary>
        /// CommitConfigImage code in the ConfigurationCommands group, one format.
        /// </summary>
        public static readonly PanelCommands CommitConfigImageCommand = 
            new PanelCommands(
                CommitConfigImage, 
                "Commit Config Image ",
                ConfigurationCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 22 bit 2.
                        FormatNumber = 1,
                        ByteNumber = 22,
                        BitNumber = 2,
                        Description = "Commit Config Image "
                    }

                }					
            ));
        /// <summary>
        /// RequestConfigChecksums code in the ConfigurationCommands group, separate from
        /// RequestOverallConfigChecksumCommand.
        /// </summary>
        public static readonly PanelCommands RequestConfigChecksumsCommand = 
            new PanelCommands(
                RequestConfigChecksums, 
                "Request Config Checksums ",
                ConfigurationCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 22 bit 3.
                        FormatNumber = 1,
                        ByteNumber = 22,
                        BitNumber = 3,
                        Description = "Request Config Checksums "
                    }

                }					
            ));
        /// <summary>
        /// RequestPanelSpecificData code in the ConfigurationCommands group, one format.
        /// </summary>
        public static readonly PanelCommands RequestPanelSpecificDataCommand = 
            new PanelCommands(
                RequestPanelSpecificData, 
                "Request Panel Specific Data ",
                ConfigurationCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 22 bit 4.
                        FormatNumber = 1,
                        ByteNumber = 22,
                        BitNumber = 4,
                        Description = "Request Panel Specific Data "
                    }

                }					
            ));
        /// <summary>
        /// RequestConfigVersion code in the ConfigurationCommands group, one format.
        /// </summary>
        public static readonly PanelCommands RequestConfigVersionCommand = 
            new PanelCommands(
                RequestConfigVersion, 
                "Request Config Version ",
                ConfigurationCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 22 bit 5.
                        FormatNumber = 1,
                        ByteNumber = 22,
                        BitNumber = 5,
                        Description = "Request Config Version "
                    }

                }					
            ));
        /// <summary>
        /// RequestConfigBlockingFactors code in the ConfigurationCommands group, one format.
        /// </summary>
        public static readonly PanelCommands RequestConfigBlockingFactorsCommand = 
            new PanelCommands(
                RequestConfigBlockingFactors, 
                "Request Config Blocking Factors ",
                ConfigurationCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 22 bit 6.
                        FormatNumber = 1,
                        ByteNumber = 22,
                        BitNumber = 6,
                        Description = "Request Config Blocking Factors "
                    }

                }					
            ));
        /// <summary>
        /// ReadBigData code in the ConfigurationCommands group with two formats in separate bytes.
        /// </summary>
        public static readonly PanelCommands ReadBigDataCommand = 
            new PanelCommands(
                ReadBigData, 
                "Read Big Data ",
                ConfigurationCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Format 1 takes byte 22 bit 7; format 2 sits at byte 26 bit 4, after
                        // RequestSdi2NetworkModuleStateCommand's second format at bit 3.
                        FormatNumber = 1,
                        ByteNumber = 22,
                        BitNumber = 7,
                        Description = "Read Big Data "
                    },
                    new CommandFormat
                    {
                        FormatNumber = 2,
                        ByteNumber = 26,
                        BitNumber = 4,
                        Description = "Read Big Data, AMAX/AUS "
                    }

                }					
            ));
        /// <summary>
        /// WriteBigData code in the ConfigurationCommands group; its three formats cover different
        /// write targets.
        /// </summary>
        public static readonly PanelCommands WriteBigDataCommand = 
            new PanelCommands(
                WriteBigData, 
                "Write Big Data ",
                ConfigurationCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Format 1 takes byte 22 bit 8, the last bit of byte 22; formats 2 and 3
                        // take byte 26 bits 5 and 6.
                        FormatNumber = 1,
                        ByteNumber = 22,
                        BitNumber = 8,
                        Description = "Write Big Data "
                    },
                    new CommandFormat
                    {
                        FormatNumber = 2,
                        ByteNumber = 26,
                        BitNumber = 5,
                        Description = "Write Big Data, IP Module UID "
                    },
                    new CommandFormat
                    {
                        FormatNumber = 3,
                        ByteNumber = 26,
                        BitNumber = 6,
                        Description = "Write Big Data, AMAX/AUS "
                    }

                }					
            ));
        /// <summary>
        /// SendDomesticReport code in the DeviceCommands group, one format.
        /// </summary>
        public static readonly PanelCommands SendDomesticReportCommand = 
            new PanelCommands(
                SendDomesticReport, 
                "Send Domestic Report ",
                DeviceCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 23 bit 1.
                        FormatNumber = 1,
                        ByteNumber = 23,
                        BitNumber = 1,
                        Description = "Send Domestic Report "
                    }

                }					
            ));
        /// <summary>
        /// AesCbcSetup code in the NetworkCommands group, the first of five AES CBC entries in a
        /// row.
        /// </summary>
        public static readonly PanelCommands AesCbcSetupCommand = 
            new PanelCommands(
                AesCbcSetup, 
                "Aes Cbc Setup ",NetworkCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 23 bit 2.
                        FormatNumber = 1,
                        ByteNumber = 23,
                        BitNumber = 2,
                        Description = "Aes Cbc Setup "
                    }

                }					
            ));
        /// <summary>
        /// AesCbcEncrypt code in the NetworkCommands group, one format.
        /// </summary>
        public static readonly PanelCommands AesCbcEncryptCommand = 
            new PanelCommands(
                AesCbcEncrypt, 
                "Aes Cbc Encrypt ",NetworkCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 23 bit 3.
                        FormatNumber = 1,
                        ByteNumber = 23,
                        BitNumber = 3,
                        Description = "Aes Cbc Encrypt "
                    }

                }					
            ));
        /// <summary>
        /// AesCbcDecrypt code in the NetworkCommands group, one format.
        /// </summary>
        public static readonly PanelCommands AesCbcDecryptCommand = 
            new PanelCommands(
                AesCbcDecrypt, 
                "Aes Cbc Decrypt ",NetworkCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 23 bit 4.
                        FormatNumber = 1,
                        ByteNumber = 23,
                        BitNumber = 4,
                        Description = "Aes Cbc Decrypt "
                    }

                }					
            ));
        /// <summary>
        /// AesCbcDone code in the NetworkCommands group, one format.
        /// </summary>
        public static readonly PanelCommands AesCbcDoneCommand = 
            new PanelCommands(
                AesCbcDone, 
                "Aes Cbc Done ",NetworkCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 23 bit 5.
                        FormatNumber = 1,
                        ByteNumber = 23,
                        BitNumber = 5,
                        Description = "Aes Cbc Done "
                    }

                }					
            ));
        /// <summary>
        /// AesCbcMonteCarlo code in the NetworkCommands group, one format.
        /// </summary>
        public static readonly PanelCommands AesCbcMonteCarloCommand = 
            new PanelCommands(
                AesCbcMonteCarlo, 
                "Aes Cbc Monte Carlo ",NetworkCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 23 bit 6.
                        FormatNumber = 1,
                        ByteNumber = 23,
                        BitNumber = 6,
                        Description = "Aes Cbc Monte Carlo "
                    }

                }					
            ));
        /// <summary>
        /// TestSubscription code in the AuthenticatedCommands group, one format.
        /// </summary>
        public static readonly PanelCommands TestSubscriptionCommand = 
            new PanelCommands(
                TestSubscription, 
                "Test Subscription ",
                AuthenticatedCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 23 bit 7.
                        FormatNumber = 1,
                        ByteNumber = 23,
                        BitNumber = 7,
                        Description = "Test Subscription "
                    }

                }					
            ));
        /// <summary>
        /// RequestSubscriptions code in the AuthenticatedCommands group; its formats widen in step
        /// with SetSubscriptionsCommand's.
        /// </summary>
        public static readonly PanelCommands RequestSubscriptionsCommand = 
            new PanelCommands(
                RequestSubscriptions, 
                "Request Subscriptions ",
                AuthenticatedCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Format 1 takes byte 23 bit 8, the last bit of byte 23; format 2 sits at
                        // byte 26 bit 7 and format 3 at byte 28 bit 1.
                        FormatNumber = 1,
                        ByteNumber = 23,
                        BitNumber = 8,
                        Description = "Request Subscriptions"
                    },
                    new CommandFormat
                    {
                        FormatNumber = 2,
                        ByteNumber = 26,
                        BitNumber = 7,
                        Description = "With WalkTest and Panel "
                    },
                    new CommandFormat
                    {
                        FormatNumber = 3,
                        ByteNumber = 28,
                        BitNumber = 1,
                        Description = "With Point Ext. State"
                    }

                }					
            ));
        /// <summary>
        /// UpdateRestrictedUserAccess code in the RemoteUserCommands group, one format.
        /// </summary>
        public static readonly PanelCommands UpdateRestrictedUserAccessCommand = 
            new PanelCommands(
                UpdateRestrictedUserAccess, 
                "Update Restricted User Access ",
                RemoteUserCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 24 bit 1.
                        FormatNumber = 1,
                        ByteNumber = 24,
                        BitNumber = 1,
                        Description = "Update Restricted User Access "
                    }

                }					
            ));
        /// <summary>
        /// RequestConfiguredUsers code in the UserCommands group; RequestConfiguredUserNamesCommand
        /// is a separate code.
        /// </summary>
        public static readonly PanelCommands RequestConfiguredUsersCommand = 
            new PanelCommands(
                RequestConfiguredUsers, 
                "Request Configured Users ",UserCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 24 bit 2; bit 3 belongs to RequestPointsStatusExtendedCommand's
                        // second format.
                        FormatNumber = 1,
                        ByteNumber = 24,
                        BitNumber = 2,
                        Description = "Configured Users"
                    }

                }					
            ));
        /// <summary>
        /// ActivateWalkTest code in the NetworkCommands group, apart from
        /// RequestWalkTestStatusCommand, which sits in DeviceCommands.
        /// </summary>
        public static readonly PanelCommands ActivateWalkTestCommand = 
            new PanelCommands(
                ActivateWalkTest, 
                "Activate Walk Test",NetworkCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 24 bit 4.
                        FormatNumber = 1,
                        ByteNumber = 24,
                        BitNumber = 4,
                        Description = "Walk Test"
                    }

                }					
            ));
        /// <summary>
        /// PerformCustomFunction code in the FirmwareCommands group with two formats.
        /// </summary>
        public static readonly PanelCommands PerformCustomFunctionCommand = 
            new PanelCommands(
                PerformCustomFunction, 
                "Perform Custom Function ",FirmwareCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 24 bits 5 and 6; bits 7 and 8 are taken by later formats of
                        // RequestAreaStatusCommand and RequestBypassedPointsCommand.
                        FormatNumber = 1,
                        ByteNumber = 24,
                        BitNumber = 5,
                        Description = "Perform Custom Function "
                    },
                    new CommandFormat
                    {
                        FormatNumber = 2,
                        ByteNumber = 24,
                        BitNumber = 6,
                        Description = "Perform Custom Function Format 2"
                    }

                }					
            ));
        /// <summary>
        /// AuthorizeFirmwareUpdate code in the FirmwareCommands group, one format.
        /// </summary>
        public static readonly PanelCommands AuthorizeFirmwareUpdateCommand = 
            new PanelCommands(
                AuthorizeFirmwareUpdate, 
                "Authorize Firmware Update ",
                FirmwareCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 25 bit 4; bits 1 to 3 and 5 to 6 of byte 25 hold later formats of
                        // other commands.
                        FormatNumber = 1,
                        ByteNumber = 25,
                        BitNumber = 4,
                        Description = "Authorize FirmwareUpdate Update "
                    }

                }					
            ));
        /// <summary>
        /// RequestPanelDiagnostics code in the AuthenticatedCommands group, one format.
        /// </summary>
        public static readonly PanelCommands RequestPanelDiagnosticsCommand = 
            new PanelCommands(
                RequestPanelDiagnostics, 
                "Request Panel Diagnostics",AuthenticatedCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 26 bit 8, the last bit of byte 26, whose other bits hold later
                        // formats of earlier commands.
                        FormatNumber = 1,
                        ByteNumber = 26,
                        BitNumber = 8,
                        Description = "Panel Diagnostics"
                    }

                }					
            ));
        /// <summary>
        /// RequestConfiguredUserNames code in the UserCommands group, one format.
        /// </summary>
        public static readonly PanelCommands RequestConfiguredUserNamesCommand = 
            new PanelCommands(
                RequestConfiguredUserNames, 
                "Request Configured User Names", UserCommands,
               new List<CommandFormat>(new CommandFormat[]
                {
                   new CommandFormat
                    {
                        // Byte 27 bit 1.
                        FormatNumber = 1,
                        ByteNumber = 27,
                        BitNumber = 1,
                        Description = "User Names"
                    }

                }					
            ));
        /// <summary>
        /// The field and code keep the spelling SetupEnginieeringLogRetrieve, so the base receives
        /// that exact name; DeviceCommands group.
        /// </summary>
        public static readonly PanelCommands SetupEnginieeringLogRetrieveCommand = 
            new PanelCommands(
                SetupEnginieeringLogRetrieve, 
                "Setup Enginieering Log Retrieve",DeviceCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 27 bit 2.
                        FormatNumber = 1,
                        ByteNumber = 27,
                        BitNumber = 2,
                        Description = "Setup"
                    }

                }					
            ));
        /// <summary>
        /// The code is written as CommandCodes.GetEngineeringLogChunk because this field has the
        /// same simple name, and inside the class that name binds to the field rather than the
        /// using static import.
        /// </summary>
        public static readonly PanelCommands GetEngineeringLogChunk = 
            new PanelCommands(
                CommandCodes.GetEngineeringLogChunk, 
                "Get Engineering Log Chunk",DeviceCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 27 bit 3.
                        FormatNumber = 1,
                        ByteNumber = 27,
                        BitNumber = 3,
                        Description = "Get Log Chunk"
                    }

                }					
            ));
        /// <summary>
        /// The code member is CardTyoe, so the base receives "CardTyoe" as the name, not the field
        /// name; NetworkCommands group.
        /// </summary>
        public static readonly PanelCommands RequestCardTyoeCommand = 
            new PanelCommands(
                CardTyoe, 
                "Request card type",NetworkCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 27 bit 4.
                        FormatNumber = 1,
                        ByteNumber = 27,
                        BitNumber = 4,
                        Description = "Request card type"
                    }

                }					
            ));
        /// <summary>
        /// SilenceClearBells code in the NetworkCommands group, separate from SilenceBellsCommand
        /// in RequestCommands.
        /// </summary>
        public static readonly PanelCommands SilenceClearBellsCommand = 
            new PanelCommands(
                SilenceClearBells, 
                "Silence and clear bells",NetworkCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 27 bit 5; bits 6 to 8 of byte 27 hold later formats of other
                        // commands.
                        FormatNumber = 1,
                        ByteNumber = 27,
                        BitNumber = 5,
                        Description = "Silence and clear bells"
                    }

                }					
            ));
        /// <summary>
        /// The field name has a leading S, but the code is RequestPanelLanguage, so that is the
        /// name the base receives; AuthenticatedCommands group.
        /// </summary>
        public static readonly PanelCommands SRequestPanelLanguageCommand = 
            new PanelCommands(
                RequestPanelLanguage, 
                "Request panel language",AuthenticatedCommands,
                new List<CommandFormat>(new CommandFormat[]
                {
                    new CommandFormat
                    {
                        // Byte 28 bit 6, after WhatAreYouCommand's formats 4 to 6 at bits 3 to 5.
                        FormatNumber = 1,
                        ByteNumber = 28,
                        BitNumber = 6,
                        Description = "Request panel language"
                    }

                }					
            ));
        /// <summary>
        /// Gets the command code
        /// </summary>
        public CommandCodes CommandCode { get; set; }

        /// <summary>
        /// Gets the description.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets the command command group.
        /// </summary>
        public CommandGroups CommandGroup { get; set; }

        /// <summary>
        /// Gets the List of available Command Formats.
        /// </summary>
        public List<CommandFormat> CommandFormats { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="PanelCommands"/> class.
        /// </summary>
        public PanelCommands()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PanelCommands"/> class.
        /// </summary>
        /// <param name="commandCode">The <see cref="Ixdalin.FeatureBits.CommandCodes"/> command code.</param>
        /// <param name="description">The command description.</param>
        /// <param name="commandGroup">The <see cref="CommandGroups"/> command group.</param>
        /// <param name="commandFormats">The List of available Command Formats.</param>
        internal PanelCommands(CommandCodes commandCode, String description,
            CommandGroups commandGroup, List<CommandFormat> commandFormats)
            : base((int) commandCode, commandCode.ToString())
        {
            // Stored besides the base arguments, so callers get the typed enum back here while the
            // base holds only (int)commandCode and its enum name.
            CommandCode = commandCode;
            // Kept exactly as passed, trailing spaces included, e.g. "Set Door Text " with its
            // final space.
            Description = description;
            // The group is only stored; nothing in this type checks that a code belongs to the
            // group it is given.
            CommandGroup = commandGroup;
            // The list reference is assigned, not copied, so the List built in each field
            // initializer becomes the instance's own list, and since the static fields are
            // readonly only as references, changes through this public setter or the list alter
            // that catalogue entry for every user.
            CommandFormats = commandFormats;
        }
    }
}
