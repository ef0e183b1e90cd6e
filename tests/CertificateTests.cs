using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Xml.Serialization;
using BrivaTia.Model.AutoMapping;
using BrivaTia.Model.CertificateRepository;
using BrivaTia.Model.SettingsRepository;
using Ixdalin.Core.Enumerations;
using Ixdalin.RSC.Certificates;
using Ixdalin.RSC.CertificatesV0;
using Ixdalin.RSC.SecurityCertificates;
using SkiaSharp;
using Xunit;

namespace Tests
{
    public class CertificateTests
    {
        static ConnectInfoV2 Record(string name, int startDays, int endDays)
        {
            var record = new ConnectInfoV2 { PanelName = name, PanelType = ProductIds.B9512G, StartDate = DateTime.Now.AddDays(startDays), ExpirationDate = DateTime.Now.AddDays(endDays) };
            record.NetworkInfo.Allowed = true;
            return record;
        }

        // A noisy PNG, so that it stays large (about 640 KB at 400 x 400).
        static byte[] NoisyPng(int size)
        {
            var random = new Random(1);
            using (var bitmap = new SKBitmap(size, size))
            {
                for (var x = 0; x < size; x++)
                    for (var y = 0; y < size; y++)
                        bitmap.SetPixel(x, y, new SKColor((byte)random.Next(256), (byte)random.Next(256), (byte)random.Next(256)));
                return SKImage.FromBitmap(bitmap).Encode(SKEncodedImageFormat.Png, 100).ToArray();
            }
        }

        [Fact]
        public void RepositoryAddsListsActiveSummariesAndKeepsNamesPerCertificate()
        {
            var repository = new LocalCertificateRepository(new List<ConnectInfoV2>());
            var updates = new List<CertificateStoreUpdateAction>();
            repository.CertificateStoreUpdated += updates.Add;
            var active = repository.Add(Record("Home", -1, 30));
            var expired = repository.Add(Record("Old shop", -30, -1));

            Assert.Equal(2, repository.GetCertificateCount());
            var summary = repository.GetActiveCertificateSummaries().Single();
            Assert.Equal(active, summary.Id);
            Assert.Equal("Home", summary.PanelName);
            Assert.True(summary.NetworkAllowed && !summary.CloudAllowed);
            Assert.Equal(CertificateStatus.Expired, repository.Retrieve(expired).Status);

            repository.SaveOrUpdateAreaText(active, 1, "Hall");
            repository.SaveOrUpdateAreaText(active, 1, "Front hall");
            repository.SaveOrUpdatePointArea(active, 5, 2);
            Assert.Equal("Front hall", ByHandMapper.ConvertAreaList(repository.GetAreas(active)).Single().Text);
            Assert.Equal(2, ByHandMapper.ConvertPointList(repository.GetPoints(active)).Single().AreaNumber);
            Assert.Empty(repository.GetAreas(expired));
            Assert.Equal(new[] { CertificateStoreUpdateAction.Add, CertificateStoreUpdateAction.Add }, updates);
        }

        [Fact]
        public void RetrieveShrinksAnOversizedDealerLogo()
        {
            var record = Record("Home", -1, 30);
            record.DealerLogoByteArray = NoisyPng(400);
            Assert.True(record.DealerLogoByteArray.Length > 150000);
            var repository = new LocalCertificateRepository(new List<ConnectInfoV2>());
            var logo = repository.Retrieve(repository.Add(record)).DealerLogoByteArray;
            using (var shrunk = SKBitmap.Decode(logo))
            {
                Assert.Equal(200, shrunk.Width);
            }
        }

        [Fact]
        public void V0CertificateReadsBackFromBothPersistersAndConvertsToV1AndV2()
        {
            var v0 = new SecurityCertificate
            {
                PanelName = "Home", ProductId = (int)ProductIds.B9512G, RpsPasscode = "1234", DataLockCode = "77",
                StartDate = new DateTime(2024, 2, 29), ExpirationDate = new DateTime(2028, 2, 29), TempPassCode = "127.0.0.1",
                PanelUser = new PanelUser(3, "4321FF", "Ann  "), PanelInfo = new PanelInfo { AreaNames = { "Office", "Store" } },
                DealerInfo = new Dealer { Name = "Dealer", LogoByteArray = new byte[] { 9 } }
            };
            var encrypted = new SecurityCertificateEncryptedFilePersister(RandomNumberGenerator.GetBytes(32), RandomNumberGenerator.GetBytes(16));
            var file = Path.GetTempFileName();
            try
            {
                foreach (var persister in new ISecurityCertificatePersister[] { new SecurityCertificatePlainFilePersister(), encrypted })
                {
                    persister.EncryptAndSerializeSecurityCertificate(file, v0);
                    var read = persister.DecryptAndDeserializeSecurityCertificate(file);
                    Assert.Equal(v0, read);
                    Assert.Equal(new DateTime(2028, 2, 29, 23, 59, 59), read.ExpirationDate);
                    Assert.Equal(v0.CertificateGuid, read.CertificateGuid);
                    Assert.Equal("Ann", read.PanelUser.UserName);
                }
            }
            finally
            {
                File.Delete(file);
            }

            var service = new CertifictateService();
            var v1 = service.ConvertToV1Certificate(v0);
            Assert.Equal(0, v1.Port);
            Assert.Equal(new[] { "Office", "Store" }, v1.AreaInfoList.OrderBy(a => a.Number).Select(a => a.Text));
            var v2 = service.ConvertToV2Certificate(v1);
            Assert.True(v2.NetworkConnection.Allowed);
            Assert.Equal("127.0.0.1", v2.NetworkConnection.PanelIpAddress);
            Assert.Equal(3, v2.AuthorizedUsers.Single().UserIndex);

            var xml = encrypted.SerializeToXml(v2);
            var back = (Ixdalin.RSC.CertificatesV2.SecurityCertificate)new XmlSerializer(typeof(Ixdalin.RSC.CertificatesV2.SecurityCertificate)).Deserialize(new StringReader(xml));
            Assert.Equal(new[] { "Office", "Store" }, back.AreaInfoList.Select(a => a.Text));
            Assert.Equal(new byte[] { 9 }, back.DealerInfo.LogoByteArray);
        }

        [Fact]
        public void SettingsKeepTheLastSelectedCertificate()
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db3");
            var settings = new SqliteSettingsRepository(path);
            settings.SaveOrUpdate(new Setting(SettingKey.CertificateStoreRemoteDeviceIndex, "4"));
            settings.SaveOrUpdate(new Setting(SettingKey.CertificateStoreRemoteDeviceIndex, "5"));
            Assert.Equal("5", new SqliteSettingsRepository(path).Retrieve(SettingKey.LastSelectedCertificateId).Value);
            settings.Delete(settings.Retrieve(SettingKey.LastSelectedCertificateId));
            Assert.Null(settings.Retrieve(SettingKey.LastSelectedCertificateId));
        }
    }
}
