using System.Text;
using Ssi.Utility;

namespace RpsProtocol.PanelService.PanelReplies.ReplyModel
{
    /// <summary>
    /// One point's metadata. The 20-byte form: [point type][area, 0-based][index code, low 5 bits]
    /// [label 12][debounce count][relay code][RF id 3].
    /// </summary>
    public class PointMetadataReply
    {
        public PointMetadataReply(int pointNumber)
        {
            PointNumber = pointNumber;
        }

        public PointMetadataReply(int pointNumber, byte[] metadataBytes) : this(pointNumber)
        {
            AreaNumber = metadataBytes[1];
            PointIndexCode = metadataBytes[2] & 0x1F;
            PointText = Encoding.GetEncoding("iso-8859-1").GetString(metadataBytes, 3, 12).TrimEnd(' ', '\0');
            DebounceCount = metadataBytes[15];
            RelayCode = metadataBytes[16];
            RfId = metadataBytes.ExtractBytes(17, 3).NibblesToHexChars();
        }

        public int PointNumber { get; private set; }
        public int AreaNumber { get; set; }
        public string PointText { get; set; }
        public int PointIndexCode { get; set; }
        public int DebounceCount { get; set; }
        public int RelayCode { get; set; }
        public string RfId { get; set; }
    }
}
