namespace ServiceModel.Enumerations
{
    /// <summary>
    /// Outcome of a panel command. A NAK reply's reason byte is cast to this type, so the failure
    /// values are reason codes (6 is the panel's "not authorized" reason); 255 is success.
    /// </summary>
    public enum ActionResults
    {
        Failure = 0,
        InvalidChecksum = 1,
        NokBadLogin = 2,
        NokAlreadyLogged = 3,
        AreaInvalid = 4,
        AreaFaulted = 5,
        NokLogNotAuthorized = 6,
        FireAlarmExists = 7,
        LoginFailedRpsRemoteLoginNotEnabled = 8,
        AnotherPanelIdentifyingCommand = 9,
        ApplicationAlreadyConnected = 10,
        ConnectionFailed = 11,
        EncryptionFailed = 12,
        Ok = 255,
        Success = Ok,
        Successful = Ok,
        KeyExchanged = Ok
    }
}
