/*
 * SQLite row linking an entity, identified by certificate, type and number, to its description
 * text; the table is marked obsolete.
 */
using System;
using ServiceModel.Model;
using ServiceModel.Enumerations;
using SQLite;


namespace AccountManagement
{
    [Obsolete("Obsolete after version 4 of database")]
    public class EntityDescriptions
    {
        private int _entityTypeId;


        public EntityDescriptions()
        {
        }

        public EntityDescriptions(int certificateId, EntityTypes entityType, int entityNumber, string description)
        {
            CertificateId = certificateId;
            EntityType = entityType;
            CertificateEntityNumber = entityNumber;
            Description = description;
        }

        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        [Indexed]
        public int CertificateId { get; set; }

        /// <summary>
        /// Ignored by SQLite. EntityType and EntityTypeId share _entityTypeId, so the enum is
        /// stored only as the int column. The cast does not check range, so an unknown int reads
        /// back as an undefined enum value.
        /// </summary>
        [Ignore]
        public EntityTypes EntityType
        {
            get { return (EntityTypes) _entityTypeId; }
            set { _entityTypeId = (int) value; }
        }

        public int EntityTypeId
        {
            get { return _entityTypeId; }
            set { _entityTypeId = value; }
        }

        public int CertificateEntityNumber { get; set; }

        public string Description { get; set; }
    }
}
