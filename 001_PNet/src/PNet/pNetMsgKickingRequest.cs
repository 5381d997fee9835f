/*
 * Builds the kick request (id 20035): the base header plus the 4-byte userId in platform byte
 * order, so Length is the header plus 4.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace PNet
{
    public class pNetMsgKickingRequest : pNetMessage
    {
        public pNetMsgKickingRequest()
        {
            msgId = 20035;
        }

        public int userId;
        
        public override int Length()
        {
            return base.Length() + 4;
        }

        public override byte[] ToBytes()
        {
            // The buffer is sized from Length(), which must stay in step with the bytes written
            // below.
            byte[] data = new byte[Length()];

			int dataIndex = 0;

            base.ToBytes().CopyTo(data, dataIndex);
            dataIndex += base.Length();

            BitConverter.GetBytes(userId).CopyTo(data, dataIndex);
            dataIndex += 4;

            return data;
        }
    }
}
