namespace ServiceModel.Enumerations
{
    public enum ConnectPaths
    {
        Network,
        Wyless,
        Cloud,
        PeerToPeer
    }
}
