namespace ServiceModel.Enumerations
{
    public enum ConnectToPanelFailedReasons
    {
        None = 0,
        Unknown,
        BadLogon,
        AlreadyLogged,
        NotAuthorized,
        LockedOut,
        IncorrectUserId,
        InvalidUserIndex,
        PasscodeMismatch,
        ProductMismatch,
        NotOnline,
        Http503,
        UnableToConnectToPanel
    }
}
