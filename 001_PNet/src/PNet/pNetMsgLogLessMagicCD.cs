/*
 * Builds log message 8026 for spending currency to reduce a magic cooldown. ToBytes writes user,
 * hero, level, score, currency type and amount after the header in a fixed 19-byte layout.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace PNet
{
    public class pNetMsgLogLessMagicCD : pNetMessage
    {
        public int userID;
        public int heroId;
        public short userLevel;
        public int userScore;
        public byte moneyType;
        public int moneyValue;
        public pNetMsgLogLessMagicCD()
        {
            msgId = 8026;
        }
        public override int Length()
        {
            // The body is userID 4 + heroId 4 + userLevel 2 + userScore 4 + moneyType 1 +
            // moneyValue 4 = 19 bytes.
            return base.Length() + 4+4+2+4+1+4;
        }
        public override byte[] ToBytes()
        {
            byte[] temp = new byte[Length()];
            int offset = 0;
            base.ToBytes().CopyTo(temp, offset);
            offset += base.Length();
            BitConverter.GetBytes(userID).CopyTo(temp, offset);
            offset += sizeof(int);
            BitConverter.GetBytes(heroId).CopyTo(temp, offset);
            offset += sizeof(int);
            BitConverter.GetBytes(userLevel).CopyTo(temp, offset);
            offset += sizeof(short);
            BitConverter.GetBytes(userScore).CopyTo(temp, offset);
            offset += sizeof(int);
            // moneyType is written as one byte, and moneyValue follows immediately with no
            // padding.
            temp[offset++] = moneyType;
            BitConverter.GetBytes(moneyValue).CopyTo(temp, offset);
            offset += sizeof(int);
            return temp;
        }
    }
}
