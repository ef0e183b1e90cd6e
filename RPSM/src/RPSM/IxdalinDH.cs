using System;
using System.Numerics;
using System.Security.Cryptography;
using System.Text;
using ServiceModel.Interfaces;
using Ssi.Utility;

namespace RPSM
{
    /// <summary>
    /// Diffie-Hellman key service of an encrypted panel link, the same class on both ends. Each end
    /// sends its PublicKeyA and sets the other end's key as PublicKeyB; the salt comes from the panel.
    /// Session key: SHA-256(shared secret | salt | passcode). Each direction runs AES-256 in output
    /// feedback over CHUNKSIZE-byte chunks: a chunk is XORed with E(IV), which becomes the next IV.
    /// The first IV of a direction is SHA-256(session key | sender's public key), cut to 16 bytes.
    /// </summary>
    public class IxdalinDH : IDiffieHellman, IIxdalinDH
    {
        private const int KeyBytes = 128;
        private const int PrivateBytes = 32;

        // 1024-bit MODP group of RFC 2409 (second Oakley group), generator 2.
        private static readonly byte[] GroupPrime = Convert.FromHexString(
            "FFFFFFFFFFFFFFFFC90FDAA22168C234C4C6628B80DC1CD129024E088A67CC74020BBEA63B139B22514A0879" +
            "8E3404DDEF9519B3CD3A431B302B0A6DF25F14374FE1356D6D51C245E485B576625E7EC6F44C42E9A637ED6B" +
            "0BFF5CB6F406B7EDEE386BFB5A899FA5AE9F24117C4B1FE649286651ECE65381FFFFFFFFFFFFFFFF");

        private DHParameters _parameters;
        private string _passcode;
        private byte[] _publicKeyB;
        private byte[] _salt;
        private byte[] _sessionKey;
        private byte[] _txIv;
        private byte[] _rxIv;
        private byte _xivs;
        private byte _rivs;
        private Aes _aes;
        // The token last stored or loaded: key, tx IV, rx IV, tx and rx sequence.
        private Tuple<byte[], byte[], byte[], byte, byte> _token;

        public IxdalinDH(string passcode)
        {
            _passcode = passcode;
            _parameters.P = GroupPrime;
            _parameters.G = new byte[] { 2 };
            Start();
        }

        public int CHUNKSIZE => 16;
        public byte XIVS => _xivs;
        public byte RIVS => _rivs;
        public byte Generator => _parameters.G[0];
        public byte[] Prime => (byte[])_parameters.P.Clone();
        public int PrimeSizeBits => KeyBytes * 8;
        public string Passcode { set { _passcode = value; } }
        public byte[] PublicKeyA => ToKeyBytes(BigInteger.ModPow(ToNumber(_parameters.G), ToNumber(_parameters.X), ToNumber(_parameters.P)));
        public byte[] PublicKeyB { set { _publicKeyB = value; } }
        public byte[] Salt { set { _salt = value; } }

        /// <summary>Draws a new private value, so that PublicKeyA starts a fresh exchange.</summary>
        public void Start()
        {
            _parameters.X = RandomNumberGenerator.GetBytes(PrivateBytes);
        }

        public void CalculatePrivateSessionKey()
        {
            var shared = ToKeyBytes(BigInteger.ModPow(ToNumber(_publicKeyB), ToNumber(_parameters.X), ToNumber(_parameters.P)));
            var passcode = Encoding.UTF8.GetBytes(_passcode ?? "");
            var material = new byte[shared.Length + _salt.Length + passcode.Length];
            shared.CopyTo(material, 0);
            _salt.CopyTo(material, shared.Length);
            passcode.CopyTo(material, shared.Length + _salt.Length);
            var key = SHA256.HashData(material);
            SetState(key, FirstIv(key, PublicKeyA), FirstIv(key, ToKeyBytes(ToNumber(_publicKeyB))), 0, 0);
        }

        public byte[] Encrypt(byte[] plainData)
        {
            return Crypt(plainData, ref _txIv, ref _xivs);
        }

        public byte[] Decrypt(byte[] encryptedData)
        {
            return Crypt(encryptedData, ref _rxIv, ref _rivs);
        }

        /// <summary>Skips the given number of received chunks (messages lost on the way).</summary>
        public void AdjustRIV(byte newRIVS)
        {
            for (var i = 0; i < newRIVS; i++)
            {
                _rxIv = NextBlock(_rxIv);
                _rivs++;
            }
        }

        /// <summary>CRC-16 (CCITT, initial 0xFFFF) of the input, in host byte order.</summary>
        public byte[] GetCRC(byte[] input)
        {
            return BitConverter.GetBytes(new Crc16(0xFFFF).ComputeChecksum(input));
        }

        /// <summary>Begins again from the token last stored or loaded; without one, from a new private value.</summary>
        public void re_start()
        {
            if (_token == null)
            {
                Clear();
                Start();
                return;
            }
            SetState(_token.Item1, _token.Item2, _token.Item3, _token.Item4, _token.Item5);
        }

        public void LoadTokenFromDeviceDB(string tokenKey, byte[] tokenTxIv, byte[] tokenRxIv, byte tokenTxSeq, byte tokenRxSeq)
        {
            var key = string.IsNullOrEmpty(tokenKey) ? null : Convert.FromBase64String(tokenKey);
            SetState(key, tokenTxIv, tokenRxIv, tokenTxSeq, tokenRxSeq);
            KeepToken();
        }

        public void StoreTokenToDevice(out string tokenKey, out byte[] tokenTxIv, out byte[] tokenRxIv, out byte tokenTxSeq, out byte tokenRxSeq)
        {
            tokenKey = _sessionKey == null ? "" : Convert.ToBase64String(_sessionKey);
            tokenTxIv = (byte[])_txIv?.Clone();
            tokenRxIv = (byte[])_rxIv?.Clone();
            tokenTxSeq = _xivs;
            tokenRxSeq = _rivs;
            KeepToken();
        }

        public void Clear()
        {
            _aes?.Dispose();
            _aes = null;
            _sessionKey = _txIv = _rxIv = _publicKeyB = _salt = null;
            _xivs = _rivs = 0;
            _token = null;
        }

        // The COM-shaped members of IIxdalinDH.
        public void Decrypt(ref byte[] encryptedData, ref object plainData) { plainData = Decrypt(encryptedData); }
        public void Encrypt(ref byte[] plainData, ref object encryptedData) { encryptedData = Encrypt(plainData); }
        public void GetCRC(ref byte[] input, ref object crc) { crc = GetCRC(input); }
        public void SetPublicKeyB(ref byte[] publicKeyB) { PublicKeyB = publicKeyB; }
        public void SetSalt(ref byte[] salt) { Salt = salt; }

        private void KeepToken()
        {
            _token = Tuple.Create(_sessionKey, (byte[])_txIv?.Clone(), (byte[])_rxIv?.Clone(), _xivs, _rivs);
        }

        private void SetState(byte[] key, byte[] txIv, byte[] rxIv, byte txSeq, byte rxSeq)
        {
            _aes?.Dispose();
            _aes = null;
            _sessionKey = key;
            if (key != null)
            {
                _aes = Aes.Create();
                _aes.Key = key;
            }
            _txIv = (byte[])txIv?.Clone();
            _rxIv = (byte[])rxIv?.Clone();
            _xivs = txSeq;
            _rivs = rxSeq;
        }

        private byte[] Crypt(byte[] data, ref byte[] iv, ref byte sequence)
        {
            if (_aes == null || iv == null) throw new InvalidOperationException("No session key");
            var result = new byte[data.Length];
            for (var offset = 0; offset < data.Length; offset += CHUNKSIZE)
            {
                iv = NextBlock(iv);
                for (var i = offset; i < Math.Min(offset + CHUNKSIZE, data.Length); i++)
                {
                    result[i] = (byte)(data[i] ^ iv[i - offset]);
                }
                sequence++;
            }
            return result;
        }

        private byte[] NextBlock(byte[] iv)
        {
            return _aes.EncryptEcb(iv, PaddingMode.None);
        }

        private static byte[] FirstIv(byte[] key, byte[] publicKey)
        {
            var material = new byte[key.Length + publicKey.Length];
            key.CopyTo(material, 0);
            publicKey.CopyTo(material, key.Length);
            return SHA256.HashData(material)[..16];
        }

        private static BigInteger ToNumber(byte[] bigEndian)
        {
            return new BigInteger(bigEndian, true, true);
        }

        private static byte[] ToKeyBytes(BigInteger value)
        {
            var bytes = value.ToByteArray(true, true);
            var result = new byte[KeyBytes];
            bytes.CopyTo(result, KeyBytes - bytes.Length);
            return result;
        }
    }
}
