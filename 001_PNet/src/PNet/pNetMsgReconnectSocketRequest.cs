/*
 * Builds the socket reconnect request (id 13153): the base header, a 4-byte user_id, then the
 * session as UTF-8 in a 32-byte slot, 36 bytes after the header.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace PNet
{
    public class pNetMsgReconnectSocketRequest : pNetMessage
    {
        public pNetMsgReconnectSocketRequest()
        {
            msgId = 13153;
        }

		public int user_id;
		public string session;
		
		public override int Length()
		{
			return base.Length()+4+32;
		}
		
		public override byte[] ToBytes()
		{
			byte[] data = new byte[Length()];

			int dataIndex = 0;

			base.ToBytes().CopyTo(data,dataIndex);
			dataIndex += base.Length();
			
			BitConverter.GetBytes(user_id).CopyTo(data,dataIndex);
			dataIndex += 4;

			// session has no default, so it must be set before ToBytes. Longer values are cut at
			// 32 bytes.
			byte[] out_bytes = System.Text.Encoding.UTF8.GetBytes(session);
			int cpBytesLen = Math.Min(32, out_bytes.Length);
			Array.Copy(out_bytes, 0, data, dataIndex,cpBytesLen);
			dataIndex += 32;
			
			return data;
		}
	}
}
