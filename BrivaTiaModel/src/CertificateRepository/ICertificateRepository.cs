using System;
using System.Collections.Generic;
using System.Linq;

namespace BrivaTia.Model.CertificateRepository
{
    /// <summary>
    /// The status of a certificate in a <see cref="ConnectionSummary"/>
    /// </summary>
    public enum CertificateStatus
    {
        /// <summary>
        /// The certicate is currently active
        /// </summary>
        Active,
        /// <summary>
        /// The certificate is currently active, but will expire soon
        /// </summary>
        ExpiringSoon,
        /// <summary>
        /// The certificate has expired
        /// </summary>
        Expired,
        /// <summary>
        /// The certificate has a start date that is in the future
        /// </summary>
        Future,
        /// <summary>
        /// The certificate may not be used for now
        /// </summary>
        Restricted,
        /// <summary>
        /// The certificate has been withdrawn
        /// </summary>
        Revoked
    }

    /// <summary>
    /// Kinds of changes made to the certificate store
    /// </summary>
    public enum CertificateStoreUpdateAction
    {
        /// <summary>
        /// Passed to CertificateStoreUpdated listeners to say which kind of change happened.
        /// </summary>
        Add,
        Delete,
        Update
    }

    /// <summary>
    /// Entity Types
    /// </summary>
    [Obsolete("Obsolete after version 4 of database")]
    public enum EntityTypes
    {
        /// <summary>
        /// Kept only for reading data written before database version 4.
        /// </summary>
        Area,
        Door,
        Output
    }

    /// <summary>
    /// Interface for the Certifiate Repository
    /// </summary>
    public interface ICertificateRepository : IDisposable
    {
        /// <summary>
        /// Returns a list of all certificates
        /// </summary>
        /// <returns></returns>
        List<ConnectionSummary> GetAllCertificateSummaries();

        /// <summary>
        /// Returns the number of certiricates currently in the repository
        /// </summary>
        /// <returns></returns>
        int GetCertificateCount();

        /// <summary>
        /// Gets a list of current, non-expired certificates
        /// </summary>
        /// <returns></returns>
        List<ConnectionSummary> GetActiveCertificateSummaries();

        /// <summary>
        /// Counts the same set that GetActiveCertificateSummaries returns.
        /// </summary>
        int GetActiveCertificateCount();

        /// <summary>
        /// Retrieves a certificate by its Id
        /// </summary>
        /// <param name="id">Certificate Id</param>
        /// <returns>Certificate</returns>
        ConnectInfoV2 Retrieve(int id);

        /// <summary>
        /// Removes a certificate from the database
        /// </summary>
        /// <param name="certificate">Certificate</param>
        void Remove(ConnectInfoV2 certificate);

        /// <summary>
        /// Saves or updates a certificate in the database
        /// </summary>
        /// <param name="connectInfo"></param>
        void SaveOrUpdate(ConnectInfoV2 connectInfo);

        /// <summary>
        /// Add a certificate to the database
        /// </summary>
        /// <param name="connectInfo"></param>
        /// <returns>ConnectionInfo Id</returns>
        int Add(ConnectInfoV2 connectInfo);

        /// <summary>
        /// Removes all expired certificates from the database
        /// </summary>
        void DeleteExpiredCertificates();

        /// <summary>
        /// Raised when certificates are added, deleted, or updated
        /// </summary>
        event Action<CertificateStoreUpdateAction> CertificateStoreUpdated;

        /// <summary>
        /// Gets Areas for the specified Connection Id
        /// </summary>
        /// <param name="connectionInfoId"></param>
        /// <returns></returns>
        List<Area> GetAreas(int connectionInfoId);

        /// <summary>
        /// Gets Doors for the specified Connection Id
        /// </summary>
        /// <param name="connectionInfoId"></param>
        /// <returns></returns>
        List<Door> GetDoors(int connectionInfoId);

        /// <summary>
        /// Gets Outputs for the specified Connection Id
        /// </summary>
        /// <param name="connectionInfoId"></param>
        /// <returns></returns>
        List<Output> GetOutputs(int connectionInfoId);

        /// <summary>
        /// Gets Points for the specified Connection Id
        /// </summary>
        /// <param name="connectionInfoId"></param>
        /// <returns></returns>
        List<Point> GetPoints(int connectionInfoId);

        /// <summary>
        /// Sets the display text of one area, creating the row for that connection and area number
        /// if there is none yet.
        /// </summary>
        void SaveOrUpdateAreaText(int connectInfoId, int entityNumber, string text);

        /// <summary>
        /// Sets the display text of one door, creating the row if it does not exist yet.
        /// </summary>
        void SaveOrUpdateDoorText(int connectInfoId, int entityNumber, string text);

        /// <summary>
        /// Sets the display text of one output, creating the row if it does not exist yet.
        /// </summary>
        void SaveOrUpdateOutputText(int connectInfoId, int entityNumber, string text);

        /// <summary>
        /// Sets the display text of one point, creating the row if it does not exist yet.
        /// </summary>
        void SaveOrUpdatePointText(int connectInfoId, int entityNumber, string text);

        /// <summary>
        /// Records which area a point belongs to, creating the row if it does not exist yet.
        /// </summary>
        void SaveOrUpdatePointArea(int connectInfoId, int entityNumber, int areaNumber);

        /// <summary>
        /// Inserts every area in the list in one call; each entry carries its own connection id.
        /// </summary>
        void InsertAllAreaText(List<Area> areas);

        void InsertAllDoorText(List<Door> doors);

        void InsertAllOutputText(List<Output> outputs);
    }
}
