/*
 * Decodes the ping reply (id 20018) as one 4-byte time value read at startIndex.
 */
using System;

namespace PNet
{
    public class pNetMsgPingRespone : pNetMessage
    {
        public pNetMsgPingRespone()
        {
            msgId = 20018;
        }

        public int time;

        public override void FromBytes(byte[] data, int startIndex)
        {
            int dataIndex = startIndex;

            time = BitConverter.ToInt32(data, dataIndex);
            dataIndex += 4;
        }
    }
}
