/*
 * SQLite row holding one numbered, timestamped text entry, tied to a certificate through the
 * indexed CertificateId column.
 */
using System;
using SQLite;

namespace BrivaTia.Model.CertificateRepository
{
    public class Area
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        [Indexed]
        public int CertificateId { get; set; }
        public int Number { get; set; }
        public string Text { get; set; }
        public DateTime UpdatedAt { get; set; }
    }
}
