/*
 * Holds a free-text description for one numbered entity of one certificate as a SQLite row; the
 * attribute marks it obsolete after database version 4. The entity's kind is stored as an integer
 * column through EntityTypeId, while EntityType is an enum view over the same backing field.
 */
using System;
using SQLite;

namespace BrivaTia.Model.CertificateRepository
{
    [Obsolete("Obsolete after version 4 of database")]
    public class EntityDescriptions
    {
        [PrimaryKey, AutoIncrement]
        public int Id
        {
            get; set;
        }

        [Indexed]
        public int CertificateId { get; set; }

        /// <summary>
        /// Ignore keeps SQLite from mapping this enum property, so the kind is stored only once,
        /// via EntityTypeId; the cast is unchecked, so an integer with no matching enum member
        /// still round-trips.
        /// </summary>
        [Ignore]
        public EntityTypes EntityType
        {
            get { return (EntityTypes)_entityTypeId; }
            set { _entityTypeId = (int)value; }
        }

        public int EntityTypeId
        {
            get { return _entityTypeId; }
            set { _entityTypeId = value; }
        }

        private int _entityTypeId;

        /// <summary>
        /// Parameterless constructor so SQLite can create instances when reading rows.
        /// </summary>
        public EntityDescriptions() { }

        public EntityDescriptions(int certificateId, EntityTypes entityType, int entityNumber, string description)
        {
            CertificateId = certificateId;
            EntityType = entityType;
            CertificateEntityNumber = entityNumber;
            Description = description;
        }

        public int CertificateEntityNumber { get; set; }
        public string Description { get; set; }
    }
}
