/*
 * Builds log message 8017 for item consumption. It records userID, itemID, count, heroLevel and a
 * consumeType byte after the header in a 15-byte body.
 */
using System;
using System.Collections.Generic;
using System.Text;
 
namespace PNet
{  
    public class pNetMsgLogItemConsume : pNetMessage
    {  
        public int userID;    
        public int itemID;
        public int count;
        /// <summary>
        /// heroLevel defaults to 1 unless the caller sets it.
        /// </summary>
        public short heroLevel = 1;
        public byte consumeType;

         public pNetMsgLogItemConsume()
        {
            msgId = 8017;
        }
        public override int Length()
        {
            // The 12 covers the three ints userID, itemID and count. The 2 is the short heroLevel
            // and the 1 is consumeType.
            return base.Length() +12+2+1;
        }
        public override byte[] ToBytes()
        {
            int offset = 0;
            byte[] temp = new byte[Length()];
            base.ToBytes().CopyTo(temp, offset);
            offset += base.Length();
            BitConverter.GetBytes(userID).CopyTo(temp, offset);
            offset += sizeof(int);
            BitConverter.GetBytes(itemID).CopyTo(temp, offset);
            offset += sizeof(int);
            BitConverter.GetBytes(count).CopyTo(temp, offset);
            offset += sizeof(int);
            BitConverter.GetBytes(heroLevel).CopyTo(temp, offset);
            offset += sizeof(short);
            temp[offset++] = consumeType;
            return temp;
        }
    }
}
