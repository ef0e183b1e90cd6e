/*
 * Wraps a 96-byte native record in a managed object that either owns an unmanaged block or wraps
 * one owned elsewhere. The record carries a leading uint size, most of StSInfo's fields at shifted
 * offsets, separate local and remote NAT types, a relay type, a net state, and a remote WAN
 * address and port. Owning instances allocate with AllocHGlobal, register in NativeToManagedMap
 * under the block address, and free the block on the first Dispose. Instances wrapped from an
 * IntPtr neither register nor free. Field access goes through __Internal at __Instance.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

// ReSharper disable InconsistentNaming

namespace libIOTCAPIs
{
    public class StSInfoEx : IDisposable
    {
        /// <summary>
        /// Wraps the address as is, without copying, ownership or a map entry, so Dispose never
        /// frees it and the caller must keep it valid.
        /// </summary>
        public static unsafe StSInfoEx __CreateInstance(IntPtr native, bool skipVTables = false)
        {
            return new StSInfoEx(native.ToPointer(), skipVTables);
        }

        /// <summary>
        /// Yields an owning instance with its own 96-byte copy of the value passed in.
        /// </summary>
        public static StSInfoEx __CreateInstance(StSInfoEx.__Internal native, bool skipVTables = false)
        {
            return new StSInfoEx(native, skipVTables);
        }

        /// <summary>
        /// Allocates 96 bytes, the Size of __Internal, and writes the struct in one assignment;
        /// this runs before the chained constructor stores the pointer.
        /// </summary>
        private unsafe static void* __CopyValue(StSInfoEx.__Internal native)
        {
            var intPtr = Marshal.AllocHGlobal(96);
            *(StSInfoEx.__Internal*)((void*)intPtr) = native;
            return intPtr.ToPointer();
        }

        /// <summary>
        /// __Instance is set by the chained call first, so the map key and the ownership flag both
        /// refer to the copied block.
        /// </summary>
        private unsafe StSInfoEx(StSInfoEx.__Internal native, bool skipVTables = false) : this(__CopyValue(native), skipVTables)
        {
            __ownsNativeInstance = true;
            NativeToManagedMap[__Instance] = this;
        }

        /// <summary>
        /// A null pointer leaves __Instance as IntPtr.Zero, and this path never registers or claims
        /// ownership.
        /// </summary>
        protected unsafe StSInfoEx(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new IntPtr(native);
        }

        public StSInfoEx()
        {
            // The fresh block is not zeroed, so size and every other field hold leftover bytes
            // until written.
            __Instance = Marshal.AllocHGlobal(96);
            __ownsNativeInstance = true;
            NativeToManagedMap[__Instance] = this;
        }

        public unsafe StSInfoEx(libIOTCAPIs.StSInfoEx _0)
        {
            // Copies all 96 bytes from _0's block into a new one; the instances are independent
            // afterwards, and _0 must still hold a live block.
            __Instance = Marshal.AllocHGlobal(96);
            __ownsNativeInstance = true;
            NativeToManagedMap[__Instance] = this;
            *(StSInfoEx.__Internal*)((void*)__Instance) = *(StSInfoEx.__Internal*)((void*)_0.__Instance);
        }

        public void Dispose()
        {
            Dispose(disposing: true);
        }

        /// <summary>
        /// An owning instance frees its block on the first call only. Wrapped instances are only
        /// unregistered.
        /// </summary>
        public virtual void Dispose(bool disposing)
        {
            StSInfoEx removed;
            // The entry is removed for any instance, and the disposing argument does not alter the
            // outcome.
            NativeToManagedMap.TryRemove(__Instance, out removed);
            if (__ownsNativeInstance)
            {
                Marshal.FreeHGlobal(__Instance);
                __ownsNativeInstance = false;
            }
        }

        protected int __PointerAdjustment;

        /// <summary>
        /// A static table for all StSInfoEx instances, keyed by block address. An entry keeps its
        /// owner reachable until Dispose removes it.
        /// </summary>
        public static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, StSInfoEx> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, StSInfoEx>();

        protected unsafe void*[] __OriginalVTables;

        /// <summary>
        /// Set only by the allocating constructors, and cleared after the free so a second Dispose
        /// skips FreeHGlobal.
        /// </summary>
        protected bool __ownsNativeInstance;

        public IntPtr __Instance { get; protected set; }

        /// <summary>
        /// Offsets trace as follows: size covers 0 to 3, Mode sits at 4 and CorD at 5, UID runs
        /// from 6 to 26, RemoteIP from 27 to 43, and RemotePort covers 44 to 45. Bytes 46 and 47
        /// are skipped, putting the counters and version at 48, 52 and 56, and the ushort IDs at
        /// 60, 62 and 64. Four flag bytes fill 66 to 69, 70 and 71 pad NetState to 72, RemoteWANIP
        /// runs from 76 to 92, and byte 93 is skipped so RemoteWANPort ends at 96.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 96)]
        public struct __Internal
        {
            /// <summary>
            /// No code in this class sets size. It carries whatever the copied struct or the fresh
            /// block held.
            /// </summary>
            [FieldOffset(0)]
            public uint size;

            [FieldOffset(4)]
            public byte Mode;

            [FieldOffset(5)]
            public sbyte CorD;

            /// <summary>
            /// UID starts at 6 here, four bytes later than in StSInfo, because size occupies 0 to
            /// 3. An StSInfo block therefore cannot be read through this layout.
            /// </summary>
            [FieldOffset(6)]
            public StSInfoEx.__Internal._UID_e__FixedBuffer UID;

            [FieldOffset(7)]
            public sbyte __dummy_UID_1;

            [FieldOffset(8)]
            public sbyte __dummy_UID_2;

            [FieldOffset(9)]
            public sbyte __dummy_UID_3;

            [FieldOffset(10)]
            public sbyte __dummy_UID_4;

            [FieldOffset(11)]
            public sbyte __dummy_UID_5;

            [FieldOffset(12)]
            public sbyte __dummy_UID_6;

            [FieldOffset(13)]
            public sbyte __dummy_UID_7;

            [FieldOffset(14)]
            public sbyte __dummy_UID_8;

            [FieldOffset(15)]
            public sbyte __dummy_UID_9;

            [FieldOffset(16)]
            public sbyte __dummy_UID_10;

            [FieldOffset(17)]
            public sbyte __dummy_UID_11;

            [FieldOffset(18)]
            public sbyte __dummy_UID_12;

            [FieldOffset(19)]
            public sbyte __dummy_UID_13;

            [FieldOffset(20)]
            public sbyte __dummy_UID_14;

            [FieldOffset(21)]
            public sbyte __dummy_UID_15;

            [FieldOffset(22)]
            public sbyte __dummy_UID_16;

            [FieldOffset(23)]
            public sbyte __dummy_UID_17;

            [FieldOffset(24)]
            public sbyte __dummy_UID_18;

            [FieldOffset(25)]
            public sbyte __dummy_UID_19;

            [FieldOffset(26)]
            public sbyte __dummy_UID_20;

            /// <summary>
            /// RemoteIP is 17 bytes, from 27 through 43, with __dummy_RemoteIP_1 to _16 overlaying
            /// 28 through 43.
            /// </summary>
            [FieldOffset(27)]
            public StSInfoEx.__Internal._RemoteIP_e__FixedBuffer RemoteIP;

            [FieldOffset(28)]
            public sbyte __dummy_RemoteIP_1;

            [FieldOffset(29)]
            public sbyte __dummy_RemoteIP_2;

            [FieldOffset(30)]
            public sbyte __dummy_RemoteIP_3;

            [FieldOffset(31)]
            public sbyte __dummy_RemoteIP_4;

            [FieldOffset(32)]
            public sbyte __dummy_RemoteIP_5;

            [FieldOffset(33)]
            public sbyte __dummy_RemoteIP_6;

            [FieldOffset(34)]
            public sbyte __dummy_RemoteIP_7;

            [FieldOffset(35)]
            public sbyte __dummy_RemoteIP_8;

            [FieldOffset(36)]
            public sbyte __dummy_RemoteIP_9;

            [FieldOffset(37)]
            public sbyte __dummy_RemoteIP_10;

            [FieldOffset(38)]
            public sbyte __dummy_RemoteIP_11;

            [FieldOffset(39)]
            public sbyte __dummy_RemoteIP_12;

            [FieldOffset(40)]
            public sbyte __dummy_RemoteIP_13;

            [FieldOffset(41)]
            public sbyte __dummy_RemoteIP_14;

            [FieldOffset(42)]
            public sbyte __dummy_RemoteIP_15;

            [FieldOffset(43)]
            public sbyte __dummy_RemoteIP_16;

            /// <summary>
            /// RemotePort lands on the even offset 44 right after RemoteIP, and bytes 46 and 47
            /// keep TX_Packetcount on a 4-byte boundary at 48.
            /// </summary>
            [FieldOffset(44)]
            public ushort RemotePort;

            [FieldOffset(48)]
            public uint TX_Packetcount;

            [FieldOffset(52)]
            public uint RX_Packetcount;

            [FieldOffset(56)]
            public uint IOTCVersion;

            [FieldOffset(60)]
            public ushort VID;

            [FieldOffset(62)]
            public ushort PID;

            [FieldOffset(64)]
            public ushort GID;

            /// <summary>
            /// isSecure sits at 66, before the NAT bytes, whereas StSInfo puts its secure flag
            /// after NatType. Code that moves values between the two types must match fields by
            /// name, not by offset.
            /// </summary>
            [FieldOffset(66)]
            public byte isSecure;

            [FieldOffset(67)]
            public byte LocalNatType;

            [FieldOffset(68)]
            public byte RemoteNatType;

            [FieldOffset(69)]
            public byte RelayType;

            /// <summary>
            /// Bytes 70 and 71 are skipped so the uint NetState starts at 72, a multiple of 4.
            /// </summary>
            [FieldOffset(72)]
            public uint NetState;

            /// <summary>
            /// RemoteWANIP mirrors RemoteIP's 17-byte shape and covers 76 to 92, with
            /// __dummy_RemoteWANIP_1 to _16 overlaying 77 to 92.
            /// </summary>
            [FieldOffset(76)]
            public libIOTCAPIs.StSInfoEx.__Internal._RemoteWANIP_e__FixedBuffer RemoteWANIP;

            [FieldOffset(77)]
            public sbyte __dummy_RemoteWANIP_1;

            [FieldOffset(78)]
            public sbyte __dummy_RemoteWANIP_2;

            [FieldOffset(79)]
            public sbyte __dummy_RemoteWANIP_3;

            [FieldOffset(80)]
            public sbyte __dummy_RemoteWANIP_4;

            [FieldOffset(81)]
            public sbyte __dummy_RemoteWANIP_5;

            [FieldOffset(82)]
            public sbyte __dummy_RemoteWANIP_6;

            [FieldOffset(83)]
            public sbyte __dummy_RemoteWANIP_7;

            [FieldOffset(84)]
            public sbyte __dummy_RemoteWANIP_8;

            [FieldOffset(85)]
            public sbyte __dummy_RemoteWANIP_9;

            [FieldOffset(86)]
            public sbyte __dummy_RemoteWANIP_10;

            [FieldOffset(87)]
            public sbyte __dummy_RemoteWANIP_11;

            [FieldOffset(88)]
            public sbyte __dummy_RemoteWANIP_12;

            [FieldOffset(89)]
            public sbyte __dummy_RemoteWANIP_13;

            [FieldOffset(90)]
            public sbyte __dummy_RemoteWANIP_14;

            [FieldOffset(91)]
            public sbyte __dummy_RemoteWANIP_15;

            [FieldOffset(92)]
            public sbyte __dummy_RemoteWANIP_16;

            /// <summary>
            /// Byte 93 is skipped so this ushort sits at the even offset 94, and its two bytes end
            /// the record at exactly 96.
            /// </summary>
            [FieldOffset(94)]
            public ushort RemoteWANPort;

            [SuppressUnmanagedCodeSecurity]
            [DllImport("IOTCAPIs", CallingConvention = CallingConvention.Cdecl, EntryPoint="??0st_SInfoEx@@QEAA@AEBU0@@Z")]
            internal static extern IntPtr cctor_1(IntPtr instance, IntPtr _0);

            [StructLayout(LayoutKind.Sequential, Size = 17)]
            [System.Runtime.CompilerServices.UnsafeValueType()]
            public struct _RemoteIP_e__FixedBuffer
            {
                public sbyte FixedElementField;
            }

            /// <summary>
            /// Size 17 makes the one declared sbyte span the full RemoteWANIP range.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, Size = 17)]
            [System.Runtime.CompilerServices.UnsafeValueType()]
            public struct _RemoteWANIP_e__FixedBuffer
            {
                public sbyte FixedElementField;
            }

            [StructLayout(LayoutKind.Sequential, Size = 21)]
            [System.Runtime.CompilerServices.UnsafeValueType()]
            public struct _UID_e__FixedBuffer
            {
                public sbyte FixedElementField;
            }
        }
    }

}
