// Stand-in for a Mode2 intrusion panel: the panel's state (areas, points, outputs, doors, users, history, alarm memory, texts).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Mode2Panel
{
    public class Area
    {
        public string Name;
        public byte State = 1; // AreaArmingStates: 1 disarmed, 2 away, 3 stay 1, 4 stay 2
        public ushort Alarms;  // alarm bits of the area status reply (0x0080 panic, 0x0004 area alarm ...)
    }

    public class Point
    {
        public string Name;
        public int Area;
        public bool Faulted, Bypassed, Isolated;
    }

    public class Door
    {
        public string Name;
        public byte Mode; // 0 normal, 0x20 locked, 0x40 unlocked, 0x80 secure
    }

    public class User
    {
        public int Number;
        public string Name, Passcode;
        /// <summary>Areas per area action code (0x09), points per point action (0x0C), doors per door action (0x0A).</summary>
        public Dictionary<int, List<int>> AreaRights = new Dictionary<int, List<int>>();
        public Dictionary<int, List<int>> PointRights = new Dictionary<int, List<int>>();
        public Dictionary<int, List<int>> DoorRights = new Dictionary<int, List<int>>();
        public bool OutputControl = true;
        public HashSet<int> PanelActions = new HashSet<int> { 1, 2, 3, 4 };

        public List<int> Areas(int action) => AreaRights.TryGetValue(action, out var l) ? l : new List<int>();
        public List<int> Points(int action) => PointRights.TryGetValue(action, out var l) ? l : new List<int>();
        public List<int> Doors(int action) => DoorRights.TryGetValue(action, out var l) ? l : new List<int>();
    }

    /// <summary>
    /// What the panel knows. Commands change it under its lock; tests read and change it the same way.
    /// </summary>
    public class PanelState
    {
        public byte ProductId = 211;             // ProductIds.Modular6000
        public byte[] Firmware = { 3, 10, 2 };
        public Version AutomationVersion = new Version(6, 0, 0);
        public string ConnectionPasscode = "123456";
        public bool SupportsTokens = true;       // busy bit 0x80 of "what are you"
        public bool OtherAppConnected;           // busy bit 0x04
        public byte[] StatusFlags = { 0x40, 0x10, 0x01 };
        public TimeSpan ClockOffset;
        public int Language = 0x080F;            // Languages.English
        public int TextGranularity = 8;

        public SortedDictionary<int, Area> Areas = new SortedDictionary<int, Area>();
        public SortedDictionary<int, Point> Points = new SortedDictionary<int, Point>();
        public SortedDictionary<int, string> OutputNames = new SortedDictionary<int, string>();
        public HashSet<int> OutputsOn = new HashSet<int>();
        public SortedDictionary<int, Door> Doors = new SortedDictionary<int, Door>();
        public List<User> Users = new List<User>();
        /// <summary>Event records of 8 bytes, event number 1 first.</summary>
        public List<byte[]> History = new List<byte[]>();
        /// <summary>Alarm memory count per priority (11 words of the summary) and the items behind them.</summary>
        public int[] AlarmMemory = new int[11];
        public List<(int priority, int area, byte type, int item)> AlarmItems = new List<(int, int, byte, int)>();
        public byte ModuleState = 0x11;         // network module 1 present, cloud connected
        public string ModuleUid = "STANDINMODULE000000001";
        /// <summary>Sessions resumed per app and phone: the Diffie-Hellman token stored at the last full exchange.</summary>
        public Dictionary<string, (string key, byte[] txIv, byte[] rxIv, byte txSeq, byte rxSeq)> Tokens =
            new Dictionary<string, (string, byte[], byte[], byte, byte)>();
        /// <summary>Counters tests look at.</summary>
        public int KeyExchanges, ResumedSessions, Logins, FailedLogins;
        public List<byte> Commands = new List<byte>();

        public DateTime Now => DateTime.Now + ClockOffset;

        /// <summary>
        /// A small panel: two areas, six points, four outputs, two doors, and two users, the second
        /// with narrower rights.
        /// </summary>
        public static PanelState Sample()
        {
            var s = new PanelState();
            s.Areas[1] = new Area { Name = "House" };
            s.Areas[2] = new Area { Name = "Garage" };
            string[] points = { "Front door", "Hall", "Kitchen", "Bedroom", "Garage door", "Workshop" };
            for (var i = 0; i < points.Length; i++) s.Points[i + 1] = new Point { Name = points[i], Area = i < 4 ? 1 : 2 };
            s.OutputNames[1] = "Siren";
            s.OutputNames[2] = "Porch light";
            s.OutputNames[3] = "Gate";
            s.OutputNames[5] = "Pump";
            s.Doors[1] = new Door { Name = "Main entrance" };
            s.Doors[2] = new Door { Name = "Back door" };
            var all = new List<int> { 1, 2 };
            var owner = new User { Number = 1, Name = "Owner", Passcode = "2580" };
            foreach (var a in new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11 }) owner.AreaRights[a] = all;
            owner.AreaRights[5] = new List<int> { 1 };     // stay arm: the house only
            owner.AreaRights[4] = new List<int> { 2 };     // alarm memory: the garage only
            foreach (var p in new[] { 1, 2, 3, 4, 5, 6, 7 }) owner.PointRights[p] = new List<int> { 1, 2, 3, 4, 5, 6 };
            owner.PointRights[3] = new List<int> { 2, 3 };  // unbypass
            owner.PointRights[6] = new List<int> { 5, 6 };  // isolate
            owner.PointRights[7] = new List<int> { 6 };     // unisolate
            foreach (var d in new[] { 1, 2, 4, 5, 6, 7 }) owner.DoorRights[d] = new List<int> { 1, 2 };
            owner.DoorRights[4] = new List<int> { 2 };      // secure
            var guest = new User { Number = 2, Name = "Guest", Passcode = "1357", OutputControl = false };
            guest.AreaRights[1] = guest.AreaRights[3] = guest.AreaRights[2] = new List<int> { 1 };
            guest.PointRights[1] = new List<int> { 1, 2, 3, 4 };
            s.Users.Add(owner);
            s.Users.Add(guest);
            return s;
        }

        /// <summary>
        /// A point goes into fault; in an armed area that is an alarm: the area's alarm bit, alarm
        /// memory (area alarm, priority 3) and a zone alarm event.
        /// </summary>
        public void Trip(int point)
        {
            var p = Points[point];
            p.Faulted = true;
            if (p.Bypassed || p.Isolated || Areas[p.Area].State == 1) return;
            Areas[p.Area].Alarms |= 0x0004;
            AlarmMemory[3 - 1]++;
            AlarmItems.Add((3, p.Area, 1, point));
            AddEvent(1, point, (byte)p.Area);
        }

        /// <summary>A user's panic: the panic bit of area 1, alarm memory (panic, priority 8) and a codepad panic event.</summary>
        public void Panic(int user)
        {
            Areas.Values.First().Alarms |= 0x0080;
            AlarmMemory[8 - 1]++;
            AlarmItems.Add((8, Areas.Keys.First(), 2, user));
            AddEvent(63, user, 0);
        }

        /// <summary>Appends an event record: time and parameter one low byte first, code, parameter two.</summary>
        public void AddEvent(byte code, int paramOne, byte paramTwo)
        {
            var t = Now;
            var time = (uint)((t.Year - 2000) << 26 | t.Month << 22 | t.Day << 17 | t.Hour << 12 | t.Minute << 6 | t.Second);
            History.Add(new[] { (byte)time, (byte)(time >> 8), (byte)(time >> 16), (byte)(time >> 24), (byte)paramOne, (byte)(paramOne >> 8), code, paramTwo });
        }
    }
}
