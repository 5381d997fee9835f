/*
 * Wraps an IPEndPoint with a cached serialized size and an index that starts as
 * pNetDefine.INVALID_INDEX. Serialize and Deserialize use a layout of Int16 size, address bytes,
 * Int16 port, where size counts the address bytes plus 2; this differs from
 * pNetStream.Write(pNetAddress), so the two layouts are not interchangeable.
 */
using System;
using System.IO;
using System.Net;

namespace PNet
{
    public class pNetAddress
    {
        private IPEndPoint m_EndPoint = null;
        private int m_Index = pNetDefine.INVALID_INDEX;
        private int m_iSize = 0;

        public pNetAddress()
        {
            EndPoint = new IPEndPoint(0, 0);
            m_Index = pNetDefine.INVALID_INDEX;
        }
        public pNetAddress(long ip, int port)
        {
            EndPoint = new IPEndPoint(ip, port);
            m_Index = pNetDefine.INVALID_INDEX;
        }

        public pNetAddress(IPAddress ip, int port)
        {
            EndPoint = new IPEndPoint(ip, port);
            m_Index = pNetDefine.INVALID_INDEX;
        }
        public int Serialize(pNetStream outstream)
        {
            int iLen = 0;
            outstream.Write((Int16)(m_iSize)); iLen += 2;
            // Example for IPv4: m_iSize is 6, so 4 address bytes are written and the method
            // returns 8.
            outstream.Write(m_EndPoint.Address.GetAddressBytes(), 0, m_iSize - 2); iLen += m_iSize - 2;
            outstream.Write((Int16)(m_EndPoint.Port)); iLen += 2;
            return iLen;
        }

        public int Deserialize(pNetStream instream)
        {

            Int16 iSize = 0;
            instream.Read(ref iSize);
            // A size below 2, or an address longer than the bytes left, throws before any buffer
            // is allocated.
            if (iSize < 2 || iSize - 2 > instream.Length - instream.Position)
            {
                throw new EndOfStreamException();
            }
            byte[] buff = new byte[iSize - 2];

            instream.Read(buff, 0, iSize - 2);

            Int16 iPort = 0;
            instream.Read(ref iPort);

            this.EndPoint = new IPEndPoint(new IPAddress(buff), (int)(UInt16)iPort);
            return iSize + 2;
        }
        public IPEndPoint EndPoint
        {
            get
            {
                return m_EndPoint;
            }
            set
            {
                m_EndPoint = value;
                // Assigning through this setter keeps m_iSize in step: 6 for IPv4, 18 for IPv6.
                m_iSize = (m_EndPoint.Address.GetAddressBytes().Length + 2);
            }
        }



        public int Size
        {
            get
            {
                return m_iSize;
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
    }
}
