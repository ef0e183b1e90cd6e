// Stand-in for an Rps intrusion panel: the panel's state (areas, points, outputs, doors, users, clock) that its commands read and change.
using System;
using System.Collections.Generic;

namespace RpsPanel
{
    public class RpsPanelPoint
    {
        public int Area;          // 0-based, as the wire carries it
        public string Text = "";
        public byte IndexCode;    // 0: not configured
        public bool Faulted;
        public bool Bypassed;
    }

    public class RpsPanelState
    {
        public const int AreaCount = 32, PointCount = 248, OutputCount = 256, DoorCount = 8, UserCount = 250;

        public byte ProductId;
        public byte[] FirmwareVersion = { 6, 80, 1 };
        public byte[] StatusFlags = { 0x00, 0x00, 0x08 };   // panel status bytes 5 to 7: battery okay
        public int? DataLockCode;
        public byte PifVersion = 3;
        public TimeSpan ClockOffset;                       // panel clock minus host clock
        public int ExitDelayMilliseconds = 1000;

        public readonly int[] AreaStates = new int[AreaCount];           // AreaArmingStates values
        public readonly DateTime[] ArmedAt = new DateTime[AreaCount];
        public readonly RpsPanelPoint[] Points = new RpsPanelPoint[PointCount];
        public readonly bool[] Outputs = new bool[OutputCount];          // output n at n - 1
        public readonly byte[] Doors = new byte[DoorCount];               // door n at n - 1; 0x10 secure, 0x20 unlocked
        public readonly Dictionary<string, int> UserPasscodes = new Dictionary<string, int>();
        public readonly string[] UserNames = new string[UserCount];
        public readonly Dictionary<int, byte[]> PifItems = new Dictionary<int, byte[]>();  // item * 256 + subitem
        public string KeypadText;
        public byte[] BuzzedKeypads;

        public RpsPanelState(byte productId)
        {
            ProductId = productId;
            for (var i = 0; i < AreaCount; i++) AreaStates[i] = 1;           // Disarmed
            for (var i = 0; i < PointCount; i++) Points[i] = new RpsPanelPoint();
            for (var i = 0; i < 8; i++)
            {
                Points[i].Area = i / 4;
                Points[i].Text = "Point " + (i + 1);
                Points[i].IndexCode = 1;
            }
            for (var i = 0; i < UserCount; i++) UserNames[i] = "";
            UserPasscodes["1234"] = 1;
            UserNames[1] = "Master";
            UserPasscodes["5678"] = 2;
            UserNames[2] = "Guard";
            Doors[2] = 0x01;                                                  // door 3 missing
        }

        public DateTime Now { get { return DateTime.Now + ClockOffset; } }

        /// <summary>
        /// An area armed with exit delay reads as armed away once the delay has passed.
        /// </summary>
        public int AreaState(int area)
        {
            if (AreaStates[area] == 5 && DateTime.Now - ArmedAt[area] >= TimeSpan.FromMilliseconds(ExitDelayMilliseconds))
                AreaStates[area] = 2;
            return AreaStates[area];
        }
    }
}
