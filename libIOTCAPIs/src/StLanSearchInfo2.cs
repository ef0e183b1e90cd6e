/*
 * Wraps a 174-byte unmanaged record so managed code can create, copy and release it through a raw
 * pointer. The record holds three fixed sbyte buffers named UID, IP and DeviceName, plus a port
 * and a reserved byte. The nested __Internal struct fixes the exact byte layout, and the outer
 * class keeps only the address of one such block in __Instance. A wrapper is built either around
 * an existing native pointer, which it does not own, or around a fresh block from
 * Marshal.AllocHGlobal, which it owns, registers in NativeToManagedMap and frees in Dispose.
 * Owning wrappers must be disposed to release the memory and drop the map entry.
 */
namespace libIOTCAPIs
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Holds no field data of its own: every read or write of the record goes through the pointer
    /// in __Instance. Two wrappers can therefore refer to the same block, and a copy only becomes
    /// independent when the copy constructor duplicates the bytes.
    /// </summary>
    public unsafe class StLanSearchInfo2 : IDisposable
    {
        /// <summary>
        /// Size is pinned at 174 so the struct matches the native record byte for byte: 21 (UID) +
        /// 16 (IP) + 1 gap + 2 (port) + 132 (DeviceName) + 1 (Reserved) + 1 trailing byte = 174.
        /// The literal 174 passed to Marshal.AllocHGlobal further down must change together with
        /// this value, or allocations and copies will fall short of or overrun the block.
        /// </summary>
        [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Explicit, Size = 174)]
        public struct __Internal
        {
            /// <summary>
            /// Occupies offsets 0 through 20. A fixed buffer is inline storage, so all 21 bytes
            /// live inside the struct rather than behind a pointer.
            /// </summary>
            [global::System.Runtime.InteropServices.FieldOffset(0)]
            public fixed sbyte UID[21];

            /// <summary>
            /// Each __dummy_UID_n field sits at offset n and so overlays element n of UID. Writing
            /// one of these fields changes the matching UID byte, and the reverse also holds.
            /// Element 0 needs no alias because UID itself starts at offset 0.
            /// </summary>
            [global::System.Runtime.InteropServices.FieldOffset(1)]
            public sbyte __dummy_UID_1;

            [global::System.Runtime.InteropServices.FieldOffset(2)]
            public sbyte __dummy_UID_2;

            [global::System.Runtime.InteropServices.FieldOffset(3)]
            public sbyte __dummy_UID_3;

            [global::System.Runtime.InteropServices.FieldOffset(4)]
            public sbyte __dummy_UID_4;

            [global::System.Runtime.InteropServices.FieldOffset(5)]
            public sbyte __dummy_UID_5;

            [global::System.Runtime.InteropServices.FieldOffset(6)]
            public sbyte __dummy_UID_6;

            [global::System.Runtime.InteropServices.FieldOffset(7)]
            public sbyte __dummy_UID_7;

            [global::System.Runtime.InteropServices.FieldOffset(8)]
            public sbyte __dummy_UID_8;

            [global::System.Runtime.InteropServices.FieldOffset(9)]
            public sbyte __dummy_UID_9;

            [global::System.Runtime.InteropServices.FieldOffset(10)]
            public sbyte __dummy_UID_10;

            [global::System.Runtime.InteropServices.FieldOffset(11)]
            public sbyte __dummy_UID_11;

            [global::System.Runtime.InteropServices.FieldOffset(12)]
            public sbyte __dummy_UID_12;

            [global::System.Runtime.InteropServices.FieldOffset(13)]
            public sbyte __dummy_UID_13;

            [global::System.Runtime.InteropServices.FieldOffset(14)]
            public sbyte __dummy_UID_14;

            [global::System.Runtime.InteropServices.FieldOffset(15)]
            public sbyte __dummy_UID_15;

            [global::System.Runtime.InteropServices.FieldOffset(16)]
            public sbyte __dummy_UID_16;

            [global::System.Runtime.InteropServices.FieldOffset(17)]
            public sbyte __dummy_UID_17;

            [global::System.Runtime.InteropServices.FieldOffset(18)]
            public sbyte __dummy_UID_18;

            [global::System.Runtime.InteropServices.FieldOffset(19)]
            public sbyte __dummy_UID_19;

            [global::System.Runtime.InteropServices.FieldOffset(20)]
            public sbyte __dummy_UID_20;

            /// <summary>
            /// Starts at offset 21, right after the last UID byte, and covers offsets 21 through
            /// 36. There is no padding between the two buffers because both are byte-sized.
            /// </summary>
            [global::System.Runtime.InteropServices.FieldOffset(21)]
            public fixed sbyte IP[16];

            /// <summary>
            /// Like the UID aliases, __dummy_IP_n sits at 21 + n and overlays IP[n]. For example,
            /// __dummy_IP_15 at offset 36 is the final IP byte.
            /// </summary>
            [global::System.Runtime.InteropServices.FieldOffset(22)]
            public sbyte __dummy_IP_1;

            [global::System.Runtime.InteropServices.FieldOffset(23)]
            public sbyte __dummy_IP_2;

            [global::System.Runtime.InteropServices.FieldOffset(24)]
            public sbyte __dummy_IP_3;

            [global::System.Runtime.InteropServices.FieldOffset(25)]
            public sbyte __dummy_IP_4;

            [global::System.Runtime.InteropServices.FieldOffset(26)]
            public sbyte __dummy_IP_5;

            [global::System.Runtime.InteropServices.FieldOffset(27)]
            public sbyte __dummy_IP_6;

            [global::System.Runtime.InteropServices.FieldOffset(28)]
            public sbyte __dummy_IP_7;

            [global::System.Runtime.InteropServices.FieldOffset(29)]
            public sbyte __dummy_IP_8;

            [global::System.Runtime.InteropServices.FieldOffset(30)]
            public sbyte __dummy_IP_9;

            [global::System.Runtime.InteropServices.FieldOffset(31)]
            public sbyte __dummy_IP_10;

            [global::System.Runtime.InteropServices.FieldOffset(32)]
            public sbyte __dummy_IP_11;

            [global::System.Runtime.InteropServices.FieldOffset(33)]
            public sbyte __dummy_IP_12;

            [global::System.Runtime.InteropServices.FieldOffset(34)]
            public sbyte __dummy_IP_13;

            [global::System.Runtime.InteropServices.FieldOffset(35)]
            public sbyte __dummy_IP_14;

            [global::System.Runtime.InteropServices.FieldOffset(36)]
            public sbyte __dummy_IP_15;

            /// <summary>
            /// Placed at 38 rather than 37, so the ushort starts on a 2-byte boundary; byte 37
            /// belongs to no field. The value is read and written in host byte order with no
            /// conversion.
            /// </summary>
            [global::System.Runtime.InteropServices.FieldOffset(38)]
            public ushort port;

            /// <summary>
            /// Covers offsets 40 through 171 (40 + 132 = 172), the largest part of the record.
            /// </summary>
            [global::System.Runtime.InteropServices.FieldOffset(40)]
            public fixed sbyte DeviceName[132];

            /// <summary>
            /// __dummy_DeviceName_n sits at 40 + n and overlays DeviceName[n]. For example,
            /// __dummy_DeviceName_131 at offset 171 is the last byte of the buffer.
            /// </summary>
            [global::System.Runtime.InteropServices.FieldOffset(41)]
            public sbyte __dummy_DeviceName_1;

            [global::System.Runtime.InteropServices.FieldOffset(42)]
            public sbyte __dummy_DeviceName_2;

            [global::System.Runtime.InteropServices.FieldOffset(43)]
            public sbyte __dummy_DeviceName_3;

            [global::System.Runtime.InteropServices.FieldOffset(44)]
            public sbyte __dummy_DeviceName_4;

            [global::System.Runtime.InteropServices.FieldOffset(45)]
            public sbyte __dummy_DeviceName_5;

            [global::System.Runtime.InteropServices.FieldOffset(46)]
            public sbyte __dummy_DeviceName_6;

            [global::System.Runtime.InteropServices.FieldOffset(47)]
            public sbyte __dummy_DeviceName_7;

            [global::System.Runtime.InteropServices.FieldOffset(48)]
            public sbyte __dummy_DeviceName_8;

            [global::System.Runtime.InteropServices.FieldOffset(49)]
            public sbyte __dummy_DeviceName_9;

            [global::System.Runtime.InteropServices.FieldOffset(50)]
            public sbyte __dummy_DeviceName_10;

            [global::System.Runtime.InteropServices.FieldOffset(51)]
            public sbyte __dummy_DeviceName_11;

            [global::System.Runtime.InteropServices.FieldOffset(52)]
            public sbyte __dummy_DeviceName_12;

            [global::System.Runtime.InteropServices.FieldOffset(53)]
            public sbyte __dummy_DeviceName_13;

            [global::System.Runtime.InteropServices.FieldOffset(54)]
            public sbyte __dummy_DeviceName_14;

            [global::System.Runtime.InteropServices.FieldOffset(55)]
            public sbyte __dummy_DeviceName_15;

            [global::System.Runtime.InteropServices.FieldOffset(56)]
            public sbyte __dummy_DeviceName_16;

            [global::System.Runtime.InteropServices.FieldOffset(57)]
            public sbyte __dummy_DeviceName_17;

            [global::System.Runtime.InteropServices.FieldOffset(58)]
            public sbyte __dummy_DeviceName_18;

            [global::System.Runtime.InteropServices.FieldOffset(59)]
            public sbyte __dummy_DeviceName_19;

            [global::System.Runtime.InteropServices.FieldOffset(60)]
            public sbyte __dummy_DeviceName_20;

            [global::System.Runtime.InteropServices.FieldOffset(61)]
            public sbyte __dummy_DeviceName_21;

            [global::System.Runtime.InteropServices.FieldOffset(62)]
            public sbyte __dummy_DeviceName_22;

            [global::System.Runtime.InteropServices.FieldOffset(63)]
            public sbyte __dummy_DeviceName_23;

            [global::System.Runtime.InteropServices.FieldOffset(64)]
            public sbyte __dummy_DeviceName_24;

            [global::System.Runtime.InteropServices.FieldOffset(65)]
            public sbyte __dummy_DeviceName_25;

            [global::System.Runtime.InteropServices.FieldOffset(66)]
            public sbyte __dummy_DeviceName_26;

            [global::System.Runtime.InteropServices.FieldOffset(67)]
            public sbyte __dummy_DeviceName_27;

            [global::System.Runtime.InteropServices.FieldOffset(68)]
            public sbyte __dummy_DeviceName_28;

            [global::System.Runtime.InteropServices.FieldOffset(69)]
            public sbyte __dummy_DeviceName_29;

            [global::System.Runtime.InteropServices.FieldOffset(70)]
            public sbyte __dummy_DeviceName_30;

            [global::System.Runtime.InteropServices.FieldOffset(71)]
            public sbyte __dummy_DeviceName_31;

            [global::System.Runtime.InteropServices.FieldOffset(72)]
            public sbyte __dummy_DeviceName_32;

            [global::System.Runtime.InteropServices.FieldOffset(73)]
            public sbyte __dummy_DeviceName_33;

            [global::System.Runtime.InteropServices.FieldOffset(74)]
            public sbyte __dummy_DeviceName_34;

            [global::System.Runtime.InteropServices.FieldOffset(75)]
            public sbyte __dummy_DeviceName_35;

            [global::System.Runtime.InteropServices.FieldOffset(76)]
            public sbyte __dummy_DeviceName_36;

            [global::System.Runtime.InteropServices.FieldOffset(77)]
            public sbyte __dummy_DeviceName_37;

            [global::System.Runtime.InteropServices.FieldOffset(78)]
            public sbyte __dummy_DeviceName_38;

            [global::System.Runtime.InteropServices.FieldOffset(79)]
            public sbyte __dummy_DeviceName_39;

            [global::System.Runtime.InteropServices.FieldOffset(80)]
            public sbyte __dummy_DeviceName_40;

            [global::System.Runtime.InteropServices.FieldOffset(81)]
            public sbyte __dummy_DeviceName_41;

            [global::System.Runtime.InteropServices.FieldOffset(82)]
            public sbyte __dummy_DeviceName_42;

            [global::System.Runtime.InteropServices.FieldOffset(83)]
            public sbyte __dummy_DeviceName_43;

            [global::System.Runtime.InteropServices.FieldOffset(84)]
            public sbyte __dummy_DeviceName_44;

            [global::System.Runtime.InteropServices.FieldOffset(85)]
            public sbyte __dummy_DeviceName_45;

            [global::System.Runtime.InteropServices.FieldOffset(86)]
            public sbyte __dummy_DeviceName_46;

            [global::System.Runtime.InteropServices.FieldOffset(87)]
            public sbyte __dummy_DeviceName_47;

            [global::System.Runtime.InteropServices.FieldOffset(88)]
            public sbyte __dummy_DeviceName_48;

            [global::System.Runtime.InteropServices.FieldOffset(89)]
            public sbyte __dummy_DeviceName_49;

            [global::System.Runtime.InteropServices.FieldOffset(90)]
            public sbyte __dummy_DeviceName_50;

            [global::System.Runtime.InteropServices.FieldOffset(91)]
            public sbyte __dummy_DeviceName_51;

            [global::System.Runtime.InteropServices.FieldOffset(92)]
            public sbyte __dummy_DeviceName_52;

            [global::System.Runtime.InteropServices.FieldOffset(93)]
            public sbyte __dummy_DeviceName_53;

            [global::System.Runtime.InteropServices.FieldOffset(94)]
            public sbyte __dummy_DeviceName_54;

            [global::System.Runtime.InteropServices.FieldOffset(95)]
            public sbyte __dummy_DeviceName_55;

            [global::System.Runtime.InteropServices.FieldOffset(96)]
            public sbyte __dummy_DeviceName_56;

            [global::System.Runtime.InteropServices.FieldOffset(97)]
            public sbyte __dummy_DeviceName_57;

            [global::System.Runtime.InteropServices.FieldOffset(98)]
            public sbyte __dummy_DeviceName_58;

            [global::System.Runtime.InteropServices.FieldOffset(99)]
            public sbyte __dummy_DeviceName_59;

            [global::System.Runtime.InteropServices.FieldOffset(100)]
            public sbyte __dummy_DeviceName_60;

            [global::System.Runtime.InteropServices.FieldOffset(101)]
            public sbyte __dummy_DeviceName_61;

            [global::System.Runtime.InteropServices.FieldOffset(102)]
            public sbyte __dummy_DeviceName_62;

            [global::System.Runtime.InteropServices.FieldOffset(103)]
            public sbyte __dummy_DeviceName_63;

            [global::System.Runtime.InteropServices.FieldOffset(104)]
            public sbyte __dummy_DeviceName_64;

            [global::System.Runtime.InteropServices.FieldOffset(105)]
            public sbyte __dummy_DeviceName_65;

            [global::System.Runtime.InteropServices.FieldOffset(106)]
            public sbyte __dummy_DeviceName_66;

            [global::System.Runtime.InteropServices.FieldOffset(107)]
            public sbyte __dummy_DeviceName_67;

            [global::System.Runtime.InteropServices.FieldOffset(108)]
            public sbyte __dummy_DeviceName_68;

            [global::System.Runtime.InteropServices.FieldOffset(109)]
            public sbyte __dummy_DeviceName_69;

            [global::System.Runtime.InteropServices.FieldOffset(110)]
            public sbyte __dummy_DeviceName_70;

            [global::System.Runtime.InteropServices.FieldOffset(111)]
            public sbyte __dummy_DeviceName_71;

            [global::System.Runtime.InteropServices.FieldOffset(112)]
            public sbyte __dummy_DeviceName_72;

            [global::System.Runtime.InteropServices.FieldOffset(113)]
            public sbyte __dummy_DeviceName_73;

            [global::System.Runtime.InteropServices.FieldOffset(114)]
            public sbyte __dummy_DeviceName_74;

            [global::System.Runtime.InteropServices.FieldOffset(115)]
            public sbyte __dummy_DeviceName_75;

            [global::System.Runtime.InteropServices.FieldOffset(116)]
            public sbyte __dummy_DeviceName_76;

            [global::System.Runtime.InteropServices.FieldOffset(117)]
            public sbyte __dummy_DeviceName_77;

            [global::System.Runtime.InteropServices.FieldOffset(118)]
            public sbyte __dummy_DeviceName_78;

            [global::System.Runtime.InteropServices.FieldOffset(119)]
            public sbyte __dummy_DeviceName_79;

            [global::System.Runtime.InteropServices.FieldOffset(120)]
            public sbyte __dummy_DeviceName_80;

            [global::System.Runtime.InteropServices.FieldOffset(121)]
            public sbyte __dummy_DeviceName_81;

            [global::System.Runtime.InteropServices.FieldOffset(122)]
            public sbyte __dummy_DeviceName_82;

            [global::System.Runtime.InteropServices.FieldOffset(123)]
            public sbyte __dummy_DeviceName_83;

            [global::System.Runtime.InteropServices.FieldOffset(124)]
            public sbyte __dummy_DeviceName_84;

            [global::System.Runtime.InteropServices.FieldOffset(125)]
            public sbyte __dummy_DeviceName_85;

            [global::System.Runtime.InteropServices.FieldOffset(126)]
            public sbyte __dummy_DeviceName_86;

            [global::System.Runtime.InteropServices.FieldOffset(127)]
            public sbyte __dummy_DeviceName_87;

            [global::System.Runtime.InteropServices.FieldOffset(128)]
            public sbyte __dummy_DeviceName_88;

            [global::System.Runtime.InteropServices.FieldOffset(129)]
            public sbyte __dummy_DeviceName_89;

            [global::System.Runtime.InteropServices.FieldOffset(130)]
            public sbyte __dummy_DeviceName_90;

            [global::System.Runtime.InteropServices.FieldOffset(131)]
            public sbyte __dummy_DeviceName_91;

            [global::System.Runtime.InteropServices.FieldOffset(132)]
            public sbyte __dummy_DeviceName_92;

            [global::System.Runtime.InteropServices.FieldOffset(133)]
            public sbyte __dummy_DeviceName_93;

            [global::System.Runtime.InteropServices.FieldOffset(134)]
            public sbyte __dummy_DeviceName_94;

            [global::System.Runtime.InteropServices.FieldOffset(135)]
            public sbyte __dummy_DeviceName_95;

            [global::System.Runtime.InteropServices.FieldOffset(136)]
            public sbyte __dummy_DeviceName_96;

            [global::System.Runtime.InteropServices.FieldOffset(137)]
            public sbyte __dummy_DeviceName_97;

            [global::System.Runtime.InteropServices.FieldOffset(138)]
            public sbyte __dummy_DeviceName_98;

            [global::System.Runtime.InteropServices.FieldOffset(139)]
            public sbyte __dummy_DeviceName_99;

            [global::System.Runtime.InteropServices.FieldOffset(140)]
            public sbyte __dummy_DeviceName_100;

            [global::System.Runtime.InteropServices.FieldOffset(141)]
            public sbyte __dummy_DeviceName_101;

            [global::System.Runtime.InteropServices.FieldOffset(142)]
            public sbyte __dummy_DeviceName_102;

            [global::System.Runtime.InteropServices.FieldOffset(143)]
            public sbyte __dummy_DeviceName_103;

            [global::System.Runtime.InteropServices.FieldOffset(144)]
            public sbyte __dummy_DeviceName_104;

            [global::System.Runtime.InteropServices.FieldOffset(145)]
            public sbyte __dummy_DeviceName_105;

            [global::System.Runtime.InteropServices.FieldOffset(146)]
            public sbyte __dummy_DeviceName_106;

            [global::System.Runtime.InteropServices.FieldOffset(147)]
            public sbyte __dummy_DeviceName_107;

            [global::System.Runtime.InteropServices.FieldOffset(148)]
            public sbyte __dummy_DeviceName_108;

            [global::System.Runtime.InteropServices.FieldOffset(149)]
            public sbyte __dummy_DeviceName_109;

            [global::System.Runtime.InteropServices.FieldOffset(150)]
            public sbyte __dummy_DeviceName_110;

            [global::System.Runtime.InteropServices.FieldOffset(151)]
            public sbyte __dummy_DeviceName_111;

            [global::System.Runtime.InteropServices.FieldOffset(152)]
            public sbyte __dummy_DeviceName_112;

            [global::System.Runtime.InteropServices.FieldOffset(153)]
            public sbyte __dummy_DeviceName_113;

            [global::System.Runtime.InteropServices.FieldOffset(154)]
            public sbyte __dummy_DeviceName_114;

            [global::System.Runtime.InteropServices.FieldOffset(155)]
            public sbyte __dummy_DeviceName_115;

            [global::System.Runtime.InteropServices.FieldOffset(156)]
            public sbyte __dummy_DeviceName_116;

            [global::System.Runtime.InteropServices.FieldOffset(157)]
            public sbyte __dummy_DeviceName_117;

            [global::System.Runtime.InteropServices.FieldOffset(158)]
            public sbyte __dummy_DeviceName_118;

            [global::System.Runtime.InteropServices.FieldOffset(159)]
            public sbyte __dummy_DeviceName_119;

            [global::System.Runtime.InteropServices.FieldOffset(160)]
            public sbyte __dummy_DeviceName_120;

            [global::System.Runtime.InteropServices.FieldOffset(161)]
            public sbyte __dummy_DeviceName_121;

            [global::System.Runtime.InteropServices.FieldOffset(162)]
            public sbyte __dummy_DeviceName_122;

            [global::System.Runtime.InteropServices.FieldOffset(163)]
            public sbyte __dummy_DeviceName_123;

            [global::System.Runtime.InteropServices.FieldOffset(164)]
            public sbyte __dummy_DeviceName_124;

            [global::System.Runtime.InteropServices.FieldOffset(165)]
            public sbyte __dummy_DeviceName_125;

            [global::System.Runtime.InteropServices.FieldOffset(166)]
            public sbyte __dummy_DeviceName_126;

            [global::System.Runtime.InteropServices.FieldOffset(167)]
            public sbyte __dummy_DeviceName_127;

            [global::System.Runtime.InteropServices.FieldOffset(168)]
            public sbyte __dummy_DeviceName_128;

            [global::System.Runtime.InteropServices.FieldOffset(169)]
            public sbyte __dummy_DeviceName_129;

            [global::System.Runtime.InteropServices.FieldOffset(170)]
            public sbyte __dummy_DeviceName_130;

            [global::System.Runtime.InteropServices.FieldOffset(171)]
            public sbyte __dummy_DeviceName_131;

            /// <summary>
            /// A single byte at offset 172. Offset 173 is covered by no field and exists only
            /// because Size is 174.
            /// </summary>
            [global::System.Runtime.InteropServices.FieldOffset(172)]
            public sbyte Reserved;
            /// <summary>
            /// Bound with the Cdecl calling convention to the exact exported symbol given in
            /// EntryPoint. The C# method name can change freely, but the EntryPoint string must
            /// match the export in the native library, or the call fails when it is first resolved.
            /// It takes a destination instance pointer and a source pointer and returns a pointer.
            /// </summary>
            [global::System.Runtime.InteropServices.DllImport("IOTCAPIs", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0st_LanSearchInfo2@@QEAA@AEBU0@@Z")]
            [global::System.Security.SuppressUnmanagedCodeSecurity]
            internal static extern global::System.IntPtr cctor_1(global::System.IntPtr instance, global::System.IntPtr _0);
        }

        /// <summary>
        /// Address of the 174-byte block this wrapper reads and writes. It is IntPtr.Zero when the
        /// wrapper was built from a null pointer or has been disposed. The protected setter lets
        /// derived types rebind it.
        /// </summary>
        public global::System.IntPtr __Instance { get; protected set; }
        
        protected int __PointerAdjustment;
        protected void*[] __OriginalVTables;
        /// <summary>
        /// True only for wrappers whose block this class allocated. Dispose reads this flag to
        /// decide whether to free the memory, so it must never be set for a pointer handed in from
        /// outside.
        /// </summary>
        protected bool __ownsNativeInstance;
        /// <summary>
        /// Maps a native block address to the wrapper that owns it, and is shared across threads
        /// and all instances. Only the owning constructors add entries, and Dispose removes them. A
        /// wrapper stays reachable through this static map until it is disposed.
        /// </summary>
        public static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, StLanSearchInfo2> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, StLanSearchInfo2>();
        
        /// <summary>
        /// Wraps an existing native block without copying it and without taking ownership. The
        /// wrapper is not added to NativeToManagedMap, so disposing it neither frees the memory nor
        /// affects other wrappers of the same address. The caller must keep the block alive for as
        /// long as this wrapper is used.
        /// </summary>
        public static StLanSearchInfo2 __CreateInstance(global::System.IntPtr native, bool skipVTables = false)
        {
            return new StLanSearchInfo2((native.ToPointer()), skipVTables);
        }
        
        /// <summary>
        /// Takes the struct by value, copies it into a newly allocated unmanaged block and returns
        /// an owning wrapper. Later changes to the passed struct do not reach the new block, and
        /// the result must be disposed.
        /// </summary>
        public static StLanSearchInfo2 __CreateInstance(StLanSearchInfo2.__Internal native, bool skipVTables = false)
        {
            return new StLanSearchInfo2(native, skipVTables);
        }
        
        /// <summary>
        /// Allocates 174 bytes with AllocHGlobal and stores the whole struct there with one pointer
        /// assignment, so every field including the aliases and padding is copied. The caller
        /// receives the raw pointer and becomes responsible for freeing it, which the private
        /// constructor hands to Dispose through __ownsNativeInstance.
        /// </summary>
        private static void* __CopyValue(StLanSearchInfo2.__Internal native)
        {
            var ret = Marshal.AllocHGlobal(174);
            *(StLanSearchInfo2.__Internal*) ret = native;
            return ret.ToPointer();
        }
        
        /// <summary>
        /// First chains to the pointer constructor with the freshly copied block, and only then
        /// marks the wrapper as owner and registers it. This order matters because __Instance must
        /// already be set when it is used as the map key.
        /// </summary>
        private StLanSearchInfo2(StLanSearchInfo2.__Internal native, bool skipVTables = false)
            : this(__CopyValue(native), skipVTables)
        {
            __ownsNativeInstance = true;
            NativeToManagedMap[__Instance] = this;
        }
        
        /// <summary>
        /// Stores the given address without copying, allocating or registering it. Ownership stays
        /// false unless a calling constructor sets it, so wrappers built only through this path
        /// never free the block.
        /// </summary>
        protected StLanSearchInfo2(void* native, bool skipVTables = false)
        {
            // A null pointer leaves __Instance at its default, IntPtr.Zero, so the wrapper exists
            // but points at nothing.
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        /// <summary>
        /// Creates an owning wrapper around a new 174-byte block. AllocHGlobal does not zero the
        /// memory, so every field holds leftover bytes until it is written.
        /// </summary>
        public StLanSearchInfo2()
        {
            // The block comes from the unmanaged heap, so the garbage collector never moves or
            // frees it. It is released only in Dispose.
            __Instance = Marshal.AllocHGlobal(174);
            __ownsNativeInstance = true;
            NativeToManagedMap[__Instance] = this;
        }

        /// <summary>
        /// Creates an independent owning copy of another wrapper's record. The 174 bytes are
        /// duplicated with one struct assignment from _0.__Instance after the new block is
        /// allocated and registered. _0 must be non-null and must point at a readable block, and
        /// later changes to either record do not affect the other.
        /// </summary>
        public StLanSearchInfo2(StLanSearchInfo2 _0)
        {
            __Instance = Marshal.AllocHGlobal(174);
            __ownsNativeInstance = true;
            // The copy runs after registration, so the new wrapper is already in
            // NativeToManagedMap when its bytes are filled from _0.
            NativeToManagedMap[__Instance] = this;
            *((StLanSearchInfo2.__Internal*) __Instance) = *((StLanSearchInfo2.__Internal*) _0.__Instance);
        }
        
        /// <summary>
        /// Releases the native block if this wrapper owns it and removes the map entry. Each owning
        /// wrapper needs this call once, either directly or through a using statement.
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
        }
        
        /// <summary>
        /// Removes the map entry first, then frees the memory only for owning wrappers. After an
        /// owning wrapper is freed, __Instance becomes IntPtr.Zero and the flag is cleared, so a
        /// second call finds no entry under that key and frees nothing. A non-owning wrapper keeps
        /// its pointer after Dispose.
        /// </summary>
        public virtual void Dispose(bool disposing)
        {
            StLanSearchInfo2 __dummy;
            // Removal is keyed by the current address. For a non-owning wrapper whose address is
            // also held by an owning wrapper, this call would remove the owner's entry from the
            // map, though it does not free the owner's memory.
            NativeToManagedMap.TryRemove(__Instance, out __dummy);
            // Only memory this class allocated is freed. Freeing a pointer handed in through
            // __CreateInstance(IntPtr) would release memory managed by someone else.
            if (__ownsNativeInstance)
            {
                Marshal.FreeHGlobal(__Instance);
                // Clearing the flag and zeroing __Instance after FreeHGlobal prevents a second
                // free of the same block on a repeated Dispose. Any later access through
                // __Instance would then dereference address zero instead of freed memory.
                __ownsNativeInstance = false;
                __Instance = IntPtr.Zero;
            }
        }
    }
}
