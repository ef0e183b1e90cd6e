using System;
using System.Linq;
using System.Security.Cryptography;
using EncryptionService;
using RPSM;
using Xunit;

namespace Tests
{
    // Two ends of a Diffie-Hellman link, app and panel, each an IxdalinDH in a DiffieHellmanEncryptionService.
    public class RpsmTests
    {
        private static (IxdalinDH app, IxdalinDH panel) Exchange(string appPasscode, string panelPasscode)
        {
            var app = new IxdalinDH(appPasscode);
            var panel = new IxdalinDH(panelPasscode);
            Assert.Equal(128, app.Prime.Length);
            Assert.Equal(app.Prime, panel.Prime);
            // App sends prime and generator; panel answers its public key and salt; app sends its public key.
            var salt = RandomNumberGenerator.GetBytes(4);
            app.PublicKeyB = panel.PublicKeyA;
            app.Salt = salt;
            app.CalculatePrivateSessionKey();
            panel.PublicKeyB = app.PublicKeyA;
            panel.Salt = salt;
            panel.CalculatePrivateSessionKey();
            return (app, panel);
        }

        // A frame with a 3-byte transport header whose byte 2 repeats byte 0, as the service rewrites it.
        private static byte[] Frame(byte seq, params byte[] body) => new byte[] { seq, 0, seq }.Concat(body).ToArray();

        private static void Carry(DiffieHellmanEncryptionService from, DiffieHellmanEncryptionService to, byte[] frame)
        {
            var sent = from.Encrypt((byte[])frame.Clone());
            Assert.NotEqual(frame.Skip(3), sent.Skip(3));
            Assert.Equal(frame, to.Decrypt(sent));
        }

        // Step4FirmwareDriver's CheckEncryption command (01 07 04 [r4][crc2]) and the panel's check of it.
        private static bool CheckEncryption(DiffieHellmanEncryptionService app, DiffieHellmanEncryptionService panel)
        {
            var challenge = RandomNumberGenerator.GetBytes(4);
            var crc = app.DiffieHellmanKeyService.GetCRC(challenge);
            if (BitConverter.IsLittleEndian) Array.Reverse(crc);
            var received = panel.Decrypt(app.Encrypt(Frame(1, new byte[] { 0x01, 0x07, 0x04 }.Concat(challenge).Concat(crc).ToArray())));
            var expected = BitConverter.ToUInt16(panel.DiffieHellmanKeyService.GetCRC(received.Skip(6).Take(4).ToArray()), 0);
            return received[5] == 0x04 && (received[10] << 8 | received[11]) == expected;
        }

        [Fact]
        public void SamePasscodeAgreesAndCarriesFramesBothWays()
        {
            var (app, panel) = Exchange("123456", "123456");
            app.StoreTokenToDevice(out var appKey, out _, out _, out _, out _);
            panel.StoreTokenToDevice(out var panelKey, out _, out _, out _, out _);
            Assert.Equal(appKey, panelKey);
            var appSide = new DiffieHellmanEncryptionService(app);
            var panelSide = new DiffieHellmanEncryptionService(panel);
            Assert.True(CheckEncryption(appSide, panelSide));
            Carry(panelSide, appSide, Frame(1, 0x01, 0x01, 0xFC));
            Carry(appSide, panelSide, Frame(2, Enumerable.Range(0, 40).Select(i => (byte)i).ToArray()));
            Carry(panelSide, appSide, Frame(3, Enumerable.Range(0, 16).Select(i => (byte)(i * 7)).ToArray()));
            Assert.Equal(app.XIVS, panel.RIVS);
            Assert.Equal(app.RIVS, panel.XIVS);
        }

        [Fact]
        public void OtherPasscodeFailsCheckEncryption()
        {
            var (app, panel) = Exchange("123456", "654321");
            Assert.False(CheckEncryption(new DiffieHellmanEncryptionService(app), new DiffieHellmanEncryptionService(panel)));
        }

        [Fact]
        public void StoredTokenResumes()
        {
            var (app, panel) = Exchange("123456", "123456");
            var panelSide = new DiffieHellmanEncryptionService(panel);
            var appSide = new DiffieHellmanEncryptionService(app);
            Assert.True(CheckEncryption(appSide, panelSide));
            Carry(panelSide, appSide, Frame(1, 0x01, 0x01, 0xFC));
            app.StoreTokenToDevice(out var key, out var txIv, out var rxIv, out var txSeq, out var rxSeq);
            panel.StoreTokenToDevice(out _, out _, out _, out _, out _);
            Carry(appSide, panelSide, Frame(2, 0x01, 0x01, 0x20));

            // A new connection: a new app end loads the token, the panel begins again from its own.
            var resumed = new IxdalinDH("123456");
            resumed.LoadTokenFromDeviceDB(key, txIv, rxIv, txSeq, rxSeq);
            panel.re_start();
            appSide = new DiffieHellmanEncryptionService(resumed);
            Assert.True(CheckEncryption(appSide, panelSide));
            Carry(panelSide, appSide, Frame(3, 0x01, 0x01, 0xFC));
        }

        [Fact]
        public void LostFrameIsRecoveredThroughAdjustRiv()
        {
            var (app, panel) = Exchange("123456", "123456");
            var appSide = new DiffieHellmanEncryptionService(app);
            var panelSide = new DiffieHellmanEncryptionService(panel);
            appSide.Encrypt(Frame(1, new byte[20]));
            Carry(appSide, panelSide, Frame(2, Enumerable.Range(0, 30).Select(i => (byte)i).ToArray()));
            Assert.Equal(app.XIVS, panel.RIVS);
            Carry(panelSide, appSide, Frame(3, 0x01, 0x01, 0xFC));
        }
    }
}
