/*
 * Builds request 20016: the base header, the one-byte roomOrPlayer, then a 2-byte fromIndex, 3
 * payload bytes in all, matching Length.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace PNet
{
    public class pNetMsgMoreinfoRequest : pNetMessage
    {
        public pNetMsgMoreinfoRequest()
        {
            msgId = 20016;
        }

        public byte roomOrPlayer;
        public short fromIndex;
        
		public override int Length()
		{
			return base.Length() + 3;
		}

        public override byte[] ToBytes()
        {
            byte[] data = new byte[Length()];
            
            int dataIndex = 0;
            
            base.ToBytes().CopyTo(data, dataIndex);
            dataIndex += base.Length();
            
            data[dataIndex] = roomOrPlayer;
            dataIndex += 1;

            // fromIndex sits at the header offset + 1, right after the single roomOrPlayer byte.
            BitConverter.GetBytes(fromIndex).CopyTo(data, dataIndex);
            dataIndex += 2;
            
            return data;
        }
    }
}
