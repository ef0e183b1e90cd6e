/*
 * Holds a public key and a salt as byte arrays. Both are stored as the references passed in and
 * can be replaced through public setters.
 */
using Mode2Protocol.PanelService.Enumerations;
using Mode2Protocol.PanelService.Interfaces;

namespace Mode2Protocol.PanelService.PanelReplies
{
    public class SetupEncrytionReply 
    {
        public SetupEncrytionReply(byte[] publicKey, byte[] salt)
        {
            PublicKey = publicKey;
            Salt = salt;
        }
        public byte[] PublicKey { get; set; }
        public byte[] Salt { get; set; }
    }
}
