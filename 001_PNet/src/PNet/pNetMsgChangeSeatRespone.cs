/*
 * Decodes the change-seat reply (id 20010) from startIndex: a 4-byte player id in platform byte
 * order, then one seat byte, 5 bytes in all.
 */
using System;

namespace PNet
{
    public class pNetMsgChangeSeatRespone : pNetMessage
    {
        public pNetMsgChangeSeatRespone()
        {
            msgId = 20010;
        }

        public int playerId;
        public byte seat;

        public override void FromBytes(byte[] data, int startIndex)
        {
            int dataIndex = startIndex;

            playerId = BitConverter.ToInt32(data, dataIndex);
            dataIndex += 4;

            seat = data[dataIndex];
            dataIndex += 1;
        }
    }
}
