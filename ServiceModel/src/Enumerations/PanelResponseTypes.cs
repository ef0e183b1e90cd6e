namespace ServiceModel.Enumerations
{
    /// <summary>
    /// Reply type byte [2] of a panel frame: 0xFC ACK, 0xFD NAK, 0xFE data. Rps replies name ACK
    /// and NAK in capitals and carry their data under two further codes.
    /// </summary>
    public enum PanelResponseTypes
    {
        Invalid = 0,
        Ack = 0xFC,
        ACK = Ack,
        Nak = 0xFD,
        NAK = Nak,
        Data = 0xFE,
        SimpleResponse = 0xFA,
        OutputStatusReply = 0xFB
    }
}
