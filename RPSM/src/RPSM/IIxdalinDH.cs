/*
 * Declares a member contract with a fixed GUID for COM interop, combining byte-array inputs,
 * read-only properties, one write-only string property and two methods exchanging the same five
 * values.
 */
using System;
using System.Runtime.InteropServices;

namespace RPSM
{
    [Guid("30A74F96-EE8A-4091-9A87-52F5CD6A7CB5")]
    public interface IIxdalinDH
    {
        void AdjustRIV(byte newRIVS);
        void CalculatePrivateSessionKey();
        void Clear();
        /// <summary>
        /// The object parameter is marked In and Out, so marshaling copies it in both directions.
        /// </summary>
        void Decrypt([In] ref byte[] encryptedData, [In, Out] ref object plainData);
        void Encrypt([In] ref byte[] plainData, [In, Out] ref object encryptedData);
        void GetCRC([In] ref byte[] input, [In, Out] ref object crc);
        byte Generator { get; }
        string Passcode { set; }
        byte[] Prime { get; }
        Int32 PrimeSizeBits { get; }
        byte[] PublicKeyA { get; }
        void SetPublicKeyB([In] ref byte[] publicKeyB);
        byte RIVS { get; }
        void SetSalt([In] ref byte[] salt);
        void Start();
        byte XIVS { get; }
        void re_start();
        /// <summary>
        /// StoreTokenToDevice hands back these five values, in the same order, through out
        /// parameters.
        /// </summary>
        void LoadTokenFromDeviceDB(string TokenKey, byte[] TokenTxIv, byte[] TokenRxIv, byte TokenTxSeq, byte TokenRxSeq);
        void StoreTokenToDevice(out string TokenKey, out byte[] TokenTxIv, out byte[] TokenRxIv, out byte TokenTxSeq, out byte TokenRxSeq);

    }
}
