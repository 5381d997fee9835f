/*
 * Stores a 64-bit identifier with an index defaulting to pNetDefine.INVALID_INDEX; Size reports
 * the 8 bytes pNetStream writes for it.
 */
using System;
using System.Text;

namespace PNet
{
    public struct pNetGuid
    {
        private ulong m_g;


        private int m_Index;

        public pNetGuid(ulong g)
        {
            m_Index = pNetDefine.INVALID_INDEX;
            m_g = g;
        }

        public override string ToString()
        {
            var bytes = BitConverter.GetBytes(m_g);
            char[] src = new char[4 * 8];
            // Each of the 8 bytes, in BitConverter's host order, yields two chars: the byte with
            // its low four bits cleared, then its low four bits alone, so byte 0x3A gives chars
            // 0x30 and 0x0A.
            for (int i = 0; i < bytes.Length; i++)
            {
                src[2 * i] = (char)(bytes[i] & 0xf0);
                src[2 * i + 1] = (char)(bytes[i] & 0x0f);
            }

            return new string(src);
        }

        public ulong Guid
        {
            get
            {
                return m_g;
            }
            set
            {
                m_g = value;
            }
        }

        public int Index
        {
            get
            {
                return m_Index;
            }
            set
            {
                m_Index = value;
            }
        }
        public static int Size
        {
            get
            {
                return 8;
            }
        }
    }
}
