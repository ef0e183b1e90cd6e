using System.Linq;
using Ixdalin.FeatureBits;
using Xunit;

namespace Tests
{
    public class FeatureBitsTests
    {
        // Feature bytes as they follow the 26-byte "what are you" part of the panel's reply.
        private static readonly byte[] Reply = { 0xA0, 0x00, 0x10 };

        [Fact]
        public void FeatureBitsTellWhichCommandsThePanelSupports()
        {
            var service = new FeatureBitService(Reply);

            Assert.Equal(new[] { 2 }, service.GetSupportedFormats(CommandCodes.AlarmMemorySummary).Select(f => f.FormatNumber));
            Assert.Empty(service.GetSupportedFormats(CommandCodes.ResetSensors));
            Assert.Empty(service.GetSupportedFormats((CommandCodes)0xEE));

            var info = service.GetSupportedMessageInfo();
            Assert.True(info.CommandsAndResponses);
            Assert.True(info.BatchCommands);
            Assert.False(info.AsynchoronousPanelMessages);

            var supported = service.DecodeFeatureBits(null).Commands.Where(c => c.Supported).ToList();
            Assert.Single(supported);
            Assert.Equal("0x08", supported[0].CommandCode);
        }
    }
}
