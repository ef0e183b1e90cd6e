namespace Mode2Protocol.PanelService.Enumerations
{
    /// <summary>
    /// Response byte values from the panel; Invalid is zero so a default value never reads as Ack,
    /// Nak or Data.
    /// </summary>
    public enum PanelResponseTypes
    {
        Ack = 0xFC,
        Nak = 0xFD,
        Data = 0xFE,
        Invalid = 0
    }
}
