/*
 * Builds the ping-forward message (id 20019): the base header followed by the 2-byte ping value,
 * so Length is the header plus 2.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace PNet
{
    public class pNetMsgPingForward : pNetMessage
    {
        public pNetMsgPingForward()
        {
            msgId = 20019;
        }
        
        public short ping;

		public override int Length()
		{
			return base.Length() + 2;
		}

        public override byte[] ToBytes()
        {
            byte[] data = new byte[Length()];

            int dataIndex = 0;

            base.ToBytes().CopyTo(data, dataIndex);
            dataIndex += base.Length();

            // Written with BitConverter, so the byte order is the platform's.
            BitConverter.GetBytes(ping).CopyTo(data, dataIndex);
            dataIndex += 2;

            return data;
        }
    }
}
