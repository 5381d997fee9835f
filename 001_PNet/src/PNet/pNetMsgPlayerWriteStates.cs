/*
 * Builds message 20021: the base header plus one byte, 1 when winOrLose is true and 0 when false.
 */
using UnityEngine;

namespace PNet
{
    public class pNetMsgPlayerWriteStates : pNetMessage
    {
        public pNetMsgPlayerWriteStates()
        {
            msgId = 20021;
        }

		public bool winOrLose = new bool();

		public override int Length()
		{
			return base.Length() + 1;
		}

		public override byte[] ToBytes()
		{
    		int dataIndex = 0;

			byte[] data = new byte[Length()];
			
			base.ToBytes().CopyTo(data, 0);
			dataIndex += base.Length();

			// The bool is encoded explicitly as 1 or 0 rather than through BitConverter.
			data[dataIndex] = (byte)(winOrLose ? 1 : 0);
			dataIndex += 1;

			return data;
		}
    }
}
