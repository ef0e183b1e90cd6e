namespace ServiceModel.Enumerations
{
    public enum LogMessageTypes
    {
        SswToDlx,
        DlxToSsw,
        ProtocolRequest,
        ProtocolResponse
    }
}
