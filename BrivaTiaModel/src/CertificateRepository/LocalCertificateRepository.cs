/*
 * Keeps connection certificates in memory, along with lists of areas, doors, outputs and points
 * stored per certificate Id. The constructor adopts the caller's certificate list and registers
 * empty area and point lists for each certificate. It also seeds each certificate with four doors
 * and eight outputs. Add registers empty lists for later certificates but adds no seed entries.
 * Every entity getter and SaveOrUpdate method looks up these dictionaries by certificate Id, so
 * that Id must first be registered by the constructor or Add. Add, Remove, SaveOrUpdate and
 * DeleteExpiredCertificates raise CertificateStoreUpdated, and subscribers are told which kind of
 * change happened.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;

namespace BrivaTia.Model.CertificateRepository
{
    public class LocalCertificateRepository : ICertificateRepository, IDisposable
    {
        /// <summary>
        /// The logger is named after the declaring type, which is found by reflection on the static
        /// initializer.
        /// </summary>
        private static readonly log4net.ILog Logger = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod()
            .DeclaringType);

        /// <summary>
        /// The constructor replaces this with the caller's own list instance, so certificates added
        /// or removed here also change that list.
        /// </summary>
        private readonly List<ConnectInfoV2> _certificates = new List<ConnectInfoV2>();

        /// <summary>
        /// Each of the four dictionaries maps a certificate Id to a mutable list of that
        /// certificate's entities, and the getters hand out that same list.
        /// </summary>
        private readonly Dictionary<int, List<Area>> _areasDictionary =
            new Dictionary<int, List<Area>>();

        private readonly Dictionary<int, List<Door>> _doorsDictionary =
            new Dictionary<int, List<Door>>();

        private readonly Dictionary<int, List<Output>> _outputsDictionary =
            new Dictionary<int, List<Output>>();

        private readonly Dictionary<int, List<Point>> _pointsDictionary =
            new Dictionary<int, List<Point>>();

        /// <summary>
        /// Each counter holds the last Id handed out, and new entities take ++counter, so the first
        /// Id is 1. The area, door, output and point counters are shared by all certificates. For
        /// example, with two certificates the first gets doors 1–4 and the second gets doors 5–8.
        /// </summary>
        private int _lastUsedCertificateId;
        private int _lastUsedAreaId;
        private int _lastUsedDoorId;
        private int _lastUsedOutputId;
        private int _lastUsedPointId;

        public event Action<CertificateStoreUpdateAction> CertificateStoreUpdated;

        /// <summary>
        /// A null list throws in the foreach. Two certificates with the same Id make Dictionary.Add
        /// throw ArgumentException.
        /// </summary>
        public LocalCertificateRepository(List<ConnectInfoV2> certificates)
        {
            _certificates = certificates;
            foreach (var cert in _certificates)
            {
                _areasDictionary.Add(cert.Id, new List<Area>());
                _doorsDictionary.Add(cert.Id, new List<Door>());
                // Seeds door Numbers 1 to 4. The SaveOrUpdateDoorText method later matches on
                // Number, so these seeded entries are renamed in place rather than duplicated.
                _doorsDictionary[cert.Id].Add(new Door
                {
                    Id = ++_lastUsedDoorId,
                    CertificateId = cert.Id,
                    Number = 1,
                    Text = "Front Door",
                    UpdatedAt = DateTime.Now
                });
                _doorsDictionary[cert.Id].Add(new Door
                {
                    Id = ++_lastUsedDoorId,
                    CertificateId = cert.Id,
                    Number = 2,
                    Text = "Garage Door",
                    UpdatedAt = DateTime.Now
                });
                _doorsDictionary[cert.Id].Add(new Door
                {
                    Id = ++_lastUsedDoorId, CertificateId = cert.Id, Number = 3, Text = "Side Door",
                    UpdatedAt = DateTime.Now
                });
                _doorsDictionary[cert.Id].Add(new Door
                {
                    Id = ++_lastUsedDoorId, CertificateId = cert.Id, Number = 4, Text = "Porch",
                    UpdatedAt = DateTime.Now
                });
                // Seeds output Numbers 1–4, 58 and 253–255, eight entries in total. Each output
                // has its own Id taken from the shared output counter.
                _outputsDictionary.Add(cert.Id, new List<Output>());
                _outputsDictionary[cert.Id].Add(new Output
                {
                    Id = ++_lastUsedOutputId,
                    CertificateId = cert.Id,
                    Number = 1,
                    Text = "Fault point",
                    UpdatedAt = DateTime.Now
                });
                _outputsDictionary[cert.Id].Add(new Output
                {
                    Id = ++_lastUsedOutputId,
                    CertificateId = cert.Id,
                    Number = 2,
                    Text = "Walk path lights",
                    UpdatedAt = DateTime.Now
                });
                _outputsDictionary[cert.Id].Add(new Output
                {
                    Id = ++_lastUsedOutputId,
                    CertificateId = cert.Id,
                    Number = 3,
                    Text = "Pool Pump",
                    UpdatedAt = DateTime.Now
                });
                _outputsDictionary[cert.Id].Add(new Output
                {
                    Id = ++_lastUsedOutputId,
                    CertificateId = cert.Id,
                    Number = 4,
                    Text = "Lawn Sprinkler",
                    UpdatedAt = DateTime.Now
                });
                _outputsDictionary[cert.Id].Add(new Output
                {
                    Id = ++_lastUsedOutputId,
                    CertificateId = cert.Id,
                    Number = 58,
                    Text = "58 Set in Certificate",
                    UpdatedAt = DateTime.Now
                });
                _outputsDictionary[cert.Id].Add(new Output
                {
                    Id = ++_lastUsedOutputId,
                    CertificateId = cert.Id,
                    Number = 253,
                    Text = "Movie Screen",
                    UpdatedAt = DateTime.Now
                });
                _outputsDictionary[cert.Id].Add(new Output
                {
                    Id = ++_lastUsedOutputId,
                    CertificateId = cert.Id,
                    Number = 254,
                    Text = "Floor Lamp",
                    UpdatedAt = DateTime.Now
                });
                _outputsDictionary[cert.Id].Add(new Output
                {
                    Id = ++_lastUsedOutputId,
                    CertificateId = cert.Id,
                    Number = 255,
                    Text = "Outdoor Xmas Lights",
                    UpdatedAt = DateTime.Now
                });
                // Points start empty and only appear through SaveOrUpdatePointText or
                // SaveOrUpdatePointArea.
                _pointsDictionary.Add(cert.Id, new List<Point>());
            }

            // This is computed after the loop so the next Add gets max+1. For Ids 3 and 7 the next
            // Id is 8, and an empty list makes the first Id 1.
            _lastUsedCertificateId = _certificates.Any() ? _certificates.Max(c => c.Id) : 0;
        }

        /// <summary>
        /// Returns the live list rather than a copy, so changes by the caller alter the repository.
        /// An unknown Id throws KeyNotFoundException, and the same holds for the other three
        /// getters.
        /// </summary>
        public List<Area> GetAreas(int connectionInfoId)
        {
            return _areasDictionary[connectionInfoId];
        }

        public List<Door> GetDoors(int connectionInfoId)
        {
            return _doorsDictionary[connectionInfoId];
        }

        public List<Output> GetOutputs(int connectionInfoId)
        {
            return _outputsDictionary[connectionInfoId];
        }

        public List<Point> GetPoints(int connectionInfoId)
        {
            return _pointsDictionary[connectionInfoId];
        }

        /// <summary>
        /// Matches on Number within one certificate and takes the first match. A new entry gets a
        /// fresh Id, while an existing entry keeps its Id and only its Text and timestamp change.
        /// An unregistered connectInfoId throws KeyNotFoundException.
        /// </summary>
        public void SaveOrUpdateAreaText(int connectInfoId, int entityNumber, string text)
        {
            var existing = _areasDictionary[connectInfoId].FirstOrDefault(a => a.Number == entityNumber);
            if (existing == null)
            {
                _areasDictionary[connectInfoId].Add(new Area
                {
                    Id = ++_lastUsedAreaId,
                    CertificateId = connectInfoId,
                    Number = entityNumber,
                    Text = text,
                    UpdatedAt = DateTime.Now
                });
            }
            else
            {
                existing.Text = text;
                existing.UpdatedAt = DateTime.Now;
            }
        }

        /// <summary>
        /// Works the same way as SaveOrUpdateAreaText, but for doors, including the seeded ones.
        /// </summary>
        public void SaveOrUpdateDoorText(int connectInfoId, int entityNumber, string text)
        {
            var existing = _doorsDictionary[connectInfoId].FirstOrDefault(a => a.Number == entityNumber);
            if (existing == null)
            {
                _doorsDictionary[connectInfoId].Add(new Door
                {
                    Id = ++_lastUsedDoorId,
                    CertificateId = connectInfoId,
                    Number = entityNumber,
                    Text = text,
                    UpdatedAt = DateTime.Now
                });
            }
            else
            {
                existing.Text = text;
                existing.UpdatedAt = DateTime.Now;
            }
        }

        /// <summary>
        /// Works the same way as SaveOrUpdateAreaText, but for outputs.
        /// </summary>
        public void SaveOrUpdateOutputText(int connectInfoId, int entityNumber, string text)
        {
            var existing = _outputsDictionary[connectInfoId].FirstOrDefault(a => a.Number == entityNumber);
            if (existing == null)
            {
                _outputsDictionary[connectInfoId].Add(new Output
                {
                    Id = ++_lastUsedOutputId,
                    CertificateId = connectInfoId,
                    Number = entityNumber,
                    Text = text,
                    UpdatedAt = DateTime.Now
                });
            }
            else
            {
                existing.Text = text;
                existing.UpdatedAt = DateTime.Now;
            }
        }

        /// <summary>
        /// Shares point entries with SaveOrUpdatePointArea, so a point's text and its area number
        /// can be set in either order.
        /// </summary>
        public void SaveOrUpdatePointText(int connectInfoId, int entityNumber, string text)
        {
            var existing = _pointsDictionary[connectInfoId].FirstOrDefault(a => a.Number == entityNumber);
            if (existing == null)
            {
                _pointsDictionary[connectInfoId].Add(new Point
                {
                    Id = ++_lastUsedPointId,
                    CertificateId = connectInfoId,
                    Number = entityNumber,
                    Text = text,
                    UpdatedAt = DateTime.Now
                });
            }
            else
            {
                existing.Text = text;
                existing.UpdatedAt = DateTime.Now;
            }
        }

        /// <summary>
        /// A point created here has a null Text until SaveOrUpdatePointText sets it, and updating
        /// an existing point leaves its Text unchanged.
        /// </summary>
        public void SaveOrUpdatePointArea(int connectInfoId, int entityNumber, int areaNumber)
        {
            var existing = _pointsDictionary[connectInfoId].FirstOrDefault(a => a.Number == entityNumber);
            if (existing == null)
            {
                _pointsDictionary[connectInfoId].Add(new Point
                {
                    Id = ++_lastUsedPointId,
                    CertificateId = connectInfoId,
                    Number = entityNumber,
                    AreaNumber = areaNumber,
                    UpdatedAt = DateTime.Now
                });
            }
            else
            {
                existing.AreaNumber = areaNumber;
                existing.UpdatedAt = DateTime.Now;
            }
        }

        /// <summary>
        /// Replaces the certificate's whole area list with the given list instance. The target key
        /// comes from the first item's CertificateId, and later items are stored under that key
        /// whatever their own CertificateId is. A null or empty list changes nothing, so this
        /// method cannot clear a list. The Ids of the given items are kept as they are, and the
        /// area counter is not advanced.
        /// </summary>
        public void InsertAllAreaText(List<Area> areas)
        {
            if (areas == null || !areas.Any())
            {
                return;
            }

            // Removing and re-adding the entry overwrites it. This also registers a certificate Id
            // that had no list before.
            var certificateId = areas.First().CertificateId;
            if (_areasDictionary.ContainsKey(certificateId))
            {
                _areasDictionary.Remove(certificateId);
            }

            _areasDictionary.Add(certificateId, areas);
        }

        /// <summary>
        /// Uses the same replace-by-first-item rule as InsertAllAreaText, applied to doors.
        /// </summary>
        public void InsertAllDoorText(List<Door> doors)
        {
            if (doors == null || !doors.Any())
            {
                return;
            }

            var certificateId = doors.First().CertificateId;
            if (_doorsDictionary.ContainsKey(certificateId))
            {
                _doorsDictionary.Remove(certificateId);
            }

            _doorsDictionary.Add(certificateId, doors);
        }

        /// <summary>
        /// Uses the same replace-by-first-item rule as InsertAllAreaText, applied to outputs.
        /// </summary>
        public void InsertAllOutputText(List<Output> outputs)
        {
            if (outputs == null || !outputs.Any())
            {
                return;
            }

            var certificateId = outputs.First().CertificateId;
            if (_outputsDictionary.ContainsKey(certificateId))
            {
                _outputsDictionary.Remove(certificateId);
            }

            _outputsDictionary.Add(certificateId, outputs);
        }

        /// <summary>
        /// Reads NetworkInfo, WylessInfo and CloudInfo without null checks, so a certificate
        /// missing any of them throws here.
        /// </summary>
        public List<ConnectionSummary> GetAllCertificateSummaries()
        {
            return _certificates.Select(cert => new ConnectionSummary(cert.Id, cert.PanelName, cert.StartDate,
                    cert.ExpirationDate, cert.PanelType, cert.NetworkInfo.Allowed, cert.WylessInfo.Allowed,
                    cert.CloudInfo.Allowed, cert.CloudInfo.OverrideUri))
                .ToList();
        }

        public int GetCertificateCount()
        {
            return _certificates.Count;
        }

        public List<ConnectionSummary> GetActiveCertificateSummaries()
        {
            // A certificate counts as active when StartDate ≤ now ≤ ExpirationDate, with both
            // bounds inclusive. DateTime.Now is read again for each comparison.
            return _certificates.Where(cert => cert.StartDate <= DateTime.Now && cert.ExpirationDate >= DateTime.Now)
                .Select(cert => new ConnectionSummary(cert.Id, cert.PanelName, cert.StartDate, cert.ExpirationDate,
                    cert.PanelType, cert.NetworkInfo.Allowed, cert.WylessInfo.Allowed, cert.CloudInfo.Allowed,
                    cert.CloudInfo.OverrideUri)).ToList();
        }

        public int GetActiveCertificateCount()
        {
            // Builds the full active summaries only to count them.
            var result = GetActiveCertificateSummaries();
            return result.Count;
        }

        /// <summary>
        /// Counts come only from each certificate's own Status property, and no dates are compared
        /// here.
        /// </summary>
        public Dictionary<CertificateStatus, int> GetCertificateCountByStatus(DateTime expiringDate)
        {
            // Pre-filling the four statuses keeps every one of them in the result as 0 when no
            // certificate has it.
            var result = new Dictionary<CertificateStatus, int>
            {
                { CertificateStatus.Active, 0 },
                { CertificateStatus.Expired, 0 },
                { CertificateStatus.ExpiringSoon, 0 },
                { CertificateStatus.Future, 0 },
            };

            var summary = _certificates.GroupBy(c => c.Status).Select(s => new { Status = s.Key, Count = s.Count() });

            foreach (var row in summary)
            {
                // The indexer assignment adds any status that is not pre-filled, instead of
                // throwing.
                result[row.Status] = row.Count;
            }

            if (Logger.IsDebugEnabled)
            {
                Logger.Debug("Certificate status counts:");
                foreach (var row in result)
                {
                    Logger.DebugFormat("{0}: {1})", row.Key, row.Value);
                }
            }

            return result;
        }

        /// <summary>
        /// An unknown Id returns null and logs a size of 0.
        /// </summary>
        public ConnectInfoV2 Retrieve(int id)
        {
            var cert = _certificates.FirstOrDefault(c => c.Id == id);
            Logger.Info(string.Format("Dealer logo id {0}; size: {1} bytes", id, cert?.DealerLogoByteArray?.Length ?? 0));

            // A logo over 150000 bytes is resized and written back onto the stored certificate
            // object, so later calls see the smaller logo and skip this step.
            if (cert?.DealerLogoByteArray != null && cert.DealerLogoByteArray.Length > 150000)
            {
                Logger.Info(string.Format("Dealer logo too large: {0} bytes", cert.DealerLogoByteArray.Length));
                cert.DealerLogoByteArray = ImageResizer.ResizeImage(cert.DealerLogoByteArray, 200);
                Logger.Info(string.Format("Dealer logo reduced to: {0} bytes", cert.DealerLogoByteArray.Length));

                // If the resized logo still exceeds the limit, it is set to null, and the log
                // message tells the reader the default logo is used.
                if (cert.DealerLogoByteArray.Length > 150000)
                {
                    Logger.Info(string.Format("Dealer logo still too big: {0}. Using default logo.",
                        cert.DealerLogoByteArray.Length));
                    cert.DealerLogoByteArray = null;
                }
            }
            return cert;
        }

        /// <summary>
        /// List.Remove uses equality, and the Delete event fires even if the certificate was not in
        /// the list.
        /// </summary>
        public void Remove(ConnectInfoV2 certificate)
        {
            _certificates.Remove(certificate);
            CertificateStoreUpdated?.Invoke(CertificateStoreUpdateAction.Delete);
        }

        /// <summary>
        /// Certificates are matched by CertificateIdString, not by Id.
        /// </summary>
        public void SaveOrUpdate(ConnectInfoV2 certificate)
        {
            var existing = _certificates.FirstOrDefault(c => c.CertificateIdString == certificate.CertificateIdString);
            if (existing == null)
            {
                // Add also raises Add, so a new certificate triggers both an Add event and then an
                // Update event.
                Add(certificate);
            }
            else
            {
                // the intention here is to keep any properties changed in the repository, but to update the values that come from
                // the certificate (i.e. the panel name)
                existing.PanelName = certificate.PanelName;
            }

            CertificateStoreUpdated?.Invoke(CertificateStoreUpdateAction.Update);
        }

        /// <summary>
        /// Contains uses the type's equality. An item already in the list returns its current Id,
        /// with no new dictionaries and no event.
        /// </summary>
        public int Add(ConnectInfoV2 certificate)
        {
            if (!_certificates.Contains(certificate))
            {
                // The new Id is always above every existing one, so the Dictionary.Add calls below
                // do not hit an existing key.
                certificate.Id = ++_lastUsedCertificateId;
                _certificates.Add(certificate);
                _areasDictionary.Add(certificate.Id, new List<Area>());
                _doorsDictionary.Add(certificate.Id, new List<Door>());
                _outputsDictionary.Add(certificate.Id, new List<Output>());
                _pointsDictionary.Add(certificate.Id, new List<Point>());

                if (Logger.IsInfoEnabled)
                {
                    Logger.InfoFormat("Added certificate id: {0}", certificate.Id);
                }

                CertificateStoreUpdated?.Invoke(CertificateStoreUpdateAction.Add);
            }

            return certificate.Id;
        }

        public void DeleteExpiredCertificates()
        {
            if (Logger.IsInfoEnabled)
                Logger.InfoFormat("All Certificates");

            // ToList takes a snapshot first, because removing from the list while the Where query
            // enumerates it would throw InvalidOperationException.
            foreach (var certificate in _certificates.Where(cert => cert.ExpirationDate < DateTime.Now).ToList())
            {
                if (Logger.IsInfoEnabled)
                    Logger.InfoFormat("Removing expired certificate {0}", certificate);

                _certificates.Remove(certificate);
            }

            // The Delete event is raised even when nothing expired.
            CertificateStoreUpdated?.Invoke(CertificateStoreUpdateAction.Delete);

            if (Logger.IsDebugEnabled)
            {
                Logger.Debug("Active Certificates");
                foreach (var certificate in _certificates)
                {
                    Logger.Debug(certificate);
                }
            }
        }

        /// <summary>
        /// There is nothing to release, because all state is held in managed lists.
        /// </summary>
        public void Dispose()
        {
            // noop
        }
    }
}
