#pragma warning disable 1591

namespace AndroidRSC
{
	/// <summary>
	/// The app's resource ids, one for each resource under Resources/, in the shape of a Xamarin designer file.
	/// </summary>
	public partial class Resource
	{
		static Resource()
		{
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}

		public Resource()
		{
		}

		public partial class Attribute
		{
			private Attribute()
			{
			}
		}

		public partial class Drawable
		{
			public const int actionbar_back = 0x7F020000;
			public const int appBarBackArrow = 0x7F020001;
			public const int back = 0x7F020002;
			public const int baseline_arrow_back_black_48dp = 0x7F020003;
			public const int check = 0x7F020004;
			public const int ic_info = 0x7F020005;
			public const int ic_launcher = 0x7F020006;
			public const int ic_lock_danger_white_96dp = 0x7F020007;
			public const int ic_lock_open_white_96dp = 0x7F020008;
			public const int ic_lock_outline_white_96dp = 0x7F020009;
			public const int ic_lock_warning_white_96dp = 0x7F02000A;
			public const int ic_lock_white_96dp = 0x7F02000B;
			public const int icon_new = 0x7F02000C;
			public const int nav_back = 0x7F02000D;
			public const int notif_top_arrow_base = 0x7F02000E;
			public const int output_off = 0x7F02000F;
			public const int output_on = 0x7F020010;
			public const int panella_icon = 0x7F020011;
			public const int plug_connect_icon = 0x7F020012;
			public const int plug_disconnect_icon = 0x7F020013;
			public const int smartphone_icon = 0x7F020014;

			private Drawable()
			{
			}
		}

		public partial class Layout
		{
			public const int aboutapp_layout = 0x7F030000;
			public const int AboutScreen = 0x7F030001;
			public const int activity_device_management = 0x7F030002;
			public const int AlarmEventListRow = 0x7F030003;
			public const int AreaListRow = 0x7F030004;
			public const int arming_areas_layout = 0x7F030005;
			public const int ConnectionManagement = 0x7F030006;
			public const int disconnect_layout = 0x7F030007;
			public const int disconneted_layout = 0x7F030008;
			public const int DoorListRow = 0x7F030009;
			public const int FaultListRowHeading = 0x7F03000A;
			public const int FaultListRowItem = 0x7F03000B;
			public const int FaultListRowSystem = 0x7F03000C;
			public const int fragment_area_points = 0x7F03000D;
			public const int fragment_security = 0x7F03000E;
			public const int idle_timeout = 0x7F03000F;
			public const int login = 0x7F030010;
			public const int NavigationDrawListRow = 0x7F030011;
			public const int OutputListRow = 0x7F030012;
			public const int panelListRow = 0x7F030013;
			public const int push_notification = 0x7F030014;
			public const int reset_password = 0x7F030015;
			public const int SessionLogListRow = 0x7F030016;
			public const int system_info_layout = 0x7F030017;
			public const int ZonesListRow = 0x7F030018;
			public const int connected_layout = 0x7F030019;
			public const int options_dialog = 0x7F03001A;
			public const int fragment_history = 0x7F03001B;
			public const int HistoryListRow = 0x7F03001C;
			public const int user_registration = 0x7F03001D;
			public const int legal_notices = 0x7F03001E;
			public const int add_device = 0x7F03001F;
			public const int edit_device = 0x7F030020;
			public const int user_settings = 0x7F030021;
			public const int edit_connection = 0x7F030022;

			private Layout()
			{
			}
		}

		public partial class Array
		{
			public const int pinpoint_zone_filter = 0x7F040000;

			private Array()
			{
			}
		}

		public partial class Color
		{
			private Color()
			{
			}
		}

		public partial class Dimension
		{
			private Dimension()
			{
			}
		}

		public partial class Id
		{
			public const int about_contact_details_company = 0x7F070000;
			public const int about_copyright = 0x7F070001;
			public const int about_license = 0x7F070002;
			public const int about_version_number = 0x7F070003;
			public const int accountEmailAddress = 0x7F070004;
			public const int accountPassword = 0x7F070005;
			public const int alarmEventPriorityCount = 0x7F070006;
			public const int alarmEventPriorityName = 0x7F070007;
			public const int area_detail_link = 0x7F070008;
			public const int areaAlarmImageView = 0x7F070009;
			public const int areaNameTextView = 0x7F07000A;
			public const int areaNumberTextView = 0x7F07000B;
			public const int areaStateTextView = 0x7F07000C;
			public const int areaSubstateTextView = 0x7F07000D;
			public const int btnAdvanced = 0x7F07000E;
			public const int btnViewDetails = 0x7F07000F;
			public const int button_panicalarm = 0x7F070010;
			public const int Button_Settings = 0x7F070011;
			public const int checkImage = 0x7F070012;
			public const int connectButton = 0x7F070013;
			public const int currentDeviceInfoLayout = 0x7F070014;
			public const int datetime = 0x7F070015;
			public const int device_name = 0x7F070016;
			public const int device_number = 0x7F070017;
			public const int deviceListButton = 0x7F070018;
			public const int deviceListFloatingActionBtn = 0x7F070019;
			public const int deviceListScreenDevices = 0x7F07001A;
			public const int deviceName = 0x7F07001B;
			public const int deviceTypeImageView = 0x7F07001C;
			public const int doorNameTextView = 0x7F07001D;
			public const int doorNumberTextView = 0x7F07001E;
			public const int doorStateTextView = 0x7F07001F;
			public const int emailAddress = 0x7F070020;
			public const int eventType = 0x7F070021;
			public const int fault_heading_name = 0x7F070022;
			public const int idleTimeout_RadioGroup = 0x7F070023;
			public const int imageView_message = 0x7F070024;
			public const int imageView_panelName = 0x7F070025;
			public const int imageView_UID = 0x7F070026;
			public const int lastConnectedText = 0x7F070027;
			public const int ListView_Areas = 0x7F070028;
			public const int loginButton = 0x7F070029;
			public const int menu_about = 0x7F07002A;
			public const int menu_LegalNotices = 0x7F07002B;
			public const int menu_user_settings = 0x7F07002C;
			public const int menu_ViewLegalNotices = 0x7F07002D;
			public const int navListRowCounter = 0x7F07002E;
			public const int navListRowImage = 0x7F07002F;
			public const int no_points_text_view = 0x7F070030;
			public const int outputNameTextView = 0x7F070031;
			public const int outputNumberTextView = 0x7F070032;
			public const int outputStateImageView = 0x7F070033;
			public const int panel_sysinfo = 0x7F070034;
			public const int panelCeeId = 0x7F070035;
			public const int panelName = 0x7F070036;
			public const int registerUser = 0x7F070037;
			public const int rememberMeCheckBox = 0x7F070038;
			public const int resetPassword = 0x7F070039;
			public const int resetPasswordButton = 0x7F07003A;
			public const int scrnRemoteDevices = 0x7F07003B;
			public const int security_area_arm = 0x7F07003C;
			public const int SendDateTime_button = 0x7F07003D;
			public const int SendDateTime_prompt = 0x7F07003E;
			public const int serialNumber = 0x7F07003F;
			public const int spinner = 0x7F070040;
			public const int system_name = 0x7F070041;
			public const int TextView_About_Copyright = 0x7F070042;
			public const int TextView_About_Header = 0x7F070043;
			public const int TextView_About_Legal = 0x7F070044;
			public const int TextView_About_Version = 0x7F070045;
			public const int TextView_Arming_Areas_Empty = 0x7F070046;
			public const int TextView_ElapsedTime = 0x7F070047;
			public const int toolbar = 0x7F070048;
			public const int txtReadyStatus = 0x7F070049;
			public const int txtStatus = 0x7F07004A;
			public const int userPin = 0x7F07004B;
			public const int zoneNameTextView = 0x7F07004C;
			public const int zoneNumberTextView = 0x7F07004D;
			public const int zones_listview = 0x7F07004E;
			public const int zoneStateTextView = 0x7F07004F;
			public const int navigationDrawer = 0x7F070050;
			public const int content_frame = 0x7F070051;
			public const int optionsList = 0x7F070052;
			public const int history_listview = 0x7F070053;
			public const int no_history_text_view = 0x7F070054;
			public const int historyTime = 0x7F070055;
			public const int historyMessage = 0x7F070056;
			public const int registrationEmail = 0x7F070057;
			public const int registrationPassword = 0x7F070058;
			public const int registrationButton = 0x7F070059;
			public const int legalNoticesText = 0x7F07005A;
			public const int deviceUidText = 0x7F07005B;
			public const int deviceNameText = 0x7F07005C;
			public const int addDeviceButton = 0x7F07005D;
			public const int saveDeviceButton = 0x7F07005E;
			public const int idleTimeoutText = 0x7F07005F;
			public const int alarmEventsCheckBox = 0x7F070060;
			public const int systemEventsCheckBox = 0x7F070061;
			public const int armingEventsCheckBox = 0x7F070062;
			public const int connectionNameText = 0x7F070063;
			public const int connectionAddressText = 0x7F070064;
			public const int connectionPortText = 0x7F070065;
			public const int saveConnectionButton = 0x7F070066;

			private Id()
			{
			}
		}

		public partial class Menu
		{
			public const int disconnected = 0x7F080000;
			public const int LoginActionBarMenu = 0x7F080001;

			private Menu()
			{
			}
		}

		public partial class Plurals
		{
			public const int account_locked_out_duration_message = 0x7F090000;
			public const int event_summary_number_of_event_plurals = 0x7F090001;
			public const int idle_screen_idle_timer_choice = 0x7F090002;
			public const int waitToDisconectPlurals = 0x7F090003;

			private Plurals()
			{
			}
		}

		public partial class String
		{
			public const int about_contact_details_company = 0x7F0A0000;
			public const int about_copyright = 0x7F0A0001;
			public const int AboutApp = 0x7F0A0002;
			public const int AboutCopyright = 0x7F0A0003;
			public const int AboutHeader = 0x7F0A0004;
			public const int account_locked_out = 0x7F0A0005;
			public const int AccountExistsButIsLockedOut = 0x7F0A0006;
			public const int AccountLockedOut = 0x7F0A0007;
			public const int advanced = 0x7F0A0008;
			public const int Alarm = 0x7F0A0009;
			public const int AlarmEvent = 0x7F0A000A;
			public const int AlarmMemory = 0x7F0A000B;
			public const int AlarmMemoryAndTrouble = 0x7F0A000C;
			public const int AlarmOutputWarmup = 0x7F0A000D;
			public const int Alarms = 0x7F0A000E;
			public const int alert_cancel_text = 0x7F0A000F;
			public const int alert_ok_text = 0x7F0A0010;
			public const int AppidError = 0x7F0A0011;
			public const int application_version = 0x7F0A0012;
			public const int ApplicationName = 0x7F0A0013;
			public const int AreaAlarm = 0x7F0A0014;
			public const int AreaListItemTitle = 0x7F0A0015;
			public const int AreaStatusChanges = 0x7F0A0016;
			public const int Armed = 0x7F0A0017;
			public const int ArmedAway = 0x7F0A0018;
			public const int ArmedNoFaults = 0x7F0A0019;
			public const int ArmedStay = 0x7F0A001A;
			public const int ArmedWithFaults = 0x7F0A001B;
			public const int ArmEvents = 0x7F0A001C;
			public const int ArmingDisarming = 0x7F0A001D;
			public const int ArmingEvent = 0x7F0A001E;
			public const int ArmText = 0x7F0A001F;
			public const int authenticating_user = 0x7F0A0020;
			public const int Auxillary1 = 0x7F0A0021;
			public const int BadRequest = 0x7F0A0022;
			public const int BlackBlock = 0x7F0A0023;
			public const int Burglary = 0x7F0A0024;
			public const int Bypass = 0x7F0A0025;
			public const int Bypassed = 0x7F0A0026;
			public const int cancel = 0x7F0A0027;
			public const int CommandFailed = 0x7F0A0028;
			public const int connect = 0x7F0A0029;
			public const int connecting_to_panel = 0x7F0A002A;
			public const int connecting_wait = 0x7F0A002B;
			public const int connection_failed_service_unavailable = 0x7F0A002C;
			public const int connection_failed_service_unavailable_password = 0x7F0A002D;
			public const int connection_failed_service_unavailable_pdl = 0x7F0A002E;
			public const int connection_failed_title = 0x7F0A002F;
			public const int connection_lost_title = 0x7F0A0030;
			public const int ConnectionFailed = 0x7F0A0031;
			public const int ConnectionFailure = 0x7F0A0032;
			public const int Connectivity = 0x7F0A0033;
			public const int DataError = 0x7F0A0034;
			public const int default_notification_channel_id = 0x7F0A0035;
			public const int deleteDeviceMessageWithArgument = 0x7F0A0036;
			public const int deleteDeviceTitle = 0x7F0A0037;
			public const int DeviceIdentifierAlreadyExists = 0x7F0A0038;
			public const int deviceListScreenActivityTitle = 0x7F0A0039;
			public const int DeviceNotFound = 0x7F0A003A;
			public const int dialogButtonPositiveText = 0x7F0A003B;
			public const int Disabled = 0x7F0A003C;
			public const int Disarmed = 0x7F0A003D;
			public const int DisarmedAlarms = 0x7F0A003E;
			public const int Disarming = 0x7F0A003F;
			public const int DisarmText = 0x7F0A0040;
			public const int Disconnect = 0x7F0A0041;
			public const int disconnected_back_warning = 0x7F0A0042;
			public const int DismissText = 0x7F0A0043;
			public const int email_hint = 0x7F0A0044;
			public const int Entry = 0x7F0A0045;
			public const int EntryDelay = 0x7F0A0046;
			public const int errorGettingUserDevices = 0x7F0A0047;
			public const int errorSavingDevice = 0x7F0A0048;
			public const int establishing_connection = 0x7F0A0049;
			public const int EventMessage_00_0000 = 0x7F0A004A;
			public const int EventMessage_00_0001 = 0x7F0A004B;
			public const int EventMessage_00_0002 = 0x7F0A004C;
			public const int EventMessage_00_0003 = 0x7F0A004D;
			public const int EventMessage_00_0004 = 0x7F0A004E;
			public const int EventMessage_00_0005 = 0x7F0A004F;
			public const int EventMessage_00_0006 = 0x7F0A0050;
			public const int EventMessage_00_0007 = 0x7F0A0051;
			public const int EventMessage_00_0008 = 0x7F0A0052;
			public const int EventMessage_00_0009 = 0x7F0A0053;
			public const int EventMessage_00_0010 = 0x7F0A0054;
			public const int EventMessage_00_0011_Installer = 0x7F0A0055;
			public const int EventMessage_00_0011_KeySwitch = 0x7F0A0056;
			public const int EventMessage_00_0011_QuickArm = 0x7F0A0057;
			public const int EventMessage_00_0011_Remote = 0x7F0A0058;
			public const int EventMessage_00_0011_RPC = 0x7F0A0059;
			public const int EventMessage_00_0011_User = 0x7F0A005A;
			public const int EventMessage_00_0012_Installer = 0x7F0A005B;
			public const int EventMessage_00_0012_KeySwitch = 0x7F0A005C;
			public const int EventMessage_00_0012_QuickArm = 0x7F0A005D;
			public const int EventMessage_00_0012_Remote = 0x7F0A005E;
			public const int EventMessage_00_0012_RPC = 0x7F0A005F;
			public const int EventMessage_00_0012_User = 0x7F0A0060;
			public const int EventMessage_00_0013_Installer = 0x7F0A0061;
			public const int EventMessage_00_0013_KeySwitch = 0x7F0A0062;
			public const int EventMessage_00_0013_QuickArm = 0x7F0A0063;
			public const int EventMessage_00_0013_Remote = 0x7F0A0064;
			public const int EventMessage_00_0013_RPC = 0x7F0A0065;
			public const int EventMessage_00_0013_User = 0x7F0A0066;
			public const int EventMessage_00_0014_Installer = 0x7F0A0067;
			public const int EventMessage_00_0014_KeySwitch = 0x7F0A0068;
			public const int EventMessage_00_0014_QuickArm = 0x7F0A0069;
			public const int EventMessage_00_0014_Remote = 0x7F0A006A;
			public const int EventMessage_00_0014_RPC = 0x7F0A006B;
			public const int EventMessage_00_0014_User = 0x7F0A006C;
			public const int EventMessage_00_0015 = 0x7F0A006D;
			public const int EventMessage_00_0016 = 0x7F0A006E;
			public const int EventMessage_00_0017 = 0x7F0A006F;
			public const int EventMessage_00_0018 = 0x7F0A0070;
			public const int EventMessage_00_0019 = 0x7F0A0071;
			public const int EventMessage_00_0020 = 0x7F0A0072;
			public const int EventMessage_00_0021 = 0x7F0A0073;
			public const int EventMessage_00_0022 = 0x7F0A0074;
			public const int EventMessage_00_0023 = 0x7F0A0075;
			public const int EventMessage_00_0024 = 0x7F0A0076;
			public const int EventMessage_00_0025 = 0x7F0A0077;
			public const int EventMessage_00_0026_Auto = 0x7F0A0078;
			public const int EventMessage_00_0026_Manual = 0x7F0A0079;
			public const int EventMessage_00_0027 = 0x7F0A007A;
			public const int EventMessage_00_0028 = 0x7F0A007B;
			public const int EventMessage_00_0029 = 0x7F0A007C;
			public const int EventMessage_00_0030_InputModule = 0x7F0A007D;
			public const int EventMessage_00_0030_IpModule = 0x7F0A007E;
			public const int EventMessage_00_0030_Keypad = 0x7F0A007F;
			public const int EventMessage_00_0030_RelayOutputModule = 0x7F0A0080;
			public const int EventMessage_00_0030_Unknown = 0x7F0A0081;
			public const int EventMessage_00_0031_InputModule = 0x7F0A0082;
			public const int EventMessage_00_0031_IpModule = 0x7F0A0083;
			public const int EventMessage_00_0031_Keypad = 0x7F0A0084;
			public const int EventMessage_00_0031_RelayOutputModule = 0x7F0A0085;
			public const int EventMessage_00_0031_Unknown = 0x7F0A0086;
			public const int EventMessage_00_0032_InputModule = 0x7F0A0087;
			public const int EventMessage_00_0032_Keypad = 0x7F0A0088;
			public const int EventMessage_00_0032_OnboardTamper = 0x7F0A0089;
			public const int EventMessage_00_0032_Unknown = 0x7F0A008A;
			public const int EventMessage_00_0033_InputModule = 0x7F0A008B;
			public const int EventMessage_00_0033_Keypad = 0x7F0A008C;
			public const int EventMessage_00_0033_OnboardTamper = 0x7F0A008D;
			public const int EventMessage_00_0033_Unknown = 0x7F0A008E;
			public const int EventMessage_00_0034 = 0x7F0A008F;
			public const int EventMessage_00_0035 = 0x7F0A0090;
			public const int EventMessage_00_0036 = 0x7F0A0091;
			public const int EventMessage_00_0037 = 0x7F0A0092;
			public const int EventMessage_00_0038 = 0x7F0A0093;
			public const int EventMessage_00_0039 = 0x7F0A0094;
			public const int EventMessage_00_0040 = 0x7F0A0095;
			public const int EventMessage_00_0041 = 0x7F0A0096;
			public const int EventMessage_00_0042 = 0x7F0A0097;
			public const int EventMessage_00_0043 = 0x7F0A0098;
			public const int EventMessage_00_0044 = 0x7F0A0099;
			public const int EventMessage_00_0045 = 0x7F0A009A;
			public const int EventMessage_00_0046 = 0x7F0A009B;
			public const int EventMessage_00_0047 = 0x7F0A009C;
			public const int EventMessage_00_0048 = 0x7F0A009D;
			public const int EventMessage_00_0049 = 0x7F0A009E;
			public const int EventMessage_00_0050 = 0x7F0A009F;
			public const int EventMessage_00_0051 = 0x7F0A00A0;
			public const int EventMessage_00_0052 = 0x7F0A00A1;
			public const int EventMessage_00_0053 = 0x7F0A00A2;
			public const int EventMessage_00_0054 = 0x7F0A00A3;
			public const int EventMessage_00_0055 = 0x7F0A00A4;
			public const int EventMessage_00_0056 = 0x7F0A00A5;
			public const int EventMessage_00_0057 = 0x7F0A00A6;
			public const int EventMessage_00_0058 = 0x7F0A00A7;
			public const int EventMessage_00_0059 = 0x7F0A00A8;
			public const int EventMessage_00_0060 = 0x7F0A00A9;
			public const int EventMessage_00_0061 = 0x7F0A00AA;
			public const int EventMessage_00_0062 = 0x7F0A00AB;
			public const int EventMessage_00_0062_MODULE1 = 0x7F0A00AC;
			public const int EventMessage_00_0062_MODULE2 = 0x7F0A00AD;
			public const int EventMessage_00_0063 = 0x7F0A00AE;
			public const int EventMessage_00_0063_MODULE1 = 0x7F0A00AF;
			public const int EventMessage_00_0063_MODULE2 = 0x7F0A00B0;
			public const int EventMessage_00_0064 = 0x7F0A00B1;
			public const int EventMessage_00_0065 = 0x7F0A00B2;
			public const int EventMessage_00_0066 = 0x7F0A00B3;
			public const int EventMessage_00_0067 = 0x7F0A00B4;
			public const int EventMessage_00_0068 = 0x7F0A00B5;
			public const int EventMessage_00_0069 = 0x7F0A00B6;
			public const int EventMessage_00_0070 = 0x7F0A00B7;
			public const int EventMessage_00_0071 = 0x7F0A00B8;
			public const int EventMessage_00_0072 = 0x7F0A00B9;
			public const int EventMessage_00_0073 = 0x7F0A00BA;
			public const int EventMessage_00_0074 = 0x7F0A00BB;
			public const int EventMessage_00_0075 = 0x7F0A00BC;
			public const int EventMessage_00_0076 = 0x7F0A00BD;
			public const int EventMessage_00_0077 = 0x7F0A00BE;
			public const int EventMessage_00_0078_RfRepeater = 0x7F0A00BF;
			public const int EventMessage_00_0078_RfZone = 0x7F0A00C0;
			public const int EventMessage_00_0078_Unknown = 0x7F0A00C1;
			public const int EventMessage_00_0078_User = 0x7F0A00C2;
			public const int EventMessage_00_0079_RfRepeater = 0x7F0A00C3;
			public const int EventMessage_00_0079_RfZone = 0x7F0A00C4;
			public const int EventMessage_00_0079_Unknown = 0x7F0A00C5;
			public const int EventMessage_00_0079_User = 0x7F0A00C6;
			public const int EventMessage_00_0080 = 0x7F0A00C7;
			public const int EventMessage_00_0081 = 0x7F0A00C8;
			public const int EventMessage_00_0082 = 0x7F0A00C9;
			public const int EventMessage_00_0083 = 0x7F0A00CA;
			public const int EventMessage_00_0084 = 0x7F0A00CB;
			public const int EventMessage_00_0085 = 0x7F0A00CC;
			public const int EventMessage_00_0086 = 0x7F0A00CD;
			public const int EventMessage_00_0087 = 0x7F0A00CE;
			public const int EventMessage_00_0088 = 0x7F0A00CF;
			public const int EventMessage_00_0089 = 0x7F0A00D0;
			public const int EventMessage_00_0090 = 0x7F0A00D1;
			public const int EventMessage_00_0091 = 0x7F0A00D2;
			public const int EventMessage_00_0092 = 0x7F0A00D3;
			public const int EventMessage_00_0093 = 0x7F0A00D4;
			public const int EventMessage_00_0094 = 0x7F0A00D5;
			public const int EventMessage_00_0095 = 0x7F0A00D6;
			public const int EventMessage_00_0096 = 0x7F0A00D7;
			public const int EventMessage_00_0097 = 0x7F0A00D8;
			public const int EventMessage_00_0098 = 0x7F0A00D9;
			public const int EventMessage_00_0099 = 0x7F0A00DA;
			public const int EventMessage_00_0100 = 0x7F0A00DB;
			public const int EventMessage_00_0101 = 0x7F0A00DC;
			public const int EventMessage_00_0102 = 0x7F0A00DD;
			public const int EventMessage_00_0103 = 0x7F0A00DE;
			public const int EventMessage_00_0104 = 0x7F0A00DF;
			public const int EventMessage_00_0105 = 0x7F0A00E0;
			public const int EventMessage_00_0105_MODULE1 = 0x7F0A00E1;
			public const int EventMessage_00_0105_MODULE2 = 0x7F0A00E2;
			public const int EventMessage_00_0106 = 0x7F0A00E3;
			public const int EventMessage_00_0106_MODULE1 = 0x7F0A00E4;
			public const int EventMessage_00_0106_MODULE2 = 0x7F0A00E5;
			public const int EventMessage_00_0107 = 0x7F0A00E6;
			public const int EventMessage_00_0107_MODULE1 = 0x7F0A00E7;
			public const int EventMessage_00_0107_MODULE2 = 0x7F0A00E8;
			public const int EventMessage_00_0108 = 0x7F0A00E9;
			public const int EventMessage_00_0108_MODULE1 = 0x7F0A00EA;
			public const int EventMessage_00_0108_MODULE2 = 0x7F0A00EB;
			public const int EventMessage_00_0109 = 0x7F0A00EC;
			public const int EventMessage_00_0109_MODULE1 = 0x7F0A00ED;
			public const int EventMessage_00_0109_MODULE2 = 0x7F0A00EE;
			public const int EventMessage_00_0110 = 0x7F0A00EF;
			public const int EventMessage_00_0111 = 0x7F0A00F0;
			public const int EventMessage_01_0000 = 0x7F0A00F1;
			public const int EventMessage_01_0001 = 0x7F0A00F2;
			public const int EventMessage_01_0002 = 0x7F0A00F3;
			public const int EventMessage_01_0003 = 0x7F0A00F4;
			public const int EventMessage_01_0004 = 0x7F0A00F5;
			public const int EventMessage_01_0005 = 0x7F0A00F6;
			public const int EventMessage_01_0006 = 0x7F0A00F7;
			public const int EventMessage_01_0007 = 0x7F0A00F8;
			public const int EventMessage_01_0008 = 0x7F0A00F9;
			public const int EventMessage_01_0009 = 0x7F0A00FA;
			public const int EventMessage_01_0010 = 0x7F0A00FB;
			public const int EventMessage_01_0011 = 0x7F0A00FC;
			public const int EventMessage_01_0012 = 0x7F0A00FD;
			public const int EventMessage_01_0013 = 0x7F0A00FE;
			public const int EventMessage_01_0014 = 0x7F0A00FF;
			public const int EventMessage_01_0015 = 0x7F0A0100;
			public const int EventMessage_01_0016 = 0x7F0A0101;
			public const int EventMessage_01_0017 = 0x7F0A0102;
			public const int EventMessage_01_0018 = 0x7F0A0103;
			public const int EventMessage_01_0019 = 0x7F0A0104;
			public const int EventMessage_01_0020 = 0x7F0A0105;
			public const int EventMessage_01_0021 = 0x7F0A0106;
			public const int EventMessage_01_0022 = 0x7F0A0107;
			public const int EventMessage_01_0023 = 0x7F0A0108;
			public const int EventMessage_01_0024 = 0x7F0A0109;
			public const int EventMessage_01_0025 = 0x7F0A010A;
			public const int EventMessage_01_0026 = 0x7F0A010B;
			public const int EventMessage_01_0027 = 0x7F0A010C;
			public const int EventMessage_01_0028 = 0x7F0A010D;
			public const int EventMessage_01_0029 = 0x7F0A010E;
			public const int EventMessage_01_0030 = 0x7F0A010F;
			public const int EventMessage_01_0031 = 0x7F0A0110;
			public const int EventMessage_01_0032 = 0x7F0A0111;
			public const int EventMessage_01_0033 = 0x7F0A0112;
			public const int EventMessage_01_0034 = 0x7F0A0113;
			public const int EventMessage_01_0035 = 0x7F0A0114;
			public const int EventMessage_01_0036 = 0x7F0A0115;
			public const int EventMessage_01_0037 = 0x7F0A0116;
			public const int EventMessage_01_0038 = 0x7F0A0117;
			public const int EventMessage_01_0039 = 0x7F0A0118;
			public const int EventMessage_01_0040 = 0x7F0A0119;
			public const int EventMessage_01_0041 = 0x7F0A011A;
			public const int EventMessage_01_0042 = 0x7F0A011B;
			public const int EventMessage_01_0043 = 0x7F0A011C;
			public const int EventMessage_01_0044 = 0x7F0A011D;
			public const int EventMessage_01_0045 = 0x7F0A011E;
			public const int EventMessage_01_0046 = 0x7F0A011F;
			public const int EventMessage_01_0047_ALink = 0x7F0A0120;
			public const int EventMessage_01_0047_ALink_NoArea = 0x7F0A0121;
			public const int EventMessage_01_0047_Installer = 0x7F0A0122;
			public const int EventMessage_01_0047_Installer_NoArea = 0x7F0A0123;
			public const int EventMessage_01_0047_PowerUp = 0x7F0A0124;
			public const int EventMessage_01_0047_PowerUp_NoArea = 0x7F0A0125;
			public const int EventMessage_01_0047_Quick = 0x7F0A0126;
			public const int EventMessage_01_0047_Quick_NoArea = 0x7F0A0127;
			public const int EventMessage_01_0047_Schedule = 0x7F0A0128;
			public const int EventMessage_01_0047_Schedule_NoArea = 0x7F0A0129;
			public const int EventMessage_01_0047_Telephone = 0x7F0A012A;
			public const int EventMessage_01_0047_Telephone_NoArea = 0x7F0A012B;
			public const int EventMessage_01_0047_Unknown = 0x7F0A012C;
			public const int EventMessage_01_0047_Unknown_NoArea = 0x7F0A012D;
			public const int EventMessage_01_0047_User = 0x7F0A012E;
			public const int EventMessage_01_0047_User_NoArea = 0x7F0A012F;
			public const int EventMessage_01_0048_ALink = 0x7F0A0130;
			public const int EventMessage_01_0048_ALink_NoArea = 0x7F0A0131;
			public const int EventMessage_01_0048_Installer = 0x7F0A0132;
			public const int EventMessage_01_0048_Installer_NoArea = 0x7F0A0133;
			public const int EventMessage_01_0048_PowerUp = 0x7F0A0134;
			public const int EventMessage_01_0048_PowerUp_NoArea = 0x7F0A0135;
			public const int EventMessage_01_0048_Quick = 0x7F0A0136;
			public const int EventMessage_01_0048_Quick_NoArea = 0x7F0A0137;
			public const int EventMessage_01_0048_Schedule = 0x7F0A0138;
			public const int EventMessage_01_0048_Schedule_NoArea = 0x7F0A0139;
			public const int EventMessage_01_0048_Telephone = 0x7F0A013A;
			public const int EventMessage_01_0048_Telephone_NoArea = 0x7F0A013B;
			public const int EventMessage_01_0048_Unknown = 0x7F0A013C;
			public const int EventMessage_01_0048_Unknown_NoArea = 0x7F0A013D;
			public const int EventMessage_01_0048_User = 0x7F0A013E;
			public const int EventMessage_01_0048_User_NoArea = 0x7F0A013F;
			public const int EventMessage_01_0049_ALink = 0x7F0A0140;
			public const int EventMessage_01_0049_ALink_NoArea = 0x7F0A0141;
			public const int EventMessage_01_0049_Installer = 0x7F0A0142;
			public const int EventMessage_01_0049_Installer_NoArea = 0x7F0A0143;
			public const int EventMessage_01_0049_PowerUp = 0x7F0A0144;
			public const int EventMessage_01_0049_PowerUp_NoArea = 0x7F0A0145;
			public const int EventMessage_01_0049_Quick = 0x7F0A0146;
			public const int EventMessage_01_0049_Quick_NoArea = 0x7F0A0147;
			public const int EventMessage_01_0049_Schedule = 0x7F0A0148;
			public const int EventMessage_01_0049_Schedule_NoArea = 0x7F0A0149;
			public const int EventMessage_01_0049_Telephone = 0x7F0A014A;
			public const int EventMessage_01_0049_Telephone_NoArea = 0x7F0A014B;
			public const int EventMessage_01_0049_Unknown = 0x7F0A014C;
			public const int EventMessage_01_0049_Unknown_NoArea = 0x7F0A014D;
			public const int EventMessage_01_0049_User = 0x7F0A014E;
			public const int EventMessage_01_0049_User_NoArea = 0x7F0A014F;
			public const int EventMessage_01_0050_ALink = 0x7F0A0150;
			public const int EventMessage_01_0050_ALink_NoArea = 0x7F0A0151;
			public const int EventMessage_01_0050_Installer = 0x7F0A0152;
			public const int EventMessage_01_0050_Installer_NoArea = 0x7F0A0153;
			public const int EventMessage_01_0050_PowerUp = 0x7F0A0154;
			public const int EventMessage_01_0050_PowerUp_NoArea = 0x7F0A0155;
			public const int EventMessage_01_0050_Quick = 0x7F0A0156;
			public const int EventMessage_01_0050_Quick_NoArea = 0x7F0A0157;
			public const int EventMessage_01_0050_Schedule = 0x7F0A0158;
			public const int EventMessage_01_0050_Schedule_NoArea = 0x7F0A0159;
			public const int EventMessage_01_0050_Telephone = 0x7F0A015A;
			public const int EventMessage_01_0050_Telephone_NoArea = 0x7F0A015B;
			public const int EventMessage_01_0050_Unknown = 0x7F0A015C;
			public const int EventMessage_01_0050_Unknown_NoArea = 0x7F0A015D;
			public const int EventMessage_01_0050_User = 0x7F0A015E;
			public const int EventMessage_01_0050_User_NoArea = 0x7F0A015F;
			public const int EventMessage_01_0051 = 0x7F0A0160;
			public const int EventMessage_01_0051_NoArea = 0x7F0A0161;
			public const int EventMessage_01_0052 = 0x7F0A0162;
			public const int EventMessage_01_0052_NoArea = 0x7F0A0163;
			public const int EventMessage_01_0053 = 0x7F0A0164;
			public const int EventMessage_01_0053_NoArea = 0x7F0A0165;
			public const int EventMessage_01_0054_ALink = 0x7F0A0166;
			public const int EventMessage_01_0054_ALink_NoArea = 0x7F0A0167;
			public const int EventMessage_01_0054_Installer = 0x7F0A0168;
			public const int EventMessage_01_0054_Installer_NoArea = 0x7F0A0169;
			public const int EventMessage_01_0054_PowerUp = 0x7F0A016A;
			public const int EventMessage_01_0054_PowerUp_NoArea = 0x7F0A016B;
			public const int EventMessage_01_0054_Quick = 0x7F0A016C;
			public const int EventMessage_01_0054_Quick_NoArea = 0x7F0A016D;
			public const int EventMessage_01_0054_Schedule = 0x7F0A016E;
			public const int EventMessage_01_0054_Schedule_NoArea = 0x7F0A016F;
			public const int EventMessage_01_0054_Telephone = 0x7F0A0170;
			public const int EventMessage_01_0054_Telephone_NoArea = 0x7F0A0171;
			public const int EventMessage_01_0054_Unknown = 0x7F0A0172;
			public const int EventMessage_01_0054_Unknown_NoArea = 0x7F0A0173;
			public const int EventMessage_01_0054_User = 0x7F0A0174;
			public const int EventMessage_01_0054_User_NoArea = 0x7F0A0175;
			public const int EventMessage_01_0055_ALink = 0x7F0A0176;
			public const int EventMessage_01_0055_ALink_NoArea = 0x7F0A0177;
			public const int EventMessage_01_0055_Installer = 0x7F0A0178;
			public const int EventMessage_01_0055_Installer_NoArea = 0x7F0A0179;
			public const int EventMessage_01_0055_PowerUp = 0x7F0A017A;
			public const int EventMessage_01_0055_PowerUp_NoArea = 0x7F0A017B;
			public const int EventMessage_01_0055_Quick = 0x7F0A017C;
			public const int EventMessage_01_0055_Quick_NoArea = 0x7F0A017D;
			public const int EventMessage_01_0055_Schedule = 0x7F0A017E;
			public const int EventMessage_01_0055_Schedule_NoArea = 0x7F0A017F;
			public const int EventMessage_01_0055_Telephone = 0x7F0A0180;
			public const int EventMessage_01_0055_Telephone_NoArea = 0x7F0A0181;
			public const int EventMessage_01_0055_Unknown = 0x7F0A0182;
			public const int EventMessage_01_0055_Unknown_NoArea = 0x7F0A0183;
			public const int EventMessage_01_0055_User = 0x7F0A0184;
			public const int EventMessage_01_0055_User_NoArea = 0x7F0A0185;
			public const int EventMessage_01_0056_ALink = 0x7F0A0186;
			public const int EventMessage_01_0056_ALink_NoArea = 0x7F0A0187;
			public const int EventMessage_01_0056_Installer = 0x7F0A0188;
			public const int EventMessage_01_0056_Installer_NoArea = 0x7F0A0189;
			public const int EventMessage_01_0056_PowerUp = 0x7F0A018A;
			public const int EventMessage_01_0056_PowerUp_NoArea = 0x7F0A018B;
			public const int EventMessage_01_0056_Quick = 0x7F0A018C;
			public const int EventMessage_01_0056_Quick_NoArea = 0x7F0A018D;
			public const int EventMessage_01_0056_Schedule = 0x7F0A018E;
			public const int EventMessage_01_0056_Schedule_NoArea = 0x7F0A018F;
			public const int EventMessage_01_0056_Telephone = 0x7F0A0190;
			public const int EventMessage_01_0056_Telephone_NoArea = 0x7F0A0191;
			public const int EventMessage_01_0056_Unknown = 0x7F0A0192;
			public const int EventMessage_01_0056_Unknown_NoArea = 0x7F0A0193;
			public const int EventMessage_01_0056_User = 0x7F0A0194;
			public const int EventMessage_01_0056_User_NoArea = 0x7F0A0195;
			public const int EventMessage_01_0057_ALink = 0x7F0A0196;
			public const int EventMessage_01_0057_ALink_NoArea = 0x7F0A0197;
			public const int EventMessage_01_0057_Installer = 0x7F0A0198;
			public const int EventMessage_01_0057_Installer_NoArea = 0x7F0A0199;
			public const int EventMessage_01_0057_PowerUp = 0x7F0A019A;
			public const int EventMessage_01_0057_PowerUp_NoArea = 0x7F0A019B;
			public const int EventMessage_01_0057_Quick = 0x7F0A019C;
			public const int EventMessage_01_0057_Quick_NoArea = 0x7F0A019D;
			public const int EventMessage_01_0057_Schedule = 0x7F0A019E;
			public const int EventMessage_01_0057_Schedule_NoArea = 0x7F0A019F;
			public const int EventMessage_01_0057_Telephone = 0x7F0A01A0;
			public const int EventMessage_01_0057_Telephone_NoArea = 0x7F0A01A1;
			public const int EventMessage_01_0057_Unknown = 0x7F0A01A2;
			public const int EventMessage_01_0057_Unknown_NoArea = 0x7F0A01A3;
			public const int EventMessage_01_0057_User = 0x7F0A01A4;
			public const int EventMessage_01_0057_User_NoArea = 0x7F0A01A5;
			public const int EventMessage_01_0058_ALink = 0x7F0A01A6;
			public const int EventMessage_01_0058_ALink_NoArea = 0x7F0A01A7;
			public const int EventMessage_01_0058_Installer = 0x7F0A01A8;
			public const int EventMessage_01_0058_Installer_NoArea = 0x7F0A01A9;
			public const int EventMessage_01_0058_PowerUp = 0x7F0A01AA;
			public const int EventMessage_01_0058_PowerUp_NoArea = 0x7F0A01AB;
			public const int EventMessage_01_0058_Quick = 0x7F0A01AC;
			public const int EventMessage_01_0058_Quick_NoArea = 0x7F0A01AD;
			public const int EventMessage_01_0058_Schedule = 0x7F0A01AE;
			public const int EventMessage_01_0058_Schedule_NoArea = 0x7F0A01AF;
			public const int EventMessage_01_0058_Telephone = 0x7F0A01B0;
			public const int EventMessage_01_0058_Telephone_NoArea = 0x7F0A01B1;
			public const int EventMessage_01_0058_Unknown = 0x7F0A01B2;
			public const int EventMessage_01_0058_Unknown_NoArea = 0x7F0A01B3;
			public const int EventMessage_01_0058_User = 0x7F0A01B4;
			public const int EventMessage_01_0058_User_NoArea = 0x7F0A01B5;
			public const int EventMessage_01_0059_ALink = 0x7F0A01B6;
			public const int EventMessage_01_0059_ALink_NoArea = 0x7F0A01B7;
			public const int EventMessage_01_0059_Installer = 0x7F0A01B8;
			public const int EventMessage_01_0059_Installer_NoArea = 0x7F0A01B9;
			public const int EventMessage_01_0059_PowerUp = 0x7F0A01BA;
			public const int EventMessage_01_0059_PowerUp_NoArea = 0x7F0A01BB;
			public const int EventMessage_01_0059_Quick = 0x7F0A01BC;
			public const int EventMessage_01_0059_Quick_NoArea = 0x7F0A01BD;
			public const int EventMessage_01_0059_Schedule = 0x7F0A01BE;
			public const int EventMessage_01_0059_Schedule_NoArea = 0x7F0A01BF;
			public const int EventMessage_01_0059_Telephone = 0x7F0A01C0;
			public const int EventMessage_01_0059_Telephone_NoArea = 0x7F0A01C1;
			public const int EventMessage_01_0059_Unknown = 0x7F0A01C2;
			public const int EventMessage_01_0059_Unknown_NoArea = 0x7F0A01C3;
			public const int EventMessage_01_0059_User = 0x7F0A01C4;
			public const int EventMessage_01_0059_User_NoArea = 0x7F0A01C5;
			public const int EventMessage_01_0060_ALink = 0x7F0A01C6;
			public const int EventMessage_01_0060_ALink_NoArea = 0x7F0A01C7;
			public const int EventMessage_01_0060_Installer = 0x7F0A01C8;
			public const int EventMessage_01_0060_Installer_NoArea = 0x7F0A01C9;
			public const int EventMessage_01_0060_PowerUp = 0x7F0A01CA;
			public const int EventMessage_01_0060_PowerUp_NoArea = 0x7F0A01CB;
			public const int EventMessage_01_0060_Quick = 0x7F0A01CC;
			public const int EventMessage_01_0060_Quick_NoArea = 0x7F0A01CD;
			public const int EventMessage_01_0060_Schedule = 0x7F0A01CE;
			public const int EventMessage_01_0060_Schedule_NoArea = 0x7F0A01CF;
			public const int EventMessage_01_0060_Telephone = 0x7F0A01D0;
			public const int EventMessage_01_0060_Telephone_NoArea = 0x7F0A01D1;
			public const int EventMessage_01_0060_Unknown = 0x7F0A01D2;
			public const int EventMessage_01_0060_Unknown_NoArea = 0x7F0A01D3;
			public const int EventMessage_01_0060_User = 0x7F0A01D4;
			public const int EventMessage_01_0060_User_NoArea = 0x7F0A01D5;
			public const int EventMessage_01_0061 = 0x7F0A01D6;
			public const int EventMessage_01_0062 = 0x7F0A01D7;
			public const int EventMessage_01_0063 = 0x7F0A01D8;
			public const int EventMessage_01_0064 = 0x7F0A01D9;
			public const int EventMessage_01_0065 = 0x7F0A01DA;
			public const int EventMessage_01_0066 = 0x7F0A01DB;
			public const int EventMessage_01_0067 = 0x7F0A01DC;
			public const int EventMessage_01_0068 = 0x7F0A01DD;
			public const int EventMessage_01_0069 = 0x7F0A01DE;
			public const int EventMessage_01_0070 = 0x7F0A01DF;
			public const int EventMessage_01_0071 = 0x7F0A01E0;
			public const int EventMessage_01_0072 = 0x7F0A01E1;
			public const int EventMessage_01_0073 = 0x7F0A01E2;
			public const int EventMessage_01_0074 = 0x7F0A01E3;
			public const int EventMessage_01_0075 = 0x7F0A01E4;
			public const int EventMessage_01_0076 = 0x7F0A01E5;
			public const int EventMessage_01_0077 = 0x7F0A01E6;
			public const int EventMessage_01_0078 = 0x7F0A01E7;
			public const int EventMessage_01_0079 = 0x7F0A01E8;
			public const int EventMessage_01_0080 = 0x7F0A01E9;
			public const int EventMessage_01_0081 = 0x7F0A01EA;
			public const int EventMessage_01_0082 = 0x7F0A01EB;
			public const int EventMessage_01_0083 = 0x7F0A01EC;
			public const int EventMessage_01_0084 = 0x7F0A01ED;
			public const int EventMessage_01_0085 = 0x7F0A01EE;
			public const int EventMessage_01_0086 = 0x7F0A01EF;
			public const int EventMessage_01_0087 = 0x7F0A01F0;
			public const int EventMessage_01_0088 = 0x7F0A01F1;
			public const int EventMessage_01_0089 = 0x7F0A01F2;
			public const int EventMessage_01_0090 = 0x7F0A01F3;
			public const int EventMessage_01_0091 = 0x7F0A01F4;
			public const int EventMessage_01_0092 = 0x7F0A01F5;
			public const int EventMessage_01_0093 = 0x7F0A01F6;
			public const int EventMessage_01_0094 = 0x7F0A01F7;
			public const int EventMessage_01_0095 = 0x7F0A01F8;
			public const int EventMessage_01_0096 = 0x7F0A01F9;
			public const int EventMessage_01_0097 = 0x7F0A01FA;
			public const int EventMessage_01_0098 = 0x7F0A01FB;
			public const int EventMessage_01_0099 = 0x7F0A01FC;
			public const int EventMessage_01_0100 = 0x7F0A01FD;
			public const int EventMessage_01_0101 = 0x7F0A01FE;
			public const int EventMessage_01_0102 = 0x7F0A01FF;
			public const int EventMessage_01_0103 = 0x7F0A0200;
			public const int EventMessage_01_0104 = 0x7F0A0201;
			public const int EventMessage_01_0105 = 0x7F0A0202;
			public const int EventMessage_01_0106 = 0x7F0A0203;
			public const int EventMessage_01_0107 = 0x7F0A0204;
			public const int EventMessage_01_0108 = 0x7F0A0205;
			public const int EventMessage_01_0109 = 0x7F0A0206;
			public const int EventMessage_01_0110_ALink = 0x7F0A0207;
			public const int EventMessage_01_0110_User = 0x7F0A0208;
			public const int EventMessage_01_0111 = 0x7F0A0209;
			public const int EventMessage_01_0112 = 0x7F0A020A;
			public const int EventMessage_01_0113 = 0x7F0A020B;
			public const int EventMessage_01_0114 = 0x7F0A020C;
			public const int EventMessage_01_0115 = 0x7F0A020D;
			public const int EventMessage_01_0116 = 0x7F0A020E;
			public const int EventMessage_01_0117 = 0x7F0A020F;
			public const int EventMessage_01_0118 = 0x7F0A0210;
			public const int EventMessage_01_0119 = 0x7F0A0211;
			public const int EventMessage_01_0120 = 0x7F0A0212;
			public const int EventMessage_01_0121 = 0x7F0A0213;
			public const int EventMessage_01_0122 = 0x7F0A0214;
			public const int EventMessage_01_0123 = 0x7F0A0215;
			public const int EventMessage_01_0124 = 0x7F0A0216;
			public const int EventMessage_01_0125 = 0x7F0A0217;
			public const int EventMessage_01_0126 = 0x7F0A0218;
			public const int EventMessage_01_0127 = 0x7F0A0219;
			public const int EventMessage_01_0128 = 0x7F0A021A;
			public const int EventMessage_01_0129 = 0x7F0A021B;
			public const int EventMessage_01_0130 = 0x7F0A021C;
			public const int EventMessage_01_0131 = 0x7F0A021D;
			public const int EventMessage_01_0132 = 0x7F0A021E;
			public const int EventMessage_01_0133 = 0x7F0A021F;
			public const int EventMessage_01_0134 = 0x7F0A0220;
			public const int EventMessage_01_0135 = 0x7F0A0221;
			public const int EventMessage_01_0136 = 0x7F0A0222;
			public const int EventMessage_01_0137 = 0x7F0A0223;
			public const int EventMessage_01_0138 = 0x7F0A0224;
			public const int EventMessage_01_0139 = 0x7F0A0225;
			public const int EventMessage_01_0140 = 0x7F0A0226;
			public const int EventMessage_01_0141 = 0x7F0A0227;
			public const int EventMessage_01_0142 = 0x7F0A0228;
			public const int EventMessage_01_0143 = 0x7F0A0229;
			public const int EventMessage_01_0144 = 0x7F0A022A;
			public const int EventMessage_01_0145 = 0x7F0A022B;
			public const int EventMessage_01_0146 = 0x7F0A022C;
			public const int EventMessage_01_0147 = 0x7F0A022D;
			public const int EventMessage_01_0148 = 0x7F0A022E;
			public const int EventMessage_01_0149 = 0x7F0A022F;
			public const int EventMessage_01_0150 = 0x7F0A0230;
			public const int EventMessage_01_0151 = 0x7F0A0231;
			public const int EventMessage_01_0152 = 0x7F0A0232;
			public const int EventMessage_01_0153 = 0x7F0A0233;
			public const int EventMessage_01_0154 = 0x7F0A0234;
			public const int EventMessage_01_0155 = 0x7F0A0235;
			public const int EventMessage_01_0156 = 0x7F0A0236;
			public const int EventMessage_01_0157 = 0x7F0A0237;
			public const int EventMessage_01_0158 = 0x7F0A0238;
			public const int EventMessage_01_0159 = 0x7F0A0239;
			public const int EventMessage_01_0160 = 0x7F0A023A;
			public const int EventMessage_01_0161 = 0x7F0A023B;
			public const int EventMessage_01_0162 = 0x7F0A023C;
			public const int EventMessage_01_0163 = 0x7F0A023D;
			public const int EventMessage_01_0164 = 0x7F0A023E;
			public const int EventMessage_01_0165 = 0x7F0A023F;
			public const int EventMessage_01_0166 = 0x7F0A0240;
			public const int EventMessage_01_0167 = 0x7F0A0241;
			public const int EventMessage_01_0168 = 0x7F0A0242;
			public const int EventMessage_01_0169 = 0x7F0A0243;
			public const int EventMessage_01_0170 = 0x7F0A0244;
			public const int EventMessage_01_0171 = 0x7F0A0245;
			public const int EventMessage_01_0172 = 0x7F0A0246;
			public const int EventMessage_99_0000 = 0x7F0A0247;
			public const int EventMessage_99_0001 = 0x7F0A0248;
			public const int EventMessage_99_0002 = 0x7F0A0249;
			public const int EventMessage_99_0003 = 0x7F0A024A;
			public const int Exit = 0x7F0A024B;
			public const int ExitDelay = 0x7F0A024C;
			public const int Faulted = 0x7F0A024D;
			public const int FireAlarm = 0x7F0A024E;
			public const int forgot_password = 0x7F0A024F;
			public const int FullArmed = 0x7F0A0250;
			public const int FullArming = 0x7F0A0251;
			public const int FullyArmed = 0x7F0A0252;
			public const int Gas = 0x7F0A0253;
			public const int generic_error_change_progress_step = 0x7F0A0254;
			public const int generic_logout_failed_title = 0x7F0A0255;
			public const int idle_timeout_activity_toolbar_text = 0x7F0A0256;
			public const int InAlarm = 0x7F0A0257;
			public const int incorrect_user_id = 0x7F0A0258;
			public const int invalid_inputs = 0x7F0A0259;
			public const int InvalidAwsS3Settings = 0x7F0A025A;
			public const int InvalidDeviceIdentifier = 0x7F0A025B;
			public const int InvalidFileToken = 0x7F0A025C;
			public const int InvalidPasswordFormat = 0x7F0A025D;
			public const int InvalidUserCredentials = 0x7F0A025E;
			public const int Isolate = 0x7F0A025F;
			public const int isolate_zone = 0x7F0A0260;
			public const int Isolated = 0x7F0A0261;
			public const int KeyAlarm = 0x7F0A0262;
			public const int legal_notices = 0x7F0A0263;
			public const int logging_in_progress_dialog = 0x7F0A0264;
			public const int logging_off = 0x7F0A0265;
			public const int login_activity_onbackpressed_cancel_toast = 0x7F0A0266;
			public const int login_activity_toolbar_text = 0x7F0A0267;
			public const int login_button = 0x7F0A0268;
			public const int login_failed = 0x7F0A0269;
			public const int login_validation_failure_toast = 0x7F0A026A;
			public const int lost_connection_to_panel = 0x7F0A026B;
			public const int MappingError = 0x7F0A026C;
			public const int MedicalAlarm = 0x7F0A026D;
			public const int MenuAbout = 0x7F0A026E;
			public const int MenuArming = 0x7F0A026F;
			public const int Message = 0x7F0A0270;
			public const int MessageDidNotSend = 0x7F0A0271;
			public const int must_choose_a_device = 0x7F0A0272;
			public const int network_unavailable_message = 0x7F0A0273;
			public const int network_unavailable_title = 0x7F0A0274;
			public const int no = 0x7F0A0275;
			public const int no_areas = 0x7F0A0276;
			public const int no_device = 0x7F0A0277;
			public const int no_device_message = 0x7F0A0278;
			public const int no_devices = 0x7F0A0279;
			public const int no_points = 0x7F0A027A;
			public const int NoAuthority = 0x7F0A027B;
			public const int NoEvents = 0x7F0A027C;
			public const int NonText = 0x7F0A027D;
			public const int Normal = 0x7F0A027E;
			public const int not_online = 0x7F0A027F;
			public const int NotReady = 0x7F0A0280;
			public const int NotReadyFaults = 0x7F0A0281;
			public const int NoUploadedFile = 0x7F0A0282;
			public const int Ok = 0x7F0A0283;
			public const int ok = 0x7F0A0284;
			public const int output_number = 0x7F0A0285;
			public const int panic_alarm = 0x7F0A0286;
			public const int PanicAlarm = 0x7F0A0287;
			public const int ParameterError = 0x7F0A0288;
			public const int PartArmed = 0x7F0A0289;
			public const int PartArmedFaults = 0x7F0A028A;
			public const int PartiallyArmed = 0x7F0A028B;
			public const int passcode_hint = 0x7F0A028C;
			public const int password_failed = 0x7F0A028D;
			public const int password_hint = 0x7F0A028E;
			public const int password_invalid = 0x7F0A028F;
			public const int password_locked_out = 0x7F0A0290;
			public const int password_required = 0x7F0A0291;
			public const int PasswordMaximumAttemptsReached = 0x7F0A0292;
			public const int pointnumber_argument = 0x7F0A0293;
			public const int Priority7Alarm1 = 0x7F0A0294;
			public const int PriorityAlarmTap1 = 0x7F0A0295;
			public const int PriorityAlarmTap3 = 0x7F0A0296;
			public const int PriorityAlarmTap4 = 0x7F0A0297;
			public const int PSAlarm = 0x7F0A0298;
			public const int pushmessage_activity_toolbar_text = 0x7F0A0299;
			public const int Ready = 0x7F0A029A;
			public const int ReadyStateDisabled = 0x7F0A029B;
			public const int register_account = 0x7F0A029C;
			public const int remember_me = 0x7F0A029D;
			public const int RequestError = 0x7F0A029E;
			public const int reset_password_activity_alert_message = 0x7F0A029F;
			public const int reset_password_activity_alert_title = 0x7F0A02A0;
			public const int reset_password_activity_toolbar_text = 0x7F0A02A1;
			public const int reset_password_button = 0x7F0A02A2;
			public const int reset_sensors = 0x7F0A02A3;
			public const int Restore = 0x7F0A02A4;
			public const int retrieving_system_data = 0x7F0A02A5;
			public const int retrieving_user_rights = 0x7F0A02A6;
			public const int ReturnStatusCodeError = 0x7F0A02A7;
			public const int SecurityEvents = 0x7F0A02A8;
			public const int send_date_time = 0x7F0A02A9;
			public const int send_date_time_prompt = 0x7F0A02AA;
			public const int ServiceBypassed = 0x7F0A02AB;
			public const int SOSTap5 = 0x7F0A02AC;
			public const int StayOneArmed = 0x7F0A02AD;
			public const int StayOneArming = 0x7F0A02AE;
			public const int StayOneText = 0x7F0A02AF;
			public const int StayTwoArmed = 0x7F0A02B0;
			public const int StayTwoArming = 0x7F0A02B1;
			public const int StayTwoText = 0x7F0A02B2;
			public const int Success = 0x7F0A02B3;
			public const int Supervisory = 0x7F0A02B4;
			public const int System_Info = 0x7F0A02B5;
			public const int SystemEvent = 0x7F0A02B6;
			public const int SystemInfoTitle = 0x7F0A02B7;
			public const int SystemTroubles = 0x7F0A02B8;
			public const int title_secondarynav = 0x7F0A02B9;
			public const int titleConnectionSelection = 0x7F0A02BA;
			public const int Trouble = 0x7F0A02BB;
			public const int TroubleDetected = 0x7F0A02BC;
			public const int type_security_area = 0x7F0A02BD;
			public const int type_zone_bypass = 0x7F0A02BE;
			public const int type_zone_unbypass = 0x7F0A02BF;
			public const int type_zone_unisolate = 0x7F0A02C0;
			public const int unable_to_connect_to_panel = 0x7F0A02C1;
			public const int Unauthorized = 0x7F0A02C2;
			public const int UnexpectedError = 0x7F0A02C3;
			public const int Unknown = 0x7F0A02C4;
			public const int unknown_error_connection_attempt = 0x7F0A02C5;
			public const int UnknownEvents = 0x7F0A02C6;
			public const int UnknownOs = 0x7F0A02C7;
			public const int user_registration_email_invalid = 0x7F0A02C8;
			public const int user_registration_password_invalid_1 = 0x7F0A02C9;
			public const int user_registration_password_invalid_2 = 0x7F0A02CA;
			public const int user_settings = 0x7F0A02CB;
			public const int UserAccountDisabled = 0x7F0A02CC;
			public const int UserAlreadyRegistered = 0x7F0A02CD;
			public const int UserBypassed = 0x7F0A02CE;
			public const int UserNotFound = 0x7F0A02CF;
			public const int ValueTypeError = 0x7F0A02D0;
			public const int VersionNumber = 0x7F0A02D1;
			public const int view_details_argument = 0x7F0A02D2;
			public const int WhiteBlock = 0x7F0A02D3;
			public const int zone_string = 0x7F0A02D4;
			public const int add_device_button = 0x7F0A02D5;
			public const int add_device_title = 0x7F0A02D6;
			public const int device_name_hint = 0x7F0A02D7;
			public const int device_name_required = 0x7F0A02D8;
			public const int device_uid_hint = 0x7F0A02D9;
			public const int device_uid_required = 0x7F0A02DA;
			public const int edit_device_title = 0x7F0A02DB;
			public const int faults_title = 0x7F0A02DC;
			public const int history_title = 0x7F0A02DD;
			public const int no_faults = 0x7F0A02DE;
			public const int no_history = 0x7F0A02DF;
			public const int notification_choices = 0x7F0A02E0;
			public const int save_button = 0x7F0A02E1;
			public const int user_registration_activity_toolbar_text = 0x7F0A02E2;
			public const int user_registration_in_progress = 0x7F0A02E3;
			public const int user_registration_success_message = 0x7F0A02E4;
			public const int address_hint = 0x7F0A02E5;
			public const int port_hint = 0x7F0A02E6;
			public const int port_invalid = 0x7F0A02E7;

			private String()
			{
			}
		}

		public partial class Style
		{
			public const int AppTheme = 0x7F0B0000;
			public const int IxdalinAlertTheme = 0x7F0B0001;
			public const int IxdalinDialogTheme = 0x7F0B0002;
			public const int IxdalinTheme = 0x7F0B0003;
			public const int IxdalinThemeAlert = 0x7F0B0004;
			public const int RscAlertDialogStyle = 0x7F0B0005;

			private Style()
			{
			}
		}
	}
}
#pragma warning restore 1591
