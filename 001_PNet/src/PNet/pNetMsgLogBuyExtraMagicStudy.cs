/*
 * Builds log message 8027 for a purchase tied to magic study. The base header comes first,
 * followed by five numeric fields written in declaration order. Length and ToBytes must agree
 * field for field, so any field added or reordered has to be changed in both.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace PNet
{
    public class pNetMsgLogBuyExtraMagicStudy : pNetMessage
    {
        public int userID;
        public int heroId;
        public short userLevel;
        public int userScore;
        public int moneyValue;
        public pNetMsgLogBuyExtraMagicStudy()
        {
            msgId = 8027;
        }
        public override int Length()
        {
            // The 18 body bytes are userID 4, heroId 4, userLevel 2 (short), userScore 4 and
            // moneyValue 4.
            return base.Length() + 4+4+2+4+4;
        }
        /// <summary>
        /// Copies the base header to offset 0 and places each field at the running offset, which
        /// ends exactly at Length().
        /// </summary>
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
            BitConverter.GetBytes(moneyValue).CopyTo(temp, offset);
            offset += sizeof(int);
            return temp;
        }
    }
}
