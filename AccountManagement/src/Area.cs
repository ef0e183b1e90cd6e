/*
 * SQLite row giving a numbered area of one device its text; DeviceId is indexed for per-device
 * lookups.
 */
using System;
using SQLite;

namespace AccountManagement
{
    public class Area
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        [Indexed]
        public int DeviceId { get; set; }

        public int Number { get; set; }

        public string Text { get; set; }

        public DateTime UpdatedAt { get; set; }
    }
}
