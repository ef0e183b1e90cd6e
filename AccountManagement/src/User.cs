/*
 * Row type for an SQLite table, with an auto-incremented key and an index on DeviceId.
 */
using System;
using SQLite;

namespace AccountManagement
{
    public class User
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
