/*
 * Builds log message 8029 for entering a map by paying currency. ToBytes writes the user, level,
 * score, mapid, currency type and amount after the header, in the order Length sums them.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace PNet
{
    public class pNetMsgLogExtraEnter : pNetMessage
    {
        public int userID;
        public short userLevel;
        public int userScore;
        public int mapid;
        public byte moneyType;
        public int moneyValue;
       
        public pNetMsgLogExtraEnter()
        {
            msgId = 8029;
        }
        public override int Length()
        {
            // The 19 body bytes are userID 4, userLevel 2, userScore 4, mapid 4, moneyType 1 and
            // moneyValue 4.
            return base.Length() + 4+2+4+4+1+4;
        }
        public override byte[] ToBytes()
        {
            byte[] temp = new byte[Length()];
            int offset = 0;
            base.ToBytes().CopyTo(temp, offset);
            offset += base.Length();
            BitConverter.GetBytes(userID).CopyTo(temp, offset);
            offset += sizeof(int);
            BitConverter.GetBytes(userLevel).CopyTo(temp, offset);
            offset += sizeof(short);
            BitConverter.GetBytes(userScore).CopyTo(temp, offset);
            offset += sizeof(int);
             BitConverter.GetBytes(mapid).CopyTo(temp, offset);
            offset += sizeof(int);
            // moneyType takes one byte, so moneyValue starts right after it at an odd offset
            // relative to the body.
            temp[offset++] = moneyType;
            BitConverter.GetBytes(moneyValue).CopyTo(temp, offset);
            offset += sizeof(int);
            return temp;
        }
    }
}
