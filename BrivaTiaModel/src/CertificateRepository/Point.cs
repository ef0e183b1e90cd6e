/*
 * Stores one numbered point's label and its area number for a certificate as a SQLite row with an
 * auto-incremented Id.
 */
using System;
using SQLite;

namespace BrivaTia.Model.CertificateRepository
{
    public class Point
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        [Indexed]
        public int CertificateId { get; set; }

        public int Number { get; set; }

        public string Text { get; set; }

        public DateTime UpdatedAt { get; set; }

        public int AreaNumber { get; set; }
    }
}
