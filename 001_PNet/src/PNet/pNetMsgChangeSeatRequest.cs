/*
 * Builds the change-seat request (id 20009). It is the base header followed by a single byte
 * naming the target seat, so the packet is one byte longer than the header.
 */
using System;
using System.Collections.Generic;

namespace PNet
{
    public class pNetMsgChangeSeatRequest : pNetMessage
    {
        public pNetMsgChangeSeatRequest()
        {
            msgId = 20009;
        }

        public byte targetSeat;

		public override int Length()
		{
			return base.Length() + 1;
		}

        public override byte[] ToBytes()
        {
            byte[] data = new byte[Length()];
            int dataIndex = 0;

            base.ToBytes().CopyTo(data, dataIndex);
            dataIndex += base.Length();

            data[dataIndex] = targetSeat;
            dataIndex++;

            return data;
        }
    }
}
