/*
 * Row type for a device point, sharing the identifier fields of Output and adding the primary and
 * secondary area numbers the point belongs to.
 */
using System;
using AccountManagement.Enumeratioins;
using Newtonsoft.Json;
using SQLite;

namespace AccountManagement
{
    public class Point
    {
        #region Generic (Identifiers and AccessPoints)
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        [Indexed]
        public int DeviceId { get; set; }

        public int Number { get; set; }
        public string Text { get; set; }
        public DateTime UpdatedAt { get; set; }
        #endregion

        #region Point Specific (Identifiers)
        /// <summary>
        /// Area numbers are stored as plain integers; nothing here links them to an area row.
        /// </summary>
        public int PrimaryAreaNumber { get; set; }
        public int SecondaryAreaNumber { get; set; }
        #endregion

    }
}
