using System;
using System.Globalization;
using System.Linq;
using Ixdalin.Core.Enumerations;
using ServiceModel.Model;

namespace ServiceModel.EventLogDataParser
{
    /// <summary>
    /// A push message is "UId;ProductId;Sequence;Event": the product id as a number, the sequence
    /// number (may be empty) and the panel's 8-byte event record as 16 hex digits, laid out as in
    /// the panel history (bytes 0-3 timestamp, 4-5 parameter one low byte first, 6 event code,
    /// 7 parameter two).
    /// </summary>
    public class PushMessageParser : IPushMessageParser
    {
        public PushMessage Parse(string message)
        {
            if (message == null)
            {
                throw new ArgumentNullException("message");
            }
            var fields = message.Split(';');
            if (fields.Length != 4 || fields[3].Length != 16)
            {
                throw new FormatException("Invalid push message: " + message);
            }
            var record = Convert.FromHexString(fields[3]);
            return new PushMessage
            {
                UId = fields[0],
                ProductId = (ProductIds)int.Parse(fields[1], CultureInfo.InvariantCulture),
                Sequence = fields[2].Length == 0 ? (int?)null : int.Parse(fields[2], CultureInfo.InvariantCulture),
                Timestamp = record.Take(4).ToArray().ToDateTime(),
                ParamOne = record[5] * 256 + record[4],
                EventId = record[6],
                ParamTwo = record[7]
            };
        }
    }
}
