/*
 * Builds log message 8023 for a TiLi purchase. It records the user, their level and score, the
 * kind of currency spent and the amount. ToBytes lays these out after the pNetMessage header in
 * the same order Length counts them.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace PNet
{
    public class pNetMsgLogBuyTiLi : pNetMessage
    {
        public int userID;
        public short userLevel;
        public int userScore;
        public byte moneyType;
        public int moneyValue;
        
        
        public pNetMsgLogBuyTiLi()
        {
            msgId = 8023;
        }
        public override int Length()
        {
            // The 15 body bytes are userID 4, userLevel 2, userScore 4, moneyType 1 and moneyValue
            // 4.
            return base.Length() + 4+2+4+1+4;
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
            // moneyType is one raw byte, so moneyValue starts one byte later, with no alignment
            // padding.
            temp[offset++] = moneyType;
            BitConverter.GetBytes(moneyValue).CopyTo(temp, offset);
            offset += sizeof(int);
            return temp;
        }
    }
}
