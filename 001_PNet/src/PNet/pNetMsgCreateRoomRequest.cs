/*
 * Serializes a create-room request (id 20005) into fixed-width slots after the base header. The
 * order is a capacity byte, a 32-byte UTF-8 room name, a threshold byte, a 16-byte UTF-8 password,
 * a 2-byte custom length, then the custom bytes. Strings are cut to their slot by byte count, and
 * because the buffer starts zeroed, shorter ones are zero-padded.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace PNet
{
    public class pNetMsgCreateRoomRequest : pNetMessage
    {
        public pNetMsgCreateRoomRequest()
        {
            msgId = 20005;
        }

        public byte roomCapacity;
        public string roomName = string.Empty;
        public byte levelThreshold;
        public string passwd = string.Empty;
        public short customLength;
        public byte[] customData = new byte[0];

		public override int Length()
		{
			// The buffer is sized by customData.Length, while ToBytes writes and copies
			// customLength, so the two must agree. For example, 10 custom bytes gives the header
			// plus 1+32+1+16+2+10 = 62.
			return base.Length() + 1 + 32 + 1 + 16 + 2 + customData.Length;
		}

        public override byte[] ToBytes()
        {
            byte[] data = new byte[Length()];

            int dataIndex = 0;

            base.ToBytes().CopyTo(data, dataIndex);
            dataIndex += base.Length();

            data[dataIndex] = roomCapacity;
            dataIndex += 1;

            byte[] out_bytes = System.Text.Encoding.UTF8.GetBytes(roomName);
            int cpBytesLen = Math.Min(32, out_bytes.Length);
            Array.Copy(out_bytes, 0, data, dataIndex, cpBytesLen);
            dataIndex += 32;

            data[dataIndex] = levelThreshold;
            dataIndex += 1;
            
            out_bytes = System.Text.Encoding.UTF8.GetBytes(passwd);
            cpBytesLen = Math.Min(16, out_bytes.Length);
            Array.Copy(out_bytes, 0, data, dataIndex, cpBytesLen);
            dataIndex += 16;

            BitConverter.GetBytes(customLength).CopyTo(data, dataIndex);
            dataIndex += 2;
			if (customLength > 0)
			{
            	Array.Copy(customData, 0, data, dataIndex, customLength);
			}
            dataIndex += customLength;
            
            return data;
        }
    }
}
