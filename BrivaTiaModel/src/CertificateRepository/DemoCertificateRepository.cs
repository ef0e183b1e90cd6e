/*
 * Serves one fixed in-memory sample certificate, with canned areas, doors and outputs, through the
 * certificate repository interface. Every certificate lookup resolves to the single entry in
 * _demoConnectInfos, the counts are hard-coded to match it, and summaries are projected from it
 * into ConnectionSummary objects. Writes are mostly no-ops: only SaveOrUpdate changes state, and
 * only the panel name, while Remove and SaveOrUpdate raise CertificateStoreUpdated for
 * subscribers. The area, door and output lists are rebuilt on every call, so nothing written to
 * them is kept.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ixdalin.Core.Enumerations;

namespace BrivaTia.Model.CertificateRepository
{
    public class DemoCertificateRepository : ICertificateRepository
    {
        /// <summary>
        /// The only demo certificate, read by Retrieve, SaveOrUpdate and the summaries; nothing
        /// adds to or removes from this list, so First() always finds an entry. Its dates are taken
        /// when the repository is constructed, giving a two-day window: with the expiration one day
        /// ahead, ConnectionSummary.Status reports ExpiringSoon at once (1 &lt; 7 days) and Expired
        /// after a day.
        /// </summary>
        private readonly List<ConnectInfoV2> _demoConnectInfos =
            new List<ConnectInfoV2>
            {
                new ConnectInfoV2
                {
                    // Only the network connection is allowed; PanelName is never set here, so it
                    // stays null until SaveOrUpdate copies one in.
                    CloudInfo = new CloudInfo {Allowed = false},
                    NetworkInfo = new NetworkInfo {Allowed = true, ConnectionPasscode = "111111"},
                    WylessInfo = new WylessInfo {Allowed = false},
                    DealerAddress = "123 Main Street\nAnytown, NY 00000",
                    DealerName = "Demo Dealer",
                    DealerWebsite = "www.dealer-locator.example/locator.cfm",
                    DealerContactName = "Installer",
                    Id = 1,
                    PanelType = ProductIds.ASec150,
                    StartDate = DateTime.Now.AddDays(-1),
                    ExpirationDate = DateTime.Now.AddDays(1)
                }
            };

        /// <summary>
        /// Holds no resources, so there is nothing to release.
        /// </summary>
        public void Dispose()
        {
        }

        public List<ConnectionSummary> GetAllCertificateSummaries()
        {
            // Projects each entry into a summary, mapping PanelType to ProductId and each
            // connection info's Allowed flag to its matching argument; the cloud URI override is
            // always an empty string. A new list of new summaries is built on each call.
            var summaries =
                _demoConnectInfos.Select(
                    i =>
                        new ConnectionSummary(i.Id, i.PanelName, i.StartDate, i.ExpirationDate, i.PanelType,
                            i.NetworkInfo.Allowed, i.WylessInfo.Allowed, i.CloudInfo.Allowed, "")).ToList();
            return summaries;
        }

        public int GetCertificateCount()
        {
            // Hard-coded to the one demo entry rather than counted from the list.
            return 1;
        }

        public List<ConnectionSummary> GetActiveCertificateSummaries()
        {
            // No filtering on Status, so this matches GetAllCertificateSummaries even after the
            // demo entry has expired.
            return GetAllCertificateSummaries();
        }

        public int GetActiveCertificateCount()
        {
            // Fixed at 1, like GetCertificateCount, whatever the entry's status.
            return 1;
        }

        public ConnectInfoV2 Retrieve(int id)
        {
            // The id argument is ignored; the single demo entry is returned for any number.
            return _demoConnectInfos.First();
        }

        public void Remove(ConnectInfoV2 certificate)
        {
            // Deletes nothing; it only notifies subscribers with a Delete action, so Retrieve
            // still returns the entry afterwards.
            if (CertificateStoreUpdated != null) CertificateStoreUpdated(CertificateStoreUpdateAction.Delete);
        }

        public void SaveOrUpdate(ConnectInfoV2 certificate)
        {
            // Only PanelName is taken from the given certificate; its other fields are discarded.
            // A null certificate throws here, before the Update notification is raised.
            _demoConnectInfos.First().PanelName = certificate.PanelName;
            if (CertificateStoreUpdated != null) CertificateStoreUpdated(CertificateStoreUpdateAction.Update);
        }

        public int Add(ConnectInfoV2 connectInfo)
        {
            // Stores nothing and always returns 1, the demo entry's Id.
            return 1;
        }

        /// <summary>
        /// The demo entry is never deleted, even after it expires.
        /// </summary>
        public void DeleteExpiredCertificates()
        {
        }

        /// <summary>
        /// Raised by Remove and SaveOrUpdate after their work; each checks for no subscribers
        /// before invoking it.
        /// </summary>
        public event Action<CertificateStoreUpdateAction> CertificateStoreUpdated;

        /// <summary>
        /// The text and point-area setters from here down accept input but store nothing, so the
        /// Get methods keep returning their fixed text.
        /// </summary>
        public void SaveOrUpdateAreaText(int connectInfoId, int entityNumber, string text)
        {
        }

        public void SaveOrUpdateDoorText(int connectInfoId, int entityNumber, string text)
        {
        }

        public void SaveOrUpdateOutputText(int connectInfoId, int entityNumber, string text)
        {
        }

        public void SaveOrUpdatePointText(int connectInfoId, int entityNumber, string text)
        {
        }

        public void SaveOrUpdateText<T>(int connectInfoId, int entityNumber, string text) where T : EntityBase, new()
        {
        }

        public void SaveOrUpdatePointArea(int connectInfoId, int entityNumber, int areaNumber)
        {
        }

        /// <summary>
        /// The bulk inserts are no-ops as well; the lists passed in are not read.
        /// </summary>
        public void InsertAllAreaText(List<Area> areas)
        {
        }

        public void InsertAllDoorText(List<Door> doors)
        {
        }

        public void InsertAllOutputText(List<Output> outputs)
        {
        }

        public List<Area> GetAreas(int connectionInfoId)
        {
            // Builds seven areas numbered 1 to 7 for certificate 1 on every call, ignoring
            // connectionInfoId; UpdatedAt is stamped with the time of the call, so two calls
            // differ only in that field.
            return new List<Area>()
            {
                new Area
                {
                    CertificateId = 1,
                    Id = 1,
                    Number = 1,
                    Text = "House Exterior",
                    UpdatedAt = DateTime.Now
                },
                new Area
                {
                    CertificateId = 1,
                    Id = 2,
                    Number = 2,
                    Text = "Shed",
                    UpdatedAt = DateTime.Now
                },
                new Area
                {
                    CertificateId = 1,
                    Id = 3,
                    Number = 3,
                    Text = "Garage",
                    UpdatedAt = DateTime.Now
                },
                new Area
                {
                    CertificateId = 1,
                    Id = 4,
                    Number = 4,
                    Text = "Pool Area",
                    UpdatedAt = DateTime.Now
                },
                new Area
                {
                    CertificateId = 1,
                    Id = 5,
                    Number = 5,
                    Text = "First Floor",
                    UpdatedAt = DateTime.Now
                },
                new Area
                {
                    CertificateId = 1,
                    Id = 6,
                    Number = 6,
                    Text = "Second Floor",
                    UpdatedAt = DateTime.Now
                },
                new Area
                {
                    CertificateId = 1,
                    Id = 7,
                    Number = 7,
                    Text = "Safe",
                    UpdatedAt = DateTime.Now
                }
            };
        }

        public List<Door> GetDoors(int connectionInfoId)
        {
            // Same pattern as GetAreas, with eight doors numbered 1 to 8.
            return new List<Door>()
            {
                new Door
                {
                    CertificateId = 1,
                    Id = 1,
                    Number = 1,
                    Text = "Front Door",
                    UpdatedAt = DateTime.Now
                },
                new Door
                {
                    CertificateId = 1,
                    Id = 2,
                    Number = 2,
                    Text = "Side Door",
                    UpdatedAt = DateTime.Now
                },
                new Door
                {
                    CertificateId = 1,
                    Id = 3,
                    Number = 3,
                    Text = "Garage Door",
                    UpdatedAt = DateTime.Now
                },
                new Door
                {
                    CertificateId = 1,
                    Id = 4,
                    Number = 4,
                    Text = "Porch",
                    UpdatedAt = DateTime.Now
                },
                new Door
                {
                    CertificateId = 1,
                    Id = 5,
                    Number = 5,
                    Text = "Shed",
                    UpdatedAt = DateTime.Now
                },
                new Door
                {
                    CertificateId = 1,
                    Id = 6,
                    Number = 6,
                    Text = "Rear Garage Door",
                    UpdatedAt = DateTime.Now
                },
                new Door
                {
                    CertificateId = 1,
                    Id = 7,
                    Number = 7,
                    Text = "Basement",
                    UpdatedAt = DateTime.Now
                },
                new Door
                {
                    CertificateId = 1,
                    Id = 8,
                    Number = 8,
                    Text = "Play House",
                    UpdatedAt = DateTime.Now
                }
            };
        }

        public List<Output> GetOutputs(int connectionInfoId)
        {
            // Same pattern with seven outputs, but Number is independent of Id: the last three
            // carry Numbers 253 to 255 while their Ids run 5 to 7, so code matching outputs cannot
            // assume Number equals Id.
            return new List<Output>()
            {
                new Output
                {
                    CertificateId = 1,
                    Id = 1,
                    Number = 1,
                    Text = "Sprinkler System",
                    UpdatedAt = DateTime.Now
                },
                new Output
                {
                    CertificateId = 1,
                    Id = 2,
                    Number = 2,
                    Text = "Exhaust Fan",
                    UpdatedAt = DateTime.Now
                },
                new Output
                {
                    CertificateId = 1,
                    Id = 3,
                    Number = 3,
                    Text = "Alarm Siren",
                    UpdatedAt = DateTime.Now
                },
                new Output
                {
                    CertificateId = 1,
                    Id = 4,
                    Number = 4,
                    Text = "Pool Pump",
                    UpdatedAt = DateTime.Now
                },
                new Output
                {
                    CertificateId = 1,
                    Id = 5,
                    Number = 253,
                    Text = "Table Lamp",
                    UpdatedAt = DateTime.Now
                },
                new Output
                {
                    CertificateId = 1,
                    Id = 6,
                    Number = 254,
                    Text = "Movie Screen",
                    UpdatedAt = DateTime.Now
                },
                new Output
                {
                    CertificateId = 1,
                    Id = 7,
                    Number = 255,
                    Text = "Outdoor XMAS Lights",
                    UpdatedAt = DateTime.Now
                },
            };
        }

        public List<Point> GetPoints(int connectionInfoId)
        {
            // An empty list rather than null, so callers can enumerate it without a null check.
            return new List<Point>();
        }
    }
}
