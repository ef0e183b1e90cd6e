/*
 * Exposes the native IOTCAPIs library to managed code through static wrapper methods. Each public
 * method in IOTCAPIs adapts its managed arguments and forwards them to a matching extern in the
 * nested __Internal struct. The adaptations are: ref values are pinned, delegates become function
 * pointers, wrapper objects become their __Instance pointer, and payload strings become byte
 * arrays. Every native int result comes back unchanged, with no translation into exceptions. The
 * wrappers keep no managed state between calls.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace libIOTCAPIs {
    /// <summary>
    /// Holds only static members and no fields, so every call goes straight through to native code,
    /// and thread safety and call order are whatever the native library requires.
    /// </summary>
    public class IOTCAPIs {
        /// <summary>
        /// Pinning pnVersion with fixed stops the garbage collector from moving the caller's
        /// variable while native code writes the version number through the pointer; the pin ends
        /// when the block exits.
        /// </summary>
        public static unsafe void IOTCGetVersion(ref uint pnVersion) {
            fixed (uint* __pnVersion = &pnVersion) {
                uint* __arg0 = __pnVersion;
                __Internal.IOTCGetVersion_0(__arg0);
            }
        }

        /// <summary>
        /// The count is forwarded as an unsigned value, so a negative number can't reach native
        /// code from this signature.
        /// </summary>
        public static void IOTCSetMaxSessionNumber(uint nMaxSessionNum) {
            __Internal.IOTCSetMaxSessionNumber_0(nMaxSessionNum);
        }

        public static int IOTCInitialize(ushort nUDPPort, string cszP2PHostNamePrimary, string cszP2PHostNameSecondary, string cszP2PHostNameThird, string cszP2PHostNameFourth) {
            var __arg1 = cszP2PHostNamePrimary;
            var __arg2 = cszP2PHostNameSecondary;
            var __arg3 = cszP2PHostNameThird;
            var __arg4 = cszP2PHostNameFourth;
            // All four host names go through the extern's LPStr marshalling. Each becomes a
            // null-terminated narrow-character copy that lives only for the call, and a null
            // string arrives as a null pointer.
            var __ret = __Internal.IOTCInitialize_0(nUDPPort, __arg1, __arg2, __arg3, __arg4);
            return __ret;
        }

        public static int IOTCInitialize2(ushort nUDPPort) {
            var __ret = __Internal.IOTCInitialize2_0(nUDPPort);
            return __ret;
        }

        public static int IOTCDeInitialize() {
            var __ret = __Internal.IOTCDeInitialize_0();
            return __ret;
        }

        /// <summary>
        /// The three strings are marshalled as LPStr copies, so native code must not keep these
        /// pointers after the call returns.
        /// </summary>
        public static int IOTCDeviceLogin(string cszUID, string cszDeviceName, string cszDevicePWD) {
            var __arg0 = cszUID;
            var __arg1 = cszDeviceName;
            var __arg2 = cszDevicePWD;
            var __ret = __Internal.IOTCDeviceLogin_0(__arg0, __arg1, __arg2);
            return __ret;
        }

        /// <summary>
        /// Returns the native status code and also leaves the value written through the pinned
        /// pointer in pnLoginInfo. The caller therefore gets both results from the same call.
        /// </summary>
        public static unsafe int IOTCGetLoginInfo(ref uint pnLoginInfo) {
            fixed (uint* __pnLoginInfo = &pnLoginInfo) {
                uint* __arg0 = __pnLoginInfo;
                var __ret = __Internal.IOTCGetLoginInfo_0(__arg0);
                return __ret;
            }
        }

        public static void IOTCGetLoginInfoByCallBackFn(LoginInfoCB pfxLoginInfoFn) {
            // A null delegate becomes IntPtr.Zero. Otherwise the caller must keep pfxLoginInfoFn
            // referenced for as long as native code may call it, because the function pointer
            // alone does not keep the delegate from being collected.
            var __arg0 = pfxLoginInfoFn == null ? IntPtr.Zero : Marshal.GetFunctionPointerForDelegate<libIOTCAPIs.LoginInfoCB>(pfxLoginInfoFn);
            __Internal.IOTCGetLoginInfoByCallBackFn_0(__arg0);
        }

        /// <summary>
        /// The timeout goes through unchanged as an unsigned value, and the int result is the
        /// native return code.
        /// </summary>
        public static int IOTCListen(uint nTimeout) {
            var __ret = __Internal.IOTCListen_0(nTimeout);
            return __ret;
        }

        public static void IOTCListenExit() {
            __Internal.IOTCListenExit_0();
        }

        /// <summary>
        /// cszUID is marshalled by the extern as an LPStr copy that exists only for the duration of
        /// the call.
        /// </summary>
        public static int IOTCConnectByUID(string cszUID) {
            var __arg0 = cszUID;
            var __ret = __Internal.IOTCConnectByUID_0(__arg0);
            return __ret;
        }

        public static int IOTCGetSessionID() {
            var __ret = __Internal.IOTCGetSessionID_0();
            return __ret;
        }

        /// <summary>
        /// SID is forwarded unchanged alongside the UID, so the caller decides which session slot
        /// the parallel connect uses.
        /// </summary>
        public static int IOTCConnectByUIDParallel(string cszUID, int SID) {
            var __arg0 = cszUID;
            var __ret = __Internal.IOTCConnectByUIDParallel_0(__arg0, SID);
            return __ret;
        }

        public static void IOTCConnectStop() {
            __Internal.IOTCConnectStop_0();
        }

        /// <summary>
        /// Unlike IOTCConnectStop, this overload targets one SID and passes back the native status.
        /// </summary>
        public static int IOTCConnectStopBySID(int SID) {
            var __ret = __Internal.IOTCConnectStopBySID_0(SID);
            return __ret;
        }

        /// <summary>
        /// abBuf and pbFlagLost are raw pointers that the caller must already have pinned or
        /// allocated in unmanaged memory. Native code gets only the pointer and nMaxBufSize, so
        /// that count is its only bound on abBuf.
        /// </summary>
        public static unsafe int IOTCSessionReadCheckLost(int nIOTCSessionID, sbyte* abBuf, int nMaxBufSize, uint nTimeout, ref ushort pnPacketSN, sbyte* pbFlagLost, byte nIOTCChannelID) {
            var __arg1 = abBuf;
            // Only pnPacketSN is pinned here, because it is the one ref argument, and the packet
            // number the native code writes lands directly in the caller's variable.
            fixed (ushort* __pnPacketSN = &pnPacketSN) {
                ushort* __arg5 = __pnPacketSN;
                var __arg6 = pbFlagLost;
                var __ret = __Internal.IOTCSessionReadCheckLost_0(nIOTCSessionID, __arg1, nMaxBufSize, nTimeout, __arg5, __arg6
                , nIOTCChannelID);
                return __ret;
            }
        }

        public static int IOTCSessionCheck(int nIOTCSessionID, StSInfo psSessionInfo) {
            // A null psSessionInfo becomes IntPtr.Zero. Otherwise the object's __Instance pointer
            // is passed, so native code fills memory owned by that object, which must stay alive
            // until the call returns.
            var __arg1 = ReferenceEquals(psSessionInfo, null) ? IntPtr.Zero : psSessionInfo.__Instance;
            var __ret = __Internal.IOTCSessionCheck_0(nIOTCSessionID, __arg1);
            return __ret;
        }

        public static int IOTCSessionCheckEx(int nIOTCSessionID, StSInfoEx psSessionInfo) {
            // Same null-to-IntPtr.Zero rule as IOTCSessionCheck, applied to the extended info
            // object.
            var __arg1 = ReferenceEquals(psSessionInfo, null) ? IntPtr.Zero : psSessionInfo.__Instance;
            var __ret = __Internal.IOTCSessionCheckEx_0(nIOTCSessionID, __arg1);
            return __ret;
        }

        public static int IOTCSessionCheckByCallBackFn(int nIOTCSessionID, SessionStatusCB pfxSessionStatusFn) {
            // The delegate becomes a function pointer, and the caller must hold a reference to it
            // for as long as the native side may call it back for this session.
            var __arg1 = pfxSessionStatusFn == null ? IntPtr.Zero : Marshal.GetFunctionPointerForDelegate<libIOTCAPIs.SessionStatusCB>(pfxSessionStatusFn);
            var __ret = __Internal.IOTCSessionCheckByCallBackFn_0(nIOTCSessionID, __arg1);
            return __ret;
        }

        /// <summary>
        /// Like IOTCSessionReadCheckLost without the packet number or loss flag: the caller owns
        /// abBuf, and nMaxBufSize must not exceed its real capacity.
        /// </summary>
        public static unsafe int IOTCSessionRead(int nIOTCSessionID, sbyte* abBuf, int nMaxBufSize, uint nTimeout, byte nIOTCChannelID) {
            var __arg1 = abBuf;
            var __ret = __Internal.IOTCSessionRead_0(nIOTCSessionID, __arg1, nMaxBufSize, nTimeout, nIOTCChannelID);
            return __ret;
        }

        /// <summary>
        /// The buffer is copied byte for byte, one byte per character, into an array of at least
        /// nBufSize bytes, so the data reaches native code without any code page conversion.
        /// </summary>
        public static int IOTCSessionWrite(int nIOTCSessionID, string cabBuf, int nBufSize, byte nIOTCChannelID) {
            // For example, cabBuf "abc" with nBufSize 5 becomes the array {97, 98, 99, 0, 0}, and
            // 5 is still the count given to native code.
            var __arg1 = PayloadBytes(cabBuf, nBufSize);
            // The byte array is marshalled as a pointer to its first element for the duration of
            // the call. A null array, from a null cabBuf, arrives as a null pointer.
            var __ret = __Internal.IOTCSessionWrite_0(nIOTCSessionID, __arg1, nBufSize, nIOTCChannelID);
            return __ret;
        }

        /// <summary>
        /// Shared by IOTCSessionWrite and IOTCSessionWriteReliable, so both send identical bytes
        /// for identical input.
        /// </summary>
        private static byte[] PayloadBytes(string cabBuf, int nBufSize) {
            // A null string yields a null array, so the native call receives a null buffer pointer
            // rather than an empty one.
            if (cabBuf == null) return null;
            // The length is the larger of the string length and nBufSize. For example, "hello"
            // with nBufSize 3 gives a 5-byte array, while a zero or negative nBufSize falls back
            // to the string length. Unused tail bytes stay zero.
            var bytes = new byte[Math.Max(cabBuf.Length, nBufSize)];
            // The cast keeps each character's low eight bits, so characters from U+0000 to U+00FF
            // map to bytes of the same value.
            for (int i = 0; i < cabBuf.Length; i++) bytes[i] = (byte)cabBuf[i];
            return bytes;
        }

        /// <summary>
        /// Returns nothing, so the caller gets no status from closing the session.
        /// </summary>
        public static void IOTCSessionClose(int nIOTCSessionID) {
            __Internal.IOTCSessionClose_0(nIOTCSessionID);
        }

        /// <summary>
        /// The int result comes straight from native code, with no mapping to a byte channel ID.
        /// </summary>
        public static int IOTCSessionGetFreeChannel(int nIOTCSessionID) {
            var __ret = __Internal.IOTCSessionGetFreeChannel_0(nIOTCSessionID);
            return __ret;
        }

        /// <summary>
        /// Channel IDs are bytes, so only values 0 to 255 can be expressed through this wrapper and
        /// its ON, OFF and check siblings.
        /// </summary>
        public static int IOTCSessionChannelON(int nIOTCSessionID, byte nIOTCChannelID) {
            var __ret = __Internal.IOTCSessionChannelON_0(nIOTCSessionID, nIOTCChannelID);
            return __ret;
        }

        public static int IOTCSessionChannelOFF(int nIOTCSessionID, byte nIOTCChannelID) {
            var __ret = __Internal.IOTCSessionChannelOFF_0(nIOTCSessionID, nIOTCChannelID);
            return __ret;
        }

        public static int IOTCSessionChannelCheckONOFF(int nIOTCSessionID, byte nIOTCChannelID) {
            var __ret = __Internal.IOTCSessionChannelCheckONOFF_0(nIOTCSessionID, nIOTCChannelID);
            return __ret;
        }

        public static int IOTCLanSearch(StLanSearchInfo psLanSearchInfo, int nArrayLen, int nWaitTimeMs) {
            // Only one object's __Instance pointer is passed, together with nArrayLen. Native code
            // is told the array length separately from the memory behind that pointer, so the two
            // must agree.
            var __arg0 = ReferenceEquals(psLanSearchInfo, null) ? IntPtr.Zero : psLanSearchInfo.__Instance;
            var __ret = __Internal.IOTCLanSearch_0(__arg0, nArrayLen, nWaitTimeMs);
            return __ret;
        }

        /// <summary>
        /// The path is a raw sbyte pointer supplied by the caller, unlike other string parameters
        /// here, so the caller must provide null-terminated narrow-character bytes that stay in
        /// place for the call.
        /// </summary>
        public static unsafe void IOTCSetLogPath(sbyte* path, int nMaxSize) {
            var __arg0 = path;
            __Internal.IOTCSetLogPath_0(__arg0, nMaxSize);
        }

        /// <summary>
        /// The flag is forwarded as a byte, not a bool, so any value 0 to 255 reaches native code
        /// as given.
        /// </summary>
        public static int IOTCSetPartialEncryption(int nIOTCSessionID, byte bPartialEncryption) {
            var __ret = __Internal.IOTCSetPartialEncryption_0(nIOTCSessionID, bPartialEncryption);
            return __ret;
        }

        /// <summary>
        /// The device name is marshalled as an LPStr copy that lasts only for this call.
        /// </summary>
        public static void IOTCSetDeviceName(string cszDeviceName) {
            var __arg0 = cszDeviceName;
            __Internal.IOTCSetDeviceName_0(__arg0);
        }

        public static int IOTCLanSearch2(StLanSearchInfo2 psLanSearchInfo2, int nArrayLen, int nWaitTimeMs) {
            // Same pointer-and-length pattern as IOTCLanSearch, using the second search info type.
            var __arg0 = ReferenceEquals(psLanSearchInfo2, null) ? IntPtr.Zero : psLanSearchInfo2.__Instance;
            var __ret = __Internal.IOTCLanSearch2_0(__arg0, nArrayLen, nWaitTimeMs);
            return __ret;
        }

        public static int IOTCLanSearch2Ex(StLanSearchInfo2 psLanSearchInfo2, int nArrayLen, int nWaitTimeMs, int nSendIntervalMs) {
            // Adds nSendIntervalMs to the IOTCLanSearch2 arguments. Both times are in milliseconds
            // as signed ints, with no check on sign.
            var __arg0 = ReferenceEquals(psLanSearchInfo2, null) ? IntPtr.Zero : psLanSearchInfo2.__Instance;
            var __ret = __Internal.IOTCLanSearch2Ex_0(__arg0, nArrayLen, nWaitTimeMs, nSendIntervalMs);
            return __ret;
        }

        /// <summary>
        /// Starts a search with the given wait and send intervals and returns the native status
        /// without keeping any managed state.
        /// </summary>
        public static int IOTCSearchDeviceStart(int nWaitTimeMs, int nSendIntervalMs) {
            var __ret = __Internal.IOTCSearchDeviceStart_0(nWaitTimeMs, nSendIntervalMs);
            return __ret;
        }

        /// <summary>
        /// nArrayLen bounds the results native code may write behind the __Instance pointer, and
        /// nGetAll is forwarded as a plain int.
        /// </summary>
        public static int IOTCSearchDeviceResult(StSearchDeviceInfo psSearchDeviceInfo, int nArrayLen, int nGetAll) {
            var __arg0 = ReferenceEquals(psSearchDeviceInfo, null) ? IntPtr.Zero : psSearchDeviceInfo.__Instance;
            var __ret = __Internal.IOTCSearchDeviceResult_0(__arg0, nArrayLen, nGetAll);
            return __ret;
        }

        /// <summary>
        /// Takes no arguments and passes back the native status.
        /// </summary>
        public static int IOTCSearchDeviceStop() {
            var __ret = __Internal.IOTCSearchDeviceStop_0();
            return __ret;
        }

        /// <summary>
        /// Has no parameters and no return value, so success can't be checked from this call.
        /// </summary>
        public static void IOTCTCPRelayOnlyTurnOn() {
            __Internal.IOTCTCPRelayOnlyTurnOn_0();
        }

        /// <summary>
        /// Each of these timeout setters forwards an unsigned value unchanged and returns nothing.
        /// </summary>
        public static void IOTCSetupLANConnectionTimeout(uint nTimeout) {
            __Internal.IOTCSetupLANConnectionTimeout_0(nTimeout);
        }

        public static void IOTCSetupP2PConnectionTimeout(uint nTimeout) {
            __Internal.IOTCSetupP2PConnectionTimeout_0(nTimeout);
        }

        /// <summary>
        /// The UDP port is a ushort, matching IOTCInitialize and IOTCInitialize2, so only ports 0
        /// to 65535 can be passed.
        /// </summary>
        public static int IOTCReInitSocket(ushort nUDPPort) {
            var __ret = __Internal.IOTCReInitSocket_0(nUDPPort);
            return __ret;
        }

        public static void IOTCSetupDetectNetworkTimeout(uint nTimeout) {
            __Internal.IOTCSetupDetectNetworkTimeout_0(nTimeout);
        }

        /// <summary>
        /// This uses the same byte-for-byte copy as IOTCSessionWrite, so binary payloads reach
        /// native code unconverted. nTimeout is passed through without any
        /// range check.
        /// </summary>
        public static int IOTCSessionWriteReliable(int nIOTCSessionID, string cabBuf, int nBufSize, byte nIOTCChannelID, uint nTimeout) {
            // The payload is built by PayloadBytes exactly as in IOTCSessionWrite, then sent with
            // the extra timeout argument.
            var __arg1 = PayloadBytes(cabBuf, nBufSize);
            var __ret = __Internal.IOTCSessionWriteReliable_0(nIOTCSessionID, __arg1, nBufSize, nIOTCChannelID, nTimeout);
            return __ret;
        }

        /// <summary>
        /// Takes the same session and byte channel pair used by IOTCSessionWriteReliable.
        /// </summary>
        public static int IOTCSessionWriteReliableAbort(int nIOTCSessionID, byte nIOTCChannelID) {
            var __ret = __Internal.IOTCSessionWriteReliableAbort_0(nIOTCSessionID, nIOTCChannelID);
            return __ret;
        }

        public static void IOTCSetupSessionAliveTimeout(uint nTimeout) {
            __Internal.IOTCSetupSessionAliveTimeout_0(nTimeout);
        }

        public static int IOTCSetConnectionOption(StConnectOption S_ConnectOption) {
            // A null S_ConnectOption becomes IntPtr.Zero. Otherwise the option object's __Instance
            // pointer is read by native code during the call.
            var __arg0 = ReferenceEquals(S_ConnectOption, null) ? IntPtr.Zero : S_ConnectOption.__Instance;
            var __ret = __Internal.IOTCSetConnectionOption_0(__arg0);
            return __ret;
        }

        /// <summary>
        /// bEnable is an int, not a bool, so the caller chooses the exact integer native code sees.
        /// </summary>
        public static void IOTCSetupErrorUpload(int bEnable) {
            __Internal.IOTCSetupErrorUpload_0(bEnable);
        }

        public static void IOTCConnModeChangeCallBack(ConnectModeChangeCB fpCallback) {
            // As with the other callbacks, null becomes IntPtr.Zero, and a non-null delegate must
            // stay referenced by the caller for as long as native code may call it.
            var __arg0 = fpCallback == null ? IntPtr.Zero : Marshal.GetFunctionPointerForDelegate<libIOTCAPIs.ConnectModeChangeCB>(fpCallback);
            __Internal.IOTCConnModeChangeCallBack_0(__arg0);
        }

        /// <summary>
        /// The port is a signed int here, unlike the ushort UDP ports elsewhere, so any int value
        /// is forwarded.
        /// </summary>
        public static int IOTCSetupDeviceSearchVirtualPort(int nPort) {
            var __ret = __Internal.IOTCSetupDeviceSearchVirtualPort_0(nPort);
            return __ret;
        }
        /// <summary>
        /// Groups the raw native declarations so the public wrappers are the only members that take
        /// managed types such as delegates, wrapper objects and ref values.
        /// </summary>
        public struct __Internal {
            /// <summary>
            /// Every extern here uses the cdecl convention, in which the caller cleans the stack,
            /// and this must match how the native library exports these functions.
            /// SuppressUnmanagedCodeSecurity skips the unmanaged-code permission stack walk on
            /// runtimes that perform one.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("IOTCAPIs", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="IOTC_Get_Version")]
            internal static extern unsafe void IOTCGetVersion_0(uint* pnVersion);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("IOTCAPIs", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="IOTC_Set_Max_Session_Number")]
            internal static extern void IOTCSetMaxSessionNumber_0(uint nMaxSessionNum);

            /// <summary>
            /// The four LPStr attributes give the string conversion that the IOTCInitialize wrapper
            /// relies on, and they keep the managed names separate from the native IOTC_Initialize
            /// symbol.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("IOTCAPIs", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="IOTC_Initialize")]
            internal static extern int IOTCInitialize_0(ushort nUDPPort, [MarshalAs(UnmanagedType.LPStr)] string cszP2PHostNamePrimary, [MarshalAs(UnmanagedType.LPStr)] string cszP2PHostNameSecondary, [MarshalAs(UnmanagedType.LPStr)] string cszP2PHostNameThird
            , [MarshalAs(UnmanagedType.LPStr)] string cszP2PHostNameFourth);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("IOTCAPIs", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="IOTC_Initialize2")]
            internal static extern int IOTCInitialize2_0(ushort nUDPPort);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("IOTCAPIs", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="IOTC_DeInitialize")]
            internal static extern int IOTCDeInitialize_0();

            [SuppressUnmanagedCodeSecurity]
            [DllImport("IOTCAPIs", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="IOTC_Device_Login")]
            internal static extern int IOTCDeviceLogin_0([MarshalAs(UnmanagedType.LPStr)] string cszUID, [MarshalAs(UnmanagedType.LPStr)] string cszDeviceName, [MarshalAs(UnmanagedType.LPStr)] string cszDevicePWD);

            /// <summary>
            /// Declared with a raw uint pointer, so the public wrapper must pin the caller's
            /// variable before calling it.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("IOTCAPIs", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="IOTC_Get_Login_Info")]
            internal static extern unsafe int IOTCGetLoginInfo_0(uint* pnLoginInfo);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("IOTCAPIs", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="IOTC_Get_Login_Info_ByCallBackFn")]
            internal static extern void IOTCGetLoginInfoByCallBackFn_0(global::System.IntPtr pfxLoginInfoFn);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("IOTCAPIs", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="IOTC_Listen")]
            internal static extern int IOTCListen_0(uint nTimeout);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("IOTCAPIs", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="IOTC_Listen_Exit")]
            internal static extern void IOTCListenExit_0();

            [SuppressUnmanagedCodeSecurity]
            [DllImport("IOTCAPIs", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="IOTC_Connect_ByUID")]
            internal static extern int IOTCConnectByUID_0([MarshalAs(UnmanagedType.LPStr)] string cszUID);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("IOTCAPIs", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="IOTC_Get_SessionID")]
            internal static extern int IOTCGetSessionID_0();

            [SuppressUnmanagedCodeSecurity]
            [DllImport("IOTCAPIs", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="IOTC_Connect_ByUID_Parallel")]
            internal static extern int IOTCConnectByUIDParallel_0([MarshalAs(UnmanagedType.LPStr)] string cszUID, int SID);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("IOTCAPIs", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="IOTC_Connect_Stop")]
            internal static extern void IOTCConnectStop_0();

            [SuppressUnmanagedCodeSecurity]
            [DllImport("IOTCAPIs", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="IOTC_Connect_Stop_BySID")]
            internal static extern int IOTCConnectStopBySID_0(int SID);

            /// <summary>
            /// The three pointer parameters match what the wrapper pins or receives from its
            /// caller. The channel byte comes last, as in the native export.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("IOTCAPIs", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="IOTC_Session_Read_Check_Lost")]
            internal static extern unsafe int IOTCSessionReadCheckLost_0(int nIOTCSessionID, sbyte* abBuf, int nMaxBufSize, uint nTimeout, ushort* pnPacketSN, sbyte* pbFlagLost, byte nIOTCChannelID);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("IOTCAPIs", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="IOTC_Session_Check")]
            internal static extern int IOTCSessionCheck_0(int nIOTCSessionID, global::System.IntPtr psSessionInfo);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("IOTCAPIs", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="IOTC_Session_Check_Ex")]
            internal static extern int IOTCSessionCheckEx_0(int nIOTCSessionID, global::System.IntPtr psSessionInfo);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("IOTCAPIs", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="IOTC_Session_Check_ByCallBackFn")]
            internal static extern int IOTCSessionCheckByCallBackFn_0(int nIOTCSessionID, global::System.IntPtr pfxSessionStatusFn);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("IOTCAPIs", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="IOTC_Session_Read")]
            internal static extern unsafe int IOTCSessionRead_0(int nIOTCSessionID, sbyte* abBuf, int nMaxBufSize, uint nTimeout, byte nIOTCChannelID);

            /// <summary>
            /// Declared with byte[] rather than a string, so the bytes from PayloadBytes pass
            /// through with no character set conversion by the marshaller.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("IOTCAPIs", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="IOTC_Session_Write")]
            internal static extern int IOTCSessionWrite_0(int nIOTCSessionID, byte[] cabBuf, int nBufSize, byte nIOTCChannelID);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("IOTCAPIs", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="IOTC_Session_Close")]
            internal static extern void IOTCSessionClose_0(int nIOTCSessionID);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("IOTCAPIs", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="IOTC_Session_Get_Free_Channel")]
            internal static extern int IOTCSessionGetFreeChannel_0(int nIOTCSessionID);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("IOTCAPIs", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="IOTC_Session_Channel_ON")]
            internal static extern int IOTCSessionChannelON_0(int nIOTCSessionID, byte nIOTCChannelID);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("IOTCAPIs", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="IOTC_Session_Channel_OFF")]
            internal static extern int IOTCSessionChannelOFF_0(int nIOTCSessionID, byte nIOTCChannelID);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("IOTCAPIs", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="IOTC_Session_Channel_Check_ON_OFF")]
            internal static extern int IOTCSessionChannelCheckONOFF_0(int nIOTCSessionID, byte nIOTCChannelID);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("IOTCAPIs", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="IOTC_Lan_Search")]
            internal static extern int IOTCLanSearch_0(global::System.IntPtr psLanSearchInfo, int nArrayLen, int nWaitTimeMs);

            /// <summary>
            /// The sbyte pointer is passed as is, and no LPStr conversion happens for this path.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("IOTCAPIs", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="IOTC_Set_Log_Path")]
            internal static extern unsafe void IOTCSetLogPath_0(sbyte* path, int nMaxSize);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("IOTCAPIs", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="IOTC_Set_Partial_Encryption")]
            internal static extern int IOTCSetPartialEncryption_0(int nIOTCSessionID, byte bPartialEncryption);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("IOTCAPIs", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="IOTC_Set_Device_Name")]
            internal static extern void IOTCSetDeviceName_0([MarshalAs(UnmanagedType.LPStr)] string cszDeviceName);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("IOTCAPIs", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="IOTC_Lan_Search2")]
            internal static extern int IOTCLanSearch2_0(global::System.IntPtr psLanSearchInfo2, int nArrayLen, int nWaitTimeMs);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("IOTCAPIs", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="IOTC_Lan_Search2_Ex")]
            internal static extern int IOTCLanSearch2Ex_0(global::System.IntPtr psLanSearchInfo2, int nArrayLen, int nWaitTimeMs, int nSendIntervalMs);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("IOTCAPIs", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="IOTC_Search_Device_Start")]
            internal static extern int IOTCSearchDeviceStart_0(int nWaitTimeMs, int nSendIntervalMs);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("IOTCAPIs", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="IOTC_Search_Device_Result")]
            internal static extern int IOTCSearchDeviceResult_0(global::System.IntPtr psSearchDeviceInfo, int nArrayLen, int nGetAll);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("IOTCAPIs", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="IOTC_Search_Device_Stop")]
            internal static extern int IOTCSearchDeviceStop_0();

            [SuppressUnmanagedCodeSecurity]
            [DllImport("IOTCAPIs", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="IOTC_TCPRelayOnly_TurnOn")]
            internal static extern void IOTCTCPRelayOnlyTurnOn_0();

            [SuppressUnmanagedCodeSecurity]
            [DllImport("IOTCAPIs", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="IOTC_Setup_LANConnection_Timeout")]
            internal static extern void IOTCSetupLANConnectionTimeout_0(uint nTimeout);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("IOTCAPIs", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="IOTC_Setup_P2PConnection_Timeout")]
            internal static extern void IOTCSetupP2PConnectionTimeout_0(uint nTimeout);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("IOTCAPIs", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="IOTC_ReInitSocket")]
            internal static extern int IOTCReInitSocket_0(ushort nUDPPort);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("IOTCAPIs", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="IOTC_Setup_DetectNetwork_Timeout")]
            internal static extern void IOTCSetupDetectNetworkTimeout_0(uint nTimeout);

            /// <summary>
            /// Same byte[] declaration as IOTC_Session_Write, with an extra unsigned timeout.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("IOTCAPIs", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="IOTC_Session_Write_Reliable")]
            internal static extern int IOTCSessionWriteReliable_0(int nIOTCSessionID, byte[] cabBuf, int nBufSize, byte nIOTCChannelID, uint nTimeout);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("IOTCAPIs", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="IOTC_Session_Write_Reliable_Abort")]
            internal static extern int IOTCSessionWriteReliableAbort_0(int nIOTCSessionID, byte nIOTCChannelID);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("IOTCAPIs", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="IOTC_Setup_Session_Alive_Timeout")]
            internal static extern void IOTCSetupSessionAliveTimeout_0(uint nTimeout);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("IOTCAPIs", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="IOTC_Set_Connection_Option")]
            internal static extern int IOTCSetConnectionOption_0(global::System.IntPtr S_ConnectOption);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("IOTCAPIs", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="IOTC_Setup_ErrorUpload")]
            internal static extern void IOTCSetupErrorUpload_0(int bEnable);

            /// <summary>
            /// Takes the callback as an IntPtr, so the public wrapper does the conversion from
            /// delegate to function pointer.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("IOTCAPIs", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="IOTC_ConnModeChange_CallBack")]
            internal static extern void IOTCConnModeChangeCallBack_0(global::System.IntPtr fpCallback);

            /// <summary>
            /// The library name IOTCAPIs is resolved by the runtime on first call to any of these
            /// externs, and a missing export causes a failure only when that entry point is called.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("IOTCAPIs", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="IOTC_Setup_Device_Search_VirtualPort")]
            internal static extern int IOTCSetupDeviceSearchVirtualPort_0(int nPort);
        }
    }
}
