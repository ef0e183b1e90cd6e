namespace ServiceModel.Interfaces
{
    /// <summary>
    /// A connection that sends a command and returns the panel's reply in one call: SendAndReceive
    /// through the encryption service, ClearSendAndReceive without it. The description names the
    /// command for logging; a connection that does not log it need only implement the one-argument
    /// forms.
    /// </summary>
    public interface IOneStepConnection : IConnection
    {
        IEncryptionService EncryptionService { get; }
        byte[] SendAndReceive(byte[] command);
        byte[] ClearSendAndReceive(byte[] command);

        byte[] SendAndReceive(byte[] command, string description)
        {
            return SendAndReceive(command);
        }

        /// <summary>
        /// resumedSession is true when the session key was restored from a stored token rather
        /// than exchanged on this connection.
        /// </summary>
        byte[] SendAndReceive(byte[] command, string description, bool resumedSession)
        {
            return SendAndReceive(command, description);
        }

        byte[] ClearSendAndReceive(byte[] command, string description)
        {
            return ClearSendAndReceive(command);
        }
    }
}
