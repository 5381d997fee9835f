/*
 * Decodes the shutdown broadcast (id 30011): a 4-byte count of seconds left, read at startIndex
 * into m_iSecondLeft.
 */
using System;

namespace PNet
{
    public class pNetShutDownBroadcast : pNetMessage
    {
        public pNetShutDownBroadcast()
        {
            msgId = 30011;
        }
        
        public int m_iSecondLeft;
        
        public override void FromBytes(byte[] data, int startIndex)
        {
            int dataIndex = startIndex;

            m_iSecondLeft = BitConverter.ToInt32(data, dataIndex);
            dataIndex += 4;
        }
    }
}
