using System.Linq;
using System.Text;
using EncryptionService;
using Xunit;

namespace Tests
{
    public class EncryptionTests
    {
        [Fact]
        public void RijndaelPackageRoundTripsAndFailsOnAnotherKey()
        {
            var key = Enumerable.Range(1, 32).Select(i => (byte)i).ToArray();
            var frame = Encoding.ASCII.GetBytes("Mode2 frame of 23 bytes");
            var packed = new RijndaelPackageEncryptionService(key).Encrypt(frame);

            Assert.False(packed.Skip(packed.Length - frame.Length).SequenceEqual(frame));
            Assert.Equal(frame, new RijndaelPackageEncryptionService(key).Decrypt(packed));
            Assert.Equal(packed, RijndaelPackageBuilder.Pack(RijndaelPackageBuilder.Unpack(packed)));
            var otherKey = key.Reverse().ToArray();
            Assert.NotEqual(frame, new RijndaelPackageEncryptionService(otherKey).Decrypt(packed));
            var largest = Enumerable.Range(0, ushort.MaxValue - 1).Select(i => (byte)i).ToArray();
            Assert.Equal(largest, new RijndaelPackageEncryptionService(key).Decrypt(new RijndaelPackageEncryptionService(key).Encrypt(largest)));
        }

        [Fact]
        public void SequencePasscodeEncoderXorsAllButTheSequenceByte()
        {
            var encoder = new SequencePasscodeEncoder("123456");
            var frame = new byte[] { 0x05, 0x01, 0x02 };

            // salt is the passcode's third byte (0x56), offset by the sequence byte 0x05
            Assert.Equal(new byte[] { 0x05, 0x01 ^ 0x5B, 0x02 ^ 0x5B }, encoder.Encode(frame));
            Assert.Equal(frame, encoder.Decode(encoder.Encode(frame)));
            Assert.Equal(new byte[] { 0x00, 0x00 ^ 0x56 }, new SequencePasscodeEncoder("56").Encode(new byte[] { 0, 0 }));
        }
    }
}
