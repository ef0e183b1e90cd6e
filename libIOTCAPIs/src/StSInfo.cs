/*
 * Wraps a 64-byte native record (mode bytes, a UID buffer, a remote IP buffer and port, packet
 * counters, a version, three ushort IDs, a NAT type byte and a secure flag) in a managed object
 * that either owns an unmanaged block or wraps one owned elsewhere. Owning instances allocate with
 * AllocHGlobal, register in NativeToManagedMap under the block address, and free the block in
 * Dispose. Instances made by __CreateInstance from an IntPtr do none of this. All reads and writes
 * go through the __Internal layout at __Instance.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

// ReSharper disable InconsistentNaming

namespace libIOTCAPIs
{
    public class StSInfo : IDisposable
    {
        /// <summary>
        /// Wraps the address without copying or owning it, so no map entry is made and Dispose
        /// leaves the memory alone; the caller keeps it alive.
        /// </summary>
        public static unsafe StSInfo __CreateInstance(IntPtr native, bool skipVTables = false)
        {
            return new StSInfo(native.ToPointer(), skipVTables);
        }

        /// <summary>
        /// Produces an owning instance holding its own 64-byte copy of the value.
        /// </summary>
        public static StSInfo __CreateInstance(StSInfo.__Internal native, bool skipVTables = false)
        {
            return new StSInfo(native, skipVTables);
        }

        /// <summary>
        /// Allocates 64 bytes to match the Size of __Internal and stores the struct there before
        /// the chained constructor sees the pointer.
        /// </summary>
        private unsafe static void* __CopyValue(StSInfo.__Internal native)
        {
            var intPtr = Marshal.AllocHGlobal(64);
            *(StSInfo.__Internal*)((void*)intPtr) = native;
            return intPtr.ToPointer();
        }

        /// <summary>
        /// The chained call sets __Instance first, so the ownership flag and map key both refer to
        /// the freshly copied block.
        /// </summary>
        private unsafe StSInfo(StSInfo.__Internal native, bool skipVTables = false) : this(__CopyValue(native), skipVTables)
        {
            __ownsNativeInstance = true;
            NativeToManagedMap[__Instance] = this;
        }

        /// <summary>
        /// With a null pointer, __Instance stays IntPtr.Zero; Dispose on such an instance then only
        /// tries to remove a Zero key.
        /// </summary>
        protected unsafe StSInfo(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new IntPtr(native);
        }

        public unsafe StSInfo()
        {
            // The 64 bytes are not zeroed, so counters and IDs hold leftover values until they are
            // written.
            __Instance = Marshal.AllocHGlobal(64);
            __ownsNativeInstance = true;
            NativeToManagedMap[__Instance] = this;
        }

        public unsafe StSInfo(libIOTCAPIs.StSInfo _0)
        {
            // Copies the full 64 bytes from _0's block, so the new instance is independent of _0
            // from here on; _0 must still hold a live block.
            __Instance = Marshal.AllocHGlobal(64);
            __ownsNativeInstance = true;
            NativeToManagedMap[__Instance] = this;
            *(StSInfo.__Internal*)((void*)__Instance) = *(StSInfo.__Internal*)((void*)_0.__Instance);
        }

        public void Dispose()
        {
            Dispose(disposing: true);
        }

        /// <summary>
        /// An owning instance frees its block on the first call only. A non-owning instance
        /// only removes its map entry, and it has none.
        /// </summary>
        public virtual void Dispose(bool disposing)
        {
            StSInfo removed;
            // Removal runs for owning and non-owning instances alike, and the disposing argument
            // is not consulted.
            NativeToManagedMap.TryRemove(__Instance, out removed);
            if (__ownsNativeInstance)
            {
                Marshal.FreeHGlobal(__Instance);
                __ownsNativeInstance = false;
            }
        }

        protected int __PointerAdjustment;

        /// <summary>
        /// One static table for all StSInfo instances, keyed by block address; its strong reference
        /// keeps an undisposed owner alive.
        /// </summary>
        public static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, StSInfo> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, StSInfo>();

        protected unsafe void*[] __OriginalVTables;

        /// <summary>
        /// True only for instances that allocated their block; it is cleared after FreeHGlobal so a
        /// repeat Dispose does not free again.
        /// </summary>
        protected bool __ownsNativeInstance;

        public IntPtr __Instance { get; protected set; }

        /// <summary>
        /// Offsets trace as follows: Mode at 0, CorD at 1, UID from 2 to 22, RemoteIP from 23 to
        /// 39, and RemotePort at 40 to 41. Bytes 42 and 43 are skipped so TX_Packetcount starts on
        /// 44, a multiple of 4. Counters follow at 44, 48 and 52, ushorts at 56, 58 and 60, and
        /// NatType and isSecure at 62 and 63 end exactly at 64.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 64)]
        public struct __Internal
        {
            [FieldOffset(0)]
            public byte Mode;

            [FieldOffset(1)]
            public sbyte CorD;

            /// <summary>
            /// The 21-byte UID buffer starts at offset 2 because Mode and CorD take the first two
            /// bytes; __dummy_UID_1 to _20 overlay offsets 3 to 22.
            /// </summary>
            [FieldOffset(2)]
            public StSInfo.__Internal._UID_e__FixedBuffer UID;

            [FieldOffset(3)]
            public sbyte __dummy_UID_1;

            [FieldOffset(4)]
            public sbyte __dummy_UID_2;

            [FieldOffset(5)]
            public sbyte __dummy_UID_3;

            [FieldOffset(6)]
            public sbyte __dummy_UID_4;

            [FieldOffset(7)]
            public sbyte __dummy_UID_5;

            [FieldOffset(8)]
            public sbyte __dummy_UID_6;

            [FieldOffset(9)]
            public sbyte __dummy_UID_7;

            [FieldOffset(10)]
            public sbyte __dummy_UID_8;

            [FieldOffset(11)]
            public sbyte __dummy_UID_9;

            [FieldOffset(12)]
            public sbyte __dummy_UID_10;

            [FieldOffset(13)]
            public sbyte __dummy_UID_11;

            [FieldOffset(14)]
            public sbyte __dummy_UID_12;

            [FieldOffset(15)]
            public sbyte __dummy_UID_13;

            [FieldOffset(16)]
            public sbyte __dummy_UID_14;

            [FieldOffset(17)]
            public sbyte __dummy_UID_15;

            [FieldOffset(18)]
            public sbyte __dummy_UID_16;

            [FieldOffset(19)]
            public sbyte __dummy_UID_17;

            [FieldOffset(20)]
            public sbyte __dummy_UID_18;

            [FieldOffset(21)]
            public sbyte __dummy_UID_19;

            [FieldOffset(22)]
            public sbyte __dummy_UID_20;

            /// <summary>
            /// RemoteIP takes 17 bytes, from 23 to 39, one more than the IP buffer in
            /// StLanSearchInfo.
            /// </summary>
            [FieldOffset(23)]
            public StSInfo.__Internal._RemoteIP_e__FixedBuffer RemoteIP;

            [FieldOffset(24)]
            public sbyte __dummy_RemoteIP_1;

            [FieldOffset(25)]
            public sbyte __dummy_RemoteIP_2;

            [FieldOffset(26)]
            public sbyte __dummy_RemoteIP_3;

            [FieldOffset(27)]
            public sbyte __dummy_RemoteIP_4;

            [FieldOffset(28)]
            public sbyte __dummy_RemoteIP_5;

            [FieldOffset(29)]
            public sbyte __dummy_RemoteIP_6;

            [FieldOffset(30)]
            public sbyte __dummy_RemoteIP_7;

            [FieldOffset(31)]
            public sbyte __dummy_RemoteIP_8;

            [FieldOffset(32)]
            public sbyte __dummy_RemoteIP_9;

            [FieldOffset(33)]
            public sbyte __dummy_RemoteIP_10;

            [FieldOffset(34)]
            public sbyte __dummy_RemoteIP_11;

            [FieldOffset(35)]
            public sbyte __dummy_RemoteIP_12;

            [FieldOffset(36)]
            public sbyte __dummy_RemoteIP_13;

            [FieldOffset(37)]
            public sbyte __dummy_RemoteIP_14;

            [FieldOffset(38)]
            public sbyte __dummy_RemoteIP_15;

            [FieldOffset(39)]
            public sbyte __dummy_RemoteIP_16;

            [FieldOffset(40)]
            public ushort RemotePort;

            [FieldOffset(44)]
            public uint TX_Packetcount;

            [FieldOffset(48)]
            public uint RX_Packetcount;

            [FieldOffset(52)]
            public uint IOTCVersion;

            [FieldOffset(56)]
            public ushort VID;

            [FieldOffset(58)]
            public ushort PID;

            [FieldOffset(60)]
            public ushort GID;

            [FieldOffset(62)]
            public byte NatType;

            [FieldOffset(63)]
            public byte isSecure;

            [SuppressUnmanagedCodeSecurity]
            [DllImport("IOTCAPIs", CallingConvention = CallingConvention.Cdecl, EntryPoint="??0st_SInfo@@QEAA@AEBU0@@Z")]
            internal static extern IntPtr cctor_1(IntPtr instance, IntPtr _0);

            /// <summary>
            /// Size 17 stretches the one declared sbyte to cover all of RemoteIP.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, Size = 17)]
            [System.Runtime.CompilerServices.UnsafeValueType()]
            public struct _RemoteIP_e__FixedBuffer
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
