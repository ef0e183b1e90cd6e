using ServiceModel.Enumerations;

namespace RpsProtocol.PanelService.PanelReplies.ReplyModel
{
    /// <summary>
    /// One point's 4 status bytes: [area, 0-based][point code][loop status][flags: 0x01 alarm,
    /// 0x02 fire alarm, 0x04 trouble, 0x08 fire trouble, 0x10 bypassable, bits 5-6 PointStates].
    /// </summary>
    public class PointStatusReply
    {
        public PointStatusReply(int pointNumber, byte[] statusBytes)
        {
            PointNumber = pointNumber;
            AreaNumber = statusBytes[0] + 1;
            PointCode = statusBytes[1];
            LoopStatus = statusBytes[2];
            HasAlarm = (statusBytes[3] & 0x01) != 0;
            HasFireAlarm = (statusBytes[3] & 0x02) != 0;
            HasTrouble = (statusBytes[3] & 0x04) != 0;
            HasFireTrouble = (statusBytes[3] & 0x08) != 0;
            IsBypassable = (statusBytes[3] & 0x10) != 0;
            PointState = (PointStates)((statusBytes[3] >> 5) & 0x03);
        }

        public int PointNumber { get; private set; }
        public bool IsBypassable { get; private set; }
        public int AreaNumber { get; private set; }
        public int PointCode { get; private set; }
        public int LoopStatus { get; private set; }
        public bool HasAlarm { get; private set; }
        public bool HasFireAlarm { get; private set; }
        public bool HasTrouble { get; private set; }
        public bool HasFireTrouble { get; private set; }
        public PointStates PointState { get; private set; }
    }
}
