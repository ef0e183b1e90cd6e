/*
 * Plain model of a panel the account knows about, holding its identity, name, product, mode-2
 * password and session token state (key, transmit and receive IVs, sequence numbers).
 */
using Ixdalin.Core.Enumerations;

namespace AccountManagement
{
    public class Device
    {
        /// <summary>
        /// Leaves Id, Channel, DeviceAccount and DevicePassword at default values, since they are
        /// get-only and only the internal constructor sets them.
        /// </summary>
        public Device()
        {
        }

        /// <summary>
        /// Channel, DeviceAccount and DevicePassword are fixed here rather than taken from
        /// arguments.
        /// </summary>
        internal Device(int id, string uId, string name, string mode2Password,
            ProductIds productId, bool userAuthenticatedByPanel, string TokenKey,
            byte[] TokenTxIv, byte[] TokenRxIv, byte TokenTxSeq, byte TokenRxSeq)
        {
            Id = id;
            UId = uId;
            Name = name;
            Mode2Password = mode2Password;
            ProductId = productId;
            UserAuthenticatedByPanel = userAuthenticatedByPanel;
            Channel = 0;
            DeviceAccount = "admin";
            DevicePassword = "password";
            Token_SessionEncryptKey = TokenKey;
            Token_TxIv = TokenTxIv;
            Token_RxIv = TokenRxIv;
            ToKen_TxSeqNo = TokenTxSeq;
            ToKen_RxSeqNo = TokenRxSeq;
        }

        public string DevicePassword { get; }

        public string DeviceAccount { get; }

        public int Channel { get; }

        public int Id { get; }

        public string UId { get; set; }

        public string Name { get; set; }

        public string Mode2Password { get; set; }

        public ProductIds ProductId { get; set; }

        public bool UserAuthenticatedByPanel { get; set; }

        public string Token_SessionEncryptKey { get; set; }
        public byte[] Token_TxIv { get; set; }
        public byte[] Token_RxIv { get; set; }
        public byte ToKen_TxSeqNo { get; set; }
        public byte ToKen_RxSeqNo { get; set; }

        /// <summary>
        /// Masks Mode2Password and leaves out the token fields.
        /// </summary>
        public override string ToString()
        {
            return
                $"Id: {Id}, UId: {UId}, Name: {Name}, Mode2Password: ****, ProductId: {ProductId}, {nameof(UserAuthenticatedByPanel)} {UserAuthenticatedByPanel}";
        }
    }
}
