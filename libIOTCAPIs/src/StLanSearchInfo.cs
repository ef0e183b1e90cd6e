/*
 * Wraps a 42-byte native record (a UID buffer, an IP buffer, a port and a reserved byte) in a
 * managed object that either owns an unmanaged block or points at one owned elsewhere. Owning
 * instances come from the public constructors or from __CreateInstance with an __Internal value.
 * Each of these allocates with AllocHGlobal, registers itself in NativeToManagedMap under the
 * block address, and frees the block in Dispose. __CreateInstance with an IntPtr only wraps the
 * address, and all field access goes through the __Internal layout at __Instance.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

// ReSharper disable InconsistentNaming

namespace libIOTCAPIs
{
    public class StLanSearchInfo : IDisposable
    {
        /// <summary>
        /// Wraps the address without copying: the result does not own the block, gets no map entry,
        /// and Dispose will not free it, so the caller must keep the memory alive while the wrapper
        /// is in use.
        /// </summary>
        public static unsafe StLanSearchInfo __CreateInstance(IntPtr native, bool skipVTables = false)
        {
            return new StLanSearchInfo(native.ToPointer(), skipVTables);
        }

        /// <summary>
        /// The struct arrives by value, so the result owns a fresh 42-byte copy, and later changes
        /// to the caller's struct do not reach it.
        /// </summary>
        public static StLanSearchInfo __CreateInstance(StLanSearchInfo.__Internal native, bool skipVTables = false)
        {
            return new StLanSearchInfo(native, skipVTables);
        }

        /// <summary>
        /// Runs before the chained constructor body. It allocates 42 bytes, the Size of __Internal,
        /// and writes the whole struct into them in one assignment.
        /// </summary>
        private unsafe static void* __CopyValue(StLanSearchInfo.__Internal native)
        {
            var intPtr = Marshal.AllocHGlobal(42);
            *(StLanSearchInfo.__Internal*)((void*)intPtr) = native;
            return intPtr.ToPointer();
        }

        /// <summary>
        /// The chained call sets __Instance to the new block first, so ownership and the map entry
        /// are recorded under that block's address.
        /// </summary>
        private unsafe StLanSearchInfo(StLanSearchInfo.__Internal native, bool skipVTables = false) : this(__CopyValue(native), skipVTables)
        {
            __ownsNativeInstance = true;
            NativeToManagedMap[__Instance] = this;
        }

        /// <summary>
        /// A null pointer leaves __Instance as IntPtr.Zero. This path sets neither ownership nor a
        /// map entry, so both are left to the calling constructor.
        /// </summary>
        protected unsafe StLanSearchInfo(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new IntPtr(native);
        }

        public StLanSearchInfo()
        {
            // AllocHGlobal does not zero the block, so every field holds leftover bytes until it
            // is written.
            __Instance = Marshal.AllocHGlobal(42);
            __ownsNativeInstance = true;
            NativeToManagedMap[__Instance] = this;
        }

        public unsafe StLanSearchInfo(libIOTCAPIs.StLanSearchInfo _0)
        {
            // Copies all 42 bytes from _0's block into a new block, after which the two instances
            // change and are disposed independently; _0 must still hold a live block.
            __Instance = Marshal.AllocHGlobal(42);
            __ownsNativeInstance = true;
            NativeToManagedMap[__Instance] = this;
            *(StLanSearchInfo.__Internal*)((void*)__Instance) = *(StLanSearchInfo.__Internal*)((void*)_0.__Instance);
        }

        public void Dispose()
        {
            Dispose(disposing: true);
        }

        /// <summary>
        /// Only owning instances free memory, and only on the first call.
        /// </summary>
        public virtual void Dispose(bool disposing)
        {
            // The map entry is removed whether or not the block is owned, and the disposing flag
            // does not change what happens.
            StLanSearchInfo removed;
            NativeToManagedMap.TryRemove(__Instance, out removed);
            if (__ownsNativeInstance)
            {
                Marshal.FreeHGlobal(__Instance);
                __ownsNativeInstance = false;
            }
        }

        protected int __PointerAdjustment;

        /// <summary>
        /// Shared by all instances and threads and keyed by block address; an entry holds a strong
        /// reference, so an owning instance stays reachable until Dispose removes it.
        /// </summary>
        public static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, StLanSearchInfo> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, StLanSearchInfo>();

        protected unsafe void*[] __OriginalVTables;

        protected bool __ownsNativeInstance;

        public IntPtr __Instance { get; protected set; }

        /// <summary>
        /// Offsets trace as follows: UID covers 0 to 20 (21 bytes) and IP covers 21 to 36 (16
        /// bytes). Byte 37 is skipped so the ushort port lands on the even offset 38, Reserved sits
        /// at 40, and byte 41 pads the total to 42.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 42)]
        public struct __Internal
        {
            /// <summary>
            /// The buffer struct declares one sbyte but has Size 21, so it covers offsets 0 to 20;
            /// each __dummy_UID_n field overlays byte n of it, giving one named field per byte.
            /// </summary>
            [FieldOffset(0)]
            public StLanSearchInfo.__Internal._UID_e__FixedBuffer UID;

            [FieldOffset(1)]
            public sbyte __dummy_UID_1;

            [FieldOffset(2)]
            public sbyte __dummy_UID_2;

            [FieldOffset(3)]
            public sbyte __dummy_UID_3;

            [FieldOffset(4)]
            public sbyte __dummy_UID_4;

            [FieldOffset(5)]
            public sbyte __dummy_UID_5;

            [FieldOffset(6)]
            public sbyte __dummy_UID_6;

            [FieldOffset(7)]
            public sbyte __dummy_UID_7;

            [FieldOffset(8)]
            public sbyte __dummy_UID_8;

            [FieldOffset(9)]
            public sbyte __dummy_UID_9;

            [FieldOffset(10)]
            public sbyte __dummy_UID_10;

            [FieldOffset(11)]
            public sbyte __dummy_UID_11;

            [FieldOffset(12)]
            public sbyte __dummy_UID_12;

            [FieldOffset(13)]
            public sbyte __dummy_UID_13;

            [FieldOffset(14)]
            public sbyte __dummy_UID_14;

            [FieldOffset(15)]
            public sbyte __dummy_UID_15;

            [FieldOffset(16)]
            public sbyte __dummy_UID_16;

            [FieldOffset(17)]
            public sbyte __dummy_UID_17;

            [FieldOffset(18)]
            public sbyte __dummy_UID_18;

            [FieldOffset(19)]
            public sbyte __dummy_UID_19;

            [FieldOffset(20)]
            public sbyte __dummy_UID_20;

            [FieldOffset(21)]
            public StLanSearchInfo.__Internal._IP_e__FixedBuffer IP;

            [FieldOffset(22)]
            public sbyte __dummy_IP_1;

            [FieldOffset(23)]
            public sbyte __dummy_IP_2;

            [FieldOffset(24)]
            public sbyte __dummy_IP_3;

            [FieldOffset(25)]
            public sbyte __dummy_IP_4;

            [FieldOffset(26)]
            public sbyte __dummy_IP_5;

            [FieldOffset(27)]
            public sbyte __dummy_IP_6;

            [FieldOffset(28)]
            public sbyte __dummy_IP_7;

            [FieldOffset(29)]
            public sbyte __dummy_IP_8;

            [FieldOffset(30)]
            public sbyte __dummy_IP_9;

            [FieldOffset(31)]
            public sbyte __dummy_IP_10;

            [FieldOffset(32)]
            public sbyte __dummy_IP_11;

            [FieldOffset(33)]
            public sbyte __dummy_IP_12;

            [FieldOffset(34)]
            public sbyte __dummy_IP_13;

            [FieldOffset(35)]
            public sbyte __dummy_IP_14;

            [FieldOffset(36)]
            public sbyte __dummy_IP_15;

            [FieldOffset(38)]
            public ushort port;

            [FieldOffset(40)]
            public sbyte Reserved;

            [SuppressUnmanagedCodeSecurity]
            [DllImport("IOTCAPIs", CallingConvention = CallingConvention.Cdecl, EntryPoint="??0st_LanSearchInfo@@QEAA@AEBU0@@Z")]
            internal static extern IntPtr cctor_1(IntPtr instance, IntPtr _0);

            /// <summary>
            /// One declared field plus Size 16 makes this struct fill the 16 bytes from offset 21
            /// through 36.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, Size = 16)]
            [System.Runtime.CompilerServices.UnsafeValueType()]
            public struct _IP_e__FixedBuffer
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
