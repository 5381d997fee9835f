/*
 * Builds the ping request (id 20017) with a 4-byte time value after the base header, so Length is
 * the header plus 4.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace PNet
{
    public class pNetMsgPingRequest : pNetMessage
    {
        public pNetMsgPingRequest()
        {
            msgId = 20017;
        }

        public int time;

		public override int Length()
		{
			return base.Length() + 4;
		}

        public override byte[] ToBytes()
        {
            // The buffer is allocated from Length(), so it holds the header plus 4 bytes.
            byte[] data = new byte[Length()];

            int dataIndex = 0;

            base.ToBytes().CopyTo(data, dataIndex);
            dataIndex += 2;

            BitConverter.GetBytes(time).CopyTo(data, dataIndex);
            dataIndex += 4;

            return data;
        }
    }
}
