using System;
using System.Text;
using System.Security.Cryptography;

namespace PNet
{
    /// <summary>
    /// Packet crypto of the library: the in-place header transform every frame goes through,
    /// DES and RSA bodies for the flagged messages, the 8-byte DES key of a session and the
    /// masking of ints kept in memory.
    /// The header transform XORs each byte with a key byte and adds the position, so the
    /// servers mirror it with the same key.
    /// </summary>
    public class SecurityLayer
    {
        public static readonly byte[] HEADER_KEY = Encoding.ASCII.GetBytes("pNetHead");
        public static readonly byte[] DEFAULT_DES_KEY = Encoding.ASCII.GetBytes("USERKEY0");

        static SecurityLayer m_Instance = null;
        RSACryptoServiceProvider m_rsa;

        protected SecurityLayer()
        {
            m_Instance = this;
            m_rsa = new RSACryptoServiceProvider(1024);
        }

        public static SecurityLayer Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    new SecurityLayer();
                }
                return m_Instance;
            }
        }

        public void HeaderEncrypt(byte[] data, int len)
        {
            for (int i = 0; i < len; i++)
            {
                data[i] = (byte)((data[i] ^ HEADER_KEY[i % HEADER_KEY.Length]) + i);
            }
        }

        public void HeaderDecrypt(byte[] data, int len)
        {
            for (int i = 0; i < len; i++)
            {
                data[i] = (byte)((byte)(data[i] - i) ^ HEADER_KEY[i % HEADER_KEY.Length]);
            }
        }

        public byte[] HeaderDecrypt(byte[] data, int offset, int len)
        {
            byte[] outData = new byte[len];
            Array.Copy(data, offset, outData, 0, len);
            HeaderDecrypt(outData, len);
            return outData;
        }

        DES CreateDES(byte[] key)
        {
            DES des = DES.Create();
            byte[] k = new byte[8];
            Array.Copy(key ?? DEFAULT_DES_KEY, k, Math.Min(8, (key ?? DEFAULT_DES_KEY).Length));
            des.Key = k;
            des.IV = k;
            des.Mode = CipherMode.CBC;
            des.Padding = PaddingMode.PKCS7;
            return des;
        }

        public byte[] DESEncrypt(byte[] data, int offset, int len, byte[] key)
        {
            using (DES des = CreateDES(key))
            using (ICryptoTransform t = des.CreateEncryptor())
            {
                return t.TransformFinalBlock(data, offset, len);
            }
        }

        public byte[] DESDecrypt(byte[] data, int offset, int len, byte[] key)
        {
            using (DES des = CreateDES(key))
            using (ICryptoTransform t = des.CreateDecryptor())
            {
                return t.TransformFinalBlock(data, offset, len);
            }
        }

        /// <summary>
        /// Encrypts in blocks of at most 117 bytes (PKCS#1 v1.5 with a 1024-bit key); each block
        /// gives 128 bytes.
        /// </summary>
        public byte[] RSAEncrypt(byte[] data, int offset, int len)
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            for (int i = 0; i < len; i += 117)
            {
                byte[] block = new byte[Math.Min(117, len - i)];
                Array.Copy(data, offset + i, block, 0, block.Length);
                byte[] enc = m_rsa.Encrypt(block, false);
                ms.Write(enc, 0, enc.Length);
            }
            return ms.ToArray();
        }

        public byte[] RSADecrypt(byte[] data, int offset, int len)
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            for (int i = 0; i + 128 <= len; i += 128)
            {
                byte[] block = new byte[128];
                Array.Copy(data, offset + i, block, 0, 128);
                byte[] dec = m_rsa.Decrypt(block, false);
                ms.Write(dec, 0, dec.Length);
            }
            return ms.ToArray();
        }

        /// <summary>
        /// The session's DES key: the first 8 bytes of the MD5 of user id and session.
        /// </summary>
        public byte[] GetDESKey(string userId, string session)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(userId + session));
                byte[] key = new byte[8];
                Array.Copy(hash, key, 8);
                return key;
            }
        }

        /// <summary>
        /// Masks an int kept in memory by rotating its bits; 0 stays 0, so a field never set
        /// reads back as 0.
        /// </summary>
        public int IntEncrypt(int value)
        {
            uint v = (uint)value;
            return (int)((v << 13) | (v >> 19));
        }

        public int IntDecrypt(int value)
        {
            uint v = (uint)value;
            return (int)((v >> 13) | (v << 19));
        }
    }
}
