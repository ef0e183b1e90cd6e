namespace ServiceModel.Enumerations
{
    /// <summary>
    /// Transport behind an IConnection.
    /// </summary>
    public enum ConnectionTypes
    {
        Udp,
        UdpDiffieHellman,
        TcpTls,
        TcpWyless,
        Cloud,
        PeerToPeer,
        Demo
    }
}
