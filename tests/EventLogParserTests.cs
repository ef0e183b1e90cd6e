using System;
using ServiceModel.Enumerations;
using ServiceModel.EventLogDataParser;
using Xunit;

namespace Tests
{
    public class EventLogParserTests
    {
        [Fact]
        public void AmaxParserTurnsEightBytesIntoAHistoryEvent()
        {
            // 2024-03-05 10:20:30, packed low byte first: year-2000, month, day, hour, minute, second
            uint stamp = (24u << 26) | (3u << 22) | (5u << 17) | (10u << 12) | (20u << 6) | 30u;
            var record = new byte[] { (byte)stamp, (byte)(stamp >> 8), (byte)(stamp >> 16), (byte)(stamp >> 24), 0x2C, 0x01, 1, 2 };

            var burglary = new AmaxEventLogDataParser().Parse(record);

            Assert.Equal(new DateTime(2024, 3, 5, 10, 20, 30), burglary.Timestamp);
            Assert.Equal("EventMessage_00_0001", burglary.MessageLookupKey);
            Assert.Equal(new[] { "", "2", "", "300" }, burglary.MessageParameters);
            Assert.True(burglary.EventCategory.HasFlag(EventCategories.AlarmEvent));

            record[6] = 200;
            Assert.Equal("Unknown", new AmaxEventLogDataParser().Parse(record).MessageLookupKey);
            Assert.Throws<ArgumentException>(() => new AmaxEventLogDataParser().Parse(new byte[7]));
        }
    }
}
