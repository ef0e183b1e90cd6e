/*
 * Exposes the native RDTAPIs library to C# through P/Invoke. The static methods of RDTAPIs pass
 * their arguments to a matching cdecl export in the nested __Internal struct and return its result
 * without checking it. StRDTStatus wraps a 12-byte unmanaged block with the native status layout,
 * so RDTStatusCheck can hand that block's address to native code. Wrappers that allocate their own
 * block register it in a shared map from native address to wrapper and free it on Dispose;
 * wrappers built around an existing pointer do neither.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
namespace libRDTAPIs{
    public unsafe class StRDTStatus : IDisposable
    {
        /// <summary>
        /// Explicit offsets pack two 16-bit and two 32-bit fields with no padding: 2 + 2 + 4 + 4 =
        /// 12 bytes. That total is the Size here and the byte count of every AllocHGlobal(12) in
        /// this class, so changing a field's type or offset means changing all of them together.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size=12)]
        public struct __Internal
        {
            [FieldOffset(0)]
            public ushort Timeout;
            
            [FieldOffset(2)]
            public ushort TimeoutThreshold;
            
            [FieldOffset(4)]
            public uint BufSizeInSendQueue;
            
            [FieldOffset(8)]
            public uint BufSizeInRecvQueue;
            
            /// <summary>
            /// Binds a native copy constructor by its mangled entry point, taking the destination
            /// and source addresses. The managed copy constructor below copies the bytes directly
            /// and does not call it.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("RDTAPIs", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0st_RDT_Status@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor_1(global::System.IntPtr instance, global::System.IntPtr _0);
        }
        
        /// <summary>
        /// Address of the unmanaged 12-byte block. It stays zero when the wrapper is built from a
        /// null pointer, and an owning wrapper resets it to zero on Dispose.
        /// </summary>
        public global::System.IntPtr __Instance { get; protected set; }
        
        protected int __PointerAdjustment;
        protected void*[] __OriginalVTables;
        /// <summary>
        /// True only when this wrapper allocated the block itself. Dispose checks it, so a wrapper
        /// around memory it did not allocate never frees that memory.
        /// </summary>
        protected bool __ownsNativeInstance;
        /// <summary>
        /// Only the owning constructors add entries, and Dispose removes them. ConcurrentDictionary
        /// lets wrappers be created and disposed on different threads without an outside lock.
        /// </summary>
        public static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, StRDTStatus> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, StRDTStatus>();
        /// <summary>
        /// Wraps an existing native block without copying, owning or registering it, so the caller
        /// still manages that memory. A zero pointer gives a wrapper whose __Instance is zero.
        /// </summary>
        public static StRDTStatus __CreateInstance(global::System.IntPtr native, bool skipVTables = false)
        {
            return new StRDTStatus(native.ToPointer(), skipVTables);
        }
        
        /// <summary>
        /// Unlike the pointer overload, this one copies the struct value into a newly allocated
        /// block that the returned wrapper owns and frees on Dispose.
        /// </summary>
        public static StRDTStatus __CreateInstance(StRDTStatus.__Internal native, bool skipVTables = false)
        {
            return new StRDTStatus(native, skipVTables);
        }
        
        /// <summary>
        /// Allocates 12 bytes and writes the whole struct into them. The pointer it returns belongs
        /// to the wrapper built from it.
        /// </summary>
        private static void* __CopyValue(StRDTStatus.__Internal native)
        {
            var ret = Marshal.AllocHGlobal(12);
            *(StRDTStatus.__Internal*) ret = native;
            return ret.ToPointer();
        }
        
        /// <summary>
        /// The chained constructor runs first and sets __Instance. Only after that can the block be
        /// marked as owned and registered under its address.
        /// </summary>
        private StRDTStatus(StRDTStatus.__Internal native, bool skipVTables = false)
            : this(__CopyValue(native), skipVTables)
        {
            __ownsNativeInstance = true;
            NativeToManagedMap[__Instance] = this;
        }
        
        /// <summary>
        /// Only stores the pointer. It does not register the wrapper or set ownership, so Dispose
        /// leaves this memory alone.
        /// </summary>
        protected StRDTStatus(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }
        
        /// <summary>
        /// AllocHGlobal does not zero memory, so the four fields hold leftover bytes until native
        /// code or a copy writes them.
        /// </summary>
        public StRDTStatus()
        {
            __Instance = Marshal.AllocHGlobal(12);
            __ownsNativeInstance = true;
            NativeToManagedMap[__Instance] = this;
        }
        /// <summary>
        /// Allocates and registers a new block, then copies all 12 bytes from _0's block. _0 must
        /// be non-null and its __Instance must point to a valid block.
        /// </summary>
        public StRDTStatus(StRDTStatus _0)
        {
            __Instance = Marshal.AllocHGlobal(12);
            __ownsNativeInstance = true;
            NativeToManagedMap[__Instance] = this;
            *((StRDTStatus.__Internal*) __Instance) = *((StRDTStatus.__Internal*) _0.__Instance);
        }
        
        public void Dispose()
        {
            Dispose(disposing: true);
        }
        
        /// <summary>
        /// Removes the map entry first, then frees the block only if this wrapper owns it. The
        /// disposing flag does not change what happens. A second call looks up IntPtr.Zero, finds
        /// no entry, sees no ownership and frees nothing.
        /// </summary>
        public virtual void Dispose(bool disposing)
        {
            StRDTStatus __dummy;
            NativeToManagedMap.TryRemove(__Instance, out __dummy);
            if (__ownsNativeInstance)
            {
                Marshal.FreeHGlobal(__Instance);
                __ownsNativeInstance = false;
                __Instance = global::System.IntPtr.Zero;
            }
        }
    }
}
namespace libRDTAPIs
{
    /// <summary>
    /// Each method forwards to its __Internal import, and int results come back unchanged. The
    /// meaning of the return codes is defined by the native library.
    /// </summary>
    public unsafe class RDTAPIs
    {
        public static int RDTGetRDTApiVer()
        {
            var __ret = __Internal.RDTGetRDTApiVer_0();
            return __ret;
        }
        
        public static void RDTSetMaxChannelNumber(uint nMaxChannelNum)
        {
            __Internal.RDTSetMaxChannelNumber_0(nMaxChannelNum);
        }
        
        public static int RDTInitialize()
        {
            var __ret = __Internal.RDTInitialize_0();
            return __ret;
        }
        
        public static int RDTDeInitialize()
        {
            var __ret = __Internal.RDTDeInitialize_0();
            return __ret;
        }
        
        /// <summary>
        /// The channel argument is a byte, so a caller's channel number must lie between 0 and 255.
        /// </summary>
        public static int RDTCreate(int nIOTCSessionID, int nTimeout, byte nIOTCChannelID)
        {
            var __ret = __Internal.RDTCreate_0(nIOTCSessionID, nTimeout, nIOTCChannelID);
            return __ret;
        }
        
        public static int RDTCreateExit(int nIOTCSessionID, byte nIOTCChannelID)
        {
            var __ret = __Internal.RDTCreateExit_0(nIOTCSessionID, nIOTCChannelID);
            return __ret;
        }
        
        public static int RDTDestroy(int nRDTChannelID)
        {
            var __ret = __Internal.RDTDestroy_0(nRDTChannelID);
            return __ret;
        }
        
        public static int RDTAbort(int nRDTChannelID)
        {
            var __ret = __Internal.RDTAbort_0(nRDTChannelID);
            return __ret;
        }
        
        public static int RDTSetMaxSendBufferSize(int nRDTChannelID, int nMaxSendBufferSize)
        {
            var __ret = __Internal.RDTSetMaxSendBufferSize_0(nRDTChannelID, nMaxSendBufferSize);
            return __ret;
        }
        
        public static int RDTFlush(int nRDTChannelID)
        {
            var __ret = __Internal.RDTFlush_0(nRDTChannelID);
            return __ret;
        }
        
        /// <summary>
        /// The runtime marshals a byte[] as a pointer to its elements and pins the array for the
        /// length of the call. nBufSize tells native code how many of those bytes to send.
        /// </summary>
        public static int RDTWrite(int nRDTChannelID, byte[] cabBuf, int nBufSize)
        {
			var __arg1 = cabBuf;
            var __ret = __Internal.RDTWrite_0(nRDTChannelID, __arg1, nBufSize);
            return __ret;
        }
        
        /// <summary>
        /// fixed pins the array, so native code writes straight into abBuf's storage with no copy
        /// back. An empty array throws IndexOutOfRangeException at abBuf[0] before any native call.
        /// nBufSize tells native code how much room the array has.
        /// </summary>
        public static int RDTRead(int nRDTChannelID, ref sbyte[] abBuf, int nBufSize, int nTimeout)
        {
            fixed (sbyte* __arg1 = &abBuf[0])
            {
                var __ret = __Internal.RDTRead_0(nRDTChannelID, __arg1, nBufSize, nTimeout);
                return __ret;
            }
        }
        
        /// <summary>
        /// A null status object is passed on as a zero pointer. Otherwise native code gets the
        /// wrapper's 12-byte block to fill.
        /// </summary>
        public static int RDTStatusCheck(int nRDTChannelID, StRDTStatus psRDT_Status)
        {
            var __arg1 = psRDT_Status == null ? global::System.IntPtr.Zero : psRDT_Status.__Instance;
            var __ret = __Internal.RDTStatusCheck_0(nRDTChannelID, __arg1);
            return __ret;
        }
        
        /// <summary>
        /// The path is marshalled as a null-terminated ANSI copy, as the LPStr attribute on the
        /// import requires, and that copy exists only for the length of the call.
        /// </summary>
        public static void RDTSetLogPath(string path, int nMaxSize)
        {
            var __arg0 = path;
            __Internal.RDTSetLogPath_0(__arg0, nMaxSize);
        }
        
        public static int RDTSetMaxPendingACKNumber(int nRDTChannelID, uint nMaxNumber)
        {
            var __ret = __Internal.RDTSetMaxPendingACKNumber_0(nRDTChannelID, nMaxNumber);
            return __ret;
        }
        
        public static int RDTSetMaxPacketDataSize(uint nMaxSize)
        {
            var __ret = __Internal.RDTSetMaxPacketDataSize_0(nMaxSize);
            return __ret;
        }

        /// <summary>
        /// All imports load the library named RDTAPIs with the cdecl calling convention, and each
        /// EntryPoint is the exact native export name. SuppressUnmanagedCodeSecurity skips the
        /// permission stack walk on every call.
        /// </summary>
        public unsafe struct __Internal
        {
            [SuppressUnmanagedCodeSecurity]
            [DllImport("RDTAPIs", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="RDT_GetRDTApiVer")]
            internal static extern int RDTGetRDTApiVer_0();
            
            [SuppressUnmanagedCodeSecurity]
            [DllImport("RDTAPIs", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="RDT_Set_Max_Channel_Number")]
            internal static extern void RDTSetMaxChannelNumber_0(uint nMaxChannelNum);
            
            [SuppressUnmanagedCodeSecurity]
            [DllImport("RDTAPIs", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="RDT_Initialize")]
            internal static extern int RDTInitialize_0();
            
            [SuppressUnmanagedCodeSecurity]
            [DllImport("RDTAPIs", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="RDT_DeInitialize")]
            internal static extern int RDTDeInitialize_0();
            
            [SuppressUnmanagedCodeSecurity]
            [DllImport("RDTAPIs", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="RDT_Create")]
            internal static extern int RDTCreate_0(int nIOTCSessionID, int nTimeout, byte nIOTCChannelID);
            
            [SuppressUnmanagedCodeSecurity]
            [DllImport("RDTAPIs", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="RDT_Create_Exit")]
            internal static extern int RDTCreateExit_0(int nIOTCSessionID, byte nIOTCChannelID);
            
            [SuppressUnmanagedCodeSecurity]
            [DllImport("RDTAPIs", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="RDT_Destroy")]
            internal static extern int RDTDestroy_0(int nRDTChannelID);
            
            [SuppressUnmanagedCodeSecurity]
            [DllImport("RDTAPIs", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="RDT_Abort")]
            internal static extern int RDTAbort_0(int nRDTChannelID);
            
            [SuppressUnmanagedCodeSecurity]
            [DllImport("RDTAPIs", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="RDT_Set_Max_SendBuffer_Size")]
            internal static extern int RDTSetMaxSendBufferSize_0(int nRDTChannelID, int nMaxSendBufferSize);
            
            [SuppressUnmanagedCodeSecurity]
            [DllImport("RDTAPIs", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="RDT_Flush")]
            internal static extern int RDTFlush_0(int nRDTChannelID);
            
            /// <summary>
            /// Takes a managed array, so the marshaller pins it and passes its address.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("RDTAPIs", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="RDT_Write")]
            internal static extern int RDTWrite_0(int nRDTChannelID, byte[] cabBuf, int nBufSize);
            
            /// <summary>
            /// Takes a raw pointer, unlike RDT_Write, because the wrapper pins the buffer itself
            /// with fixed.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("RDTAPIs", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="RDT_Read")]
            internal static extern int RDTRead_0(int nRDTChannelID, sbyte* abBuf, int nBufSize, int nTimeout);
            
            [SuppressUnmanagedCodeSecurity]
            [DllImport("RDTAPIs", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="RDT_Status_Check")]
            internal static extern int RDTStatusCheck_0(int nRDTChannelID, global::System.IntPtr psRDT_Status);
            
            /// <summary>
            /// LPStr makes the marshaller pass the managed string as a null-terminated ANSI string.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("RDTAPIs", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="RDT_Set_Log_Path")]
            internal static extern void RDTSetLogPath_0([MarshalAs (UnmanagedType.LPStr)] string path, int nMaxSize);
            
            [SuppressUnmanagedCodeSecurity]
            [DllImport("RDTAPIs", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="RDT_Set_Max_Pending_ACK_Number")]
            internal static extern int RDTSetMaxPendingACKNumber_0(int nRDTChannelID, uint nMaxNumber);
            
            [SuppressUnmanagedCodeSecurity]
            [DllImport("RDTAPIs", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="RDT_Set_MaxPacketDataSize")]
            internal static extern int RDTSetMaxPacketDataSize_0(uint nMaxSize);
        }
    }
}
