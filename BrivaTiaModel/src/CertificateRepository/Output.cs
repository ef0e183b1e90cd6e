/*
 * Stores one numbered output's label for a certificate as a SQLite row with an auto-incremented
 * Id, indexed by certificate.
 */
using System;
using SQLite;

namespace BrivaTia.Model.CertificateRepository
{
    public class Output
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
