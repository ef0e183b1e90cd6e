/*
 * Wraps a 180-byte native record made of fixed-size byte buffers, a port number, a reserved byte
 * and an int. A public constructor, the copy constructor or the struct overload of
 * __CreateInstance allocates a block that the wrapper owns and records in NativeToManagedMap. The
 * IntPtr overload only views memory owned elsewhere. Dispose unregisters the address and frees the
 * block when owned, then clears ownership so that a repeat call frees nothing.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Collections.Concurrent;

namespace libIOTCAPIs
{
    public unsafe class StSearchDeviceInfo : IDisposable
    {
        /// <summary>
        /// Offsets follow natural alignment: UID fills bytes 0–20 and IP 21–36, and byte 37 pads so
        /// the two-byte port sits at 38. DeviceName fills 40–171 and Reserved is 172, then bytes
        /// 173–175 pad nNew to 176, which brings the record to exactly 180 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 180)]
        public struct __Internal
        {
            [FieldOffset(0)]
            public unsafe fixed sbyte UID[21];

            [FieldOffset(21)]
            public unsafe fixed sbyte IP[16];

            [FieldOffset(38)]
            public ushort port;

            [FieldOffset(40)]
            public unsafe fixed sbyte DeviceName[132];

            [FieldOffset(172)]
            public sbyte Reserved;

            [FieldOffset(176)]
            public int nNew;

            [SuppressUnmanagedCodeSecurity]
            [DllImport("IOTCAPIs", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0st_SearchDeviceInfo@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor_1(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        public global::System.IntPtr __Instance { get; protected set; }

        protected int __PointerAdjustment;
        public static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, StSearchDeviceInfo> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, StSearchDeviceInfo>();
        protected void*[] __OriginalVTables;

        protected bool __ownsNativeInstance;

        /// <summary>
        /// Neither copies nor owns the memory, so the wrapper stays valid only while the caller
        /// keeps that block alive.
        /// </summary>
        public static StSearchDeviceInfo __CreateInstance(global::System.IntPtr native, bool skipVTables = false)
        {
            return new StSearchDeviceInfo(native.ToPointer(), skipVTables);
        }

        public static StSearchDeviceInfo __CreateInstance(StSearchDeviceInfo.__Internal native, bool skipVTables = false)
        {
            return new StSearchDeviceInfo(native, skipVTables);
        }

        /// <summary>
        /// Allocates exactly the struct's 180 bytes and fills them with one struct assignment; the
        /// block is released only through Dispose.
        /// </summary>
        private static void* __CopyValue(StSearchDeviceInfo.__Internal native)
        {
            var ret = Marshal.AllocHGlobal(180);
            *(StSearchDeviceInfo.__Internal*) ret = native;
            return ret.ToPointer();
        }

        private StSearchDeviceInfo(StSearchDeviceInfo.__Internal native, bool skipVTables = false)
            : this(__CopyValue(native), skipVTables)
        {
            __ownsNativeInstance = true;
            NativeToManagedMap[__Instance] = this;
        }

        protected StSearchDeviceInfo(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public StSearchDeviceInfo()
        {
            __Instance = Marshal.AllocHGlobal(180);
            __ownsNativeInstance = true;
            NativeToManagedMap[__Instance] = this;
        }

        /// <summary>
        /// Copies all 180 bytes from the other wrapper's block into a newly owned one, so the two
        /// can be disposed independently.
        /// </summary>
        public StSearchDeviceInfo(StSearchDeviceInfo _0)
        {
            __Instance = Marshal.AllocHGlobal(180);
            __ownsNativeInstance = true;
            NativeToManagedMap[__Instance] = this;
            *((StSearchDeviceInfo.__Internal*) __Instance) = *((StSearchDeviceInfo.__Internal*) _0.__Instance);
        }

        public void Dispose()
        {
            Dispose(disposing: true);
        }

        public virtual void Dispose(bool disposing)
        {
            StSearchDeviceInfo __dummy;
            NativeToManagedMap.TryRemove(__Instance, out __dummy);
            if (__ownsNativeInstance)
            {
                Marshal.FreeHGlobal(__Instance);
                __ownsNativeInstance = false;
            }
        }
    }
}
