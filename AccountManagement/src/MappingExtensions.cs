/*
 * Conversion helpers: PanelConnection records become Device objects, a panel UId becomes a
 * ten-character connection passcode, and a set of event category flags becomes a pipe-joined list
 * of codes.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using Ixdalin.Core.Enumerations;
using ServiceModel.Enumerations;
using log4net;

namespace AccountManagement
{
    internal static class MappingExtensions
    {
        private static readonly ILog Logger =
            LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public static Device ToDevice(this PanelConnection from)
        {
            // Unknown product ids fall back to the generic AmaxPanel.
            var productId =
                from.ProductId == ProductIds.Unknown
                    ? ProductIds.AmaxPanel
                    : from.ProductId;
            var device = new Device(from.Id, from.UId.ExtractUidAndChecksum(), from.Name,
                from.Mode2Password, productId, from.UserAuthenticatedByPanel,
                from.Token_SessionEncryptKey, from.Token_TxIv, from.Token_RxIv,
                from.ToKen_TxSeqNo, from.ToKen_RxSeqNo);
            return device;
        }

        public static List<Device> ToDeviceList(this List<PanelConnection> from)
        {
            var devices = from.ConvertAll(x => x.ToDevice());
            return devices;
        }

        public static string ToConnectionPasscode(this string uId)
        {
            var rcc = new StringBuilder();
            var uidBytes = Encoding.ASCII.GetBytes(uId);
            var checksumByte = GetChecksumByte(uId);

            // Needs an ASCII UId of at least 20 characters, pairing byte i with byte i+10; shorter
            // input throws IndexOutOfRangeException.
            for (var i = 0; i < 10; i++)
            {
                // + binds tighter than ^, so this is ((a+c) ^ (b+c)) & 0x2F, plus 0x30, giving a
                // character from 0x30 to 0x5F. With a=0x41, b=0x42 and c=0x10: 0x51 ^ 0x52 = 0x03,
                // giving '3'.
                var o = ((uidBytes[i] + checksumByte ^ uidBytes[10 + i] + checksumByte) & 0x2F) + 0x30;
                var s = Encoding.ASCII.GetString(new[] {(byte) o});
                rcc.Append(s);
            }

            var rccAsString = rcc.ToString();
            Logger.Info($"RCC computed for UID '{uId}'");
            return rccAsString;
        }

        private static byte GetChecksumByte(string uId)
        {
            var checksum = uId.ExtractChecksum();
            // The checksum text is read as hex; invalid hex, or a value above 0xFF, throws.
            var value = byte.Parse(checksum, System.Globalization.NumberStyles.HexNumber);
            return value;
        }

        public static string ToTutkString(this EventCategories from)
        {
            var fields = new List<string>();
            if (from.HasFlag(EventCategories.Alarm))
                fields.Add("7721");
            if (from.HasFlag(EventCategories.SystemTroubles))
                fields.Add("7722");
            if (from.HasFlag(EventCategories.AreaStatusChanges))
                fields.Add("7723");

            // Codes appear in the fixed order Alarm, SystemTroubles, AreaStatusChanges; no flags
            // gives an empty string.
            return string.Join("|", fields);
        }
    }
}
