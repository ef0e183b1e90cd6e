/*
 * One door's descriptive text for one certificate, kept as a SQLite row with an auto-incremented
 * Id and indexed by CertificateId.
 */
using System;
using SQLite;

namespace BrivaTia.Model.CertificateRepository
{
    public class Door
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
