/*
 * Builds the player state update (id 20011): the base header followed by playerState as a 2-byte
 * short, the header plus 2 bytes.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace PNet
{
	public class pNetMsgPlayerSendState : pNetMessage
	{
		public pNetMsgPlayerSendState()
		{
            msgId = 20011;
		}

        public short playerState;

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

            // Written in platform byte order via BitConverter, matching the other short fields in
            // these messages.
            BitConverter.GetBytes(playerState).CopyTo(data, dataIndex);
            dataIndex += 2;

            return data;
		}
	}
}
