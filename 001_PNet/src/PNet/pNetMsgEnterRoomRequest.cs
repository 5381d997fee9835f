/*
 * Builds the enter-room request (id 20007): the base header followed by the 2-byte room id in
 * platform byte order, so Length is the header plus 2.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace PNet
{
    public class pNetMsgEnterRoomRequest : pNetMessage
    {
        public pNetMsgEnterRoomRequest()
        {
            msgId = 20007;
        }

        public short roomId;

		public override int Length()
		{
			return base.Length() + 2;
		}

        public override byte[] ToBytes()
        {
            // The buffer is allocated from Length() so the header and payload offsets line up with
            // the base layout.
            byte[] data = new byte[Length()];
            
            int dataIndex = 0;
            
            base.ToBytes().CopyTo(data, dataIndex);
            dataIndex += base.Length();
            
            BitConverter.GetBytes(roomId).CopyTo(data, dataIndex);
            dataIndex += 2;
            
            return data;
        }
    }
}
