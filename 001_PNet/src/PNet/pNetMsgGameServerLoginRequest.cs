/*
 * Builds the game-server login (id 16001): the base header, a 4-byte playerId, then the session as
 * UTF-8 in a 32-byte zero-padded slot, 36 bytes after the header. FromBytes adds nothing and
 * defers to the base decoder.
 */
using UnityEngine;

namespace PNet
{
    public class pNetMsgGameServerLoginRequest : pNetMessage
    {
        public pNetMsgGameServerLoginRequest()
        {
            msgId = 16001;
        }

        public int playerId;
        public string session = string.Empty;
        
        public override int Length()
        {
    		return base.Length() + 4 + 32;
    	}

		public override byte[] ToBytes()
		{
		    int dataIndex = 0;

            byte[] data = new byte[Length()];

            base.ToBytes().CopyTo(data, dataIndex);
            dataIndex += base.Length();
        
            System.BitConverter.GetBytes(playerId).CopyTo(data, dataIndex);
            dataIndex += 4;

            byte[] tempBytes = System.Text.Encoding.UTF8.GetBytes(session);
            // Mathf.Min from UnityEngine caps the copy at 32 bytes, so a longer session is cut by
            // byte count.
            int cpBytesLen = Mathf.Min(32, tempBytes.Length);
            System.Array.Copy(tempBytes, 0, data, dataIndex, cpBytesLen);
            dataIndex += 32;
        
            return data;
		}

		public override void FromBytes(byte[] data, int startIndex)
		{
            base.FromBytes(data, startIndex);
        }
    }
}
