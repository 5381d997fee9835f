/*
 * Builds login message 10048: the base header, a 4-byte userId, the session in a 32-byte
 * zero-padded UTF-8 slot, then the 8-byte userKey, 44 bytes after the header.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace PNet
{
    public class pNetMsgUnityLogin : pNetMessage
    {
        public pNetMsgUnityLogin()
        {
            msgId = 10048;
        }

        public int userId;
		public string userSession = string.Empty;

		public byte[] userKey;
		
		public override int Length()
		{
			return base.Length() + 4 + 32 + 8;
		}
		
		public override byte[] ToBytes()
		{
			int dataIndex = 0;
			
			byte[] data = new byte[Length()];
			
			base.ToBytes().CopyTo(data, dataIndex);
			dataIndex += base.Length();

			BitConverter.GetBytes(userId).CopyTo(data, dataIndex);
			dataIndex += 4;
			
			byte[] out_bytes = System.Text.Encoding.UTF8.GetBytes(userSession);
			int cpBytesLen = Math.Min(32, out_bytes.Length);
			Array.Copy(out_bytes, 0, data, dataIndex, cpBytesLen);
			dataIndex += 32;

			// userKey has no default and must be set. Its whole array is written, so only an
			// 8-byte key fits the reserved slot.
			userKey.CopyTo(data, dataIndex);
			dataIndex += 8;
			
			return data;
		}
		
    }
}
