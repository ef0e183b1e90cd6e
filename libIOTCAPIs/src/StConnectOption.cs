/*
 * Wraps a one-byte native block holding a single signed byte, IsParallel, so managed code can hand
 * it to the native library by address. The public constructors and the struct overload of
 * __CreateInstance allocate a block, own it and register it in NativeToManagedMap under its
 * address. The IntPtr overload only points at memory supplied by the caller. Dispose removes the
 * map entry and frees the block only when this wrapper owns it.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Collections.Concurrent;

namespace libIOTCAPIs
{
    public unsafe class StConnectOption : IDisposable
    {
        /// <summary>
        /// Explicit layout with Size = 1 puts the one field at offset 0; every AllocHGlobal(1)
        /// below relies on this size, so adding a field means changing those counts too.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 1)]
        public struct __Internal
        {
            [FieldOffset(0)]
            public sbyte IsParallel;

            [SuppressUnmanagedCodeSecurity]
            [DllImport("IOTCAPIs", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0st_ConnectOption@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor_1(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        public global::System.IntPtr __Instance { get; protected set; }

        protected int __PointerAdjustment;
        /// <summary>
        /// Shared across threads and keyed by native address; only wrappers that allocated their
        /// own block add an entry, so a lookup of caller-supplied memory finds nothing.
        /// </summary>
        public static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, StConnectOption> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, StConnectOption>();
        protected void*[] __OriginalVTables;

        protected bool __ownsNativeInstance;

        /// <summary>
        /// Wraps existing memory without copying, owning or registering it, so the caller must keep
        /// it alive and free it; IntPtr.Zero leaves __Instance zero.
        /// </summary>
        public static StConnectOption __CreateInstance(global::System.IntPtr native, bool skipVTables = false)
        {
            return new StConnectOption(native.ToPointer(), skipVTables);
        }

        public static StConnectOption __CreateInstance(StConnectOption.__Internal native, bool skipVTables = false)
        {
            return new StConnectOption(native, skipVTables);
        }

        private static void* __CopyValue(StConnectOption.__Internal native)
        {
            var ret = Marshal.AllocHGlobal(1);
            *(StConnectOption.__Internal*) ret = native;
            return ret.ToPointer();
        }

        private StConnectOption(StConnectOption.__Internal native, bool skipVTables = false)
            : this(__CopyValue(native), skipVTables)
        {
            __ownsNativeInstance = true;
            NativeToManagedMap[__Instance] = this;
        }

        protected StConnectOption(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public StConnectOption()
        {
            __Instance = Marshal.AllocHGlobal(1);
            __ownsNativeInstance = true;
            NativeToManagedMap[__Instance] = this;
        }

        /// <summary>
        /// Copies the byte straight from the other wrapper's block into a new owned one, so both
        /// can be disposed independently.
        /// </summary>
        public StConnectOption(StConnectOption _0)
        {
            __Instance = Marshal.AllocHGlobal(1);
            __ownsNativeInstance = true;
            NativeToManagedMap[__Instance] = this;
            *((StConnectOption.__Internal*) __Instance) = *((StConnectOption.__Internal*) _0.__Instance);
        }

        public void Dispose()
        {
            Dispose(disposing: true);
        }

        public virtual void Dispose(bool disposing)
        {
            StConnectOption __dummy;
            NativeToManagedMap.TryRemove(__Instance, out __dummy);
            // Ownership is dropped after the first free, so a second call does not free the block
            // again.
            if (__ownsNativeInstance)
            {
                Marshal.FreeHGlobal(__Instance);
                __ownsNativeInstance = false;
            }
        }
    }
}
