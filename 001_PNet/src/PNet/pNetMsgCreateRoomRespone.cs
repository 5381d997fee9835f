/*
 * Decodes the create-room reply (id 20006). The room id is read as a 2-byte short and widened into
 * the int field.
 */
using System;

namespace PNet
{
    public class pNetMsgCreateRoomRespone : pNetMessage
    {
        public pNetMsgCreateRoomRespone()
        {
            msgId = 20006;
        }

        public int roomId;

        public override void FromBytes(byte[] data, int startIndex)
        {
        	int dataIndex = startIndex;
        	
			roomId = BitConverter.ToInt16(data, dataIndex);
			dataIndex += 2;
        }
    }
}
