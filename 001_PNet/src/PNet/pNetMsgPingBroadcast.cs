/*
 * Decodes the ping broadcast (id 20020). It reads a 2-byte count, then 3-byte entries of a seat
 * byte and a 2-byte ping, stored in parallel six-slot arrays.
 */
using System;

namespace PNet
{
    public class pNetMsgPingBroadcast : pNetMessage
    {
        public pNetMsgPingBroadcast()
        {
            msgId = 20020;
        }

        public int count;
        public int[] seats = new int[6];
        public int[] pings = new int[6];

        public override void FromBytes(byte[] data, int startIndex)
        {
            int dataIndex = startIndex;

            count = BitConverter.ToInt16(data, dataIndex);
            dataIndex += 2;

            // Stops at six entries even if count is larger, and count itself stays unclamped. For
            // example, a count of 2 reads 2 + 6 = 8 bytes.
            for (int i = 0; i < count && i < seats.Length; i++)
            {
                seats[i] = data[dataIndex];
                dataIndex += 1;

                pings[i] = BitConverter.ToInt16(data, dataIndex);
                dataIndex += 2;
            }
        }
    }
}
