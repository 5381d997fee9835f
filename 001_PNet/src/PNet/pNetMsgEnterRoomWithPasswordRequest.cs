/*
 * Builds the password-protected enter-room request (id 20046). It is the base header, the 2-byte
 * room id, then the password as UTF-8 in a 16-byte slot, giving the header plus 18 bytes.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace PNet
{
    public class pNetMsgEnterRoomWithPasswordRequest : pNetMessage
    {
        public pNetMsgEnterRoomWithPasswordRequest()
        {
            msgId = 20046;
        }

        public short roomId;
        public string password = string.Empty;

		public override int Length()
		{
			return base.Length() + 16 + 2;
		}

        public override byte[] ToBytes()
        {
            byte[] data = new byte[Length()];
            
            int dataIndex = 0;
            
            base.ToBytes().CopyTo(data, dataIndex);
            dataIndex += base.Length();

            BitConverter.GetBytes(roomId).CopyTo(data, dataIndex);
            dataIndex += 2;

            // A password over 16 UTF-8 bytes is cut at byte 16. A shorter one leaves the rest of
            // the slot zero from the array allocation.
            byte[] out_bytes = System.Text.Encoding.UTF8.GetBytes(password);
            int cpBytesLen = Math.Min(16, out_bytes.Length);
            Array.Copy(out_bytes, 0, data, dataIndex, cpBytesLen);
            dataIndex += 16;
            
            return data;
        }
    }
}
