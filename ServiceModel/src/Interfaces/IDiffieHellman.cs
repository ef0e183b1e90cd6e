namespace ServiceModel.Interfaces
{
    /// <summary>
    /// Diffie-Hellman key exchange and the session cipher built on the shared key (Mode2 panels).
    /// </summary>
    public interface IDiffieHellman
    {
        byte[] Encrypt(byte[] plainData);
        byte[] Decrypt(byte[] encryptedData);
        byte[] GetCRC(byte[] input);
        void AdjustRIV(byte newRIVS);
        void CalculatePrivateSessionKey();
        void re_start();
        int CHUNKSIZE { get; }
        byte RIVS { get; }
        byte XIVS { get; }
        byte Generator { get; }
        byte[] Prime { get; }
        byte[] PublicKeyA { get; }
        byte[] PublicKeyB { set; }
        byte[] Salt { set; }
        void LoadTokenFromDeviceDB(string tokenKey, byte[] tokenTxIv, byte[] tokenRxIv, byte tokenTxSeq, byte tokenRxSeq);
        void StoreTokenToDevice(out string tokenKey, out byte[] tokenTxIv, out byte[] tokenRxIv, out byte tokenTxSeq, out byte tokenRxSeq);
    }
}
