/*
 * Builds log message 8028 for spending magic points on a skill. ToBytes writes user, hero, level,
 * score, skill id and the points used after the pNetMessage header, in a fixed 22-byte body whose
 * order matches the sum in Length.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace PNet
{
    public class pNetMsgLogUseMagicPoint : pNetMessage
    {
        public int userID;
        public int heroId;
        public short userLevel;
        public int userScore;
        public int skillid;
        public int pointUsed;
        public pNetMsgLogUseMagicPoint()
        {
            msgId = 8028;
        }
        public override int Length()
        {
            // The body is userID 4 + heroId 4 + userLevel 2 + userScore 4 + skillid 4 + pointUsed
            // 4 = 22 bytes.
            return base.Length() + 4+4+2+4+4+4;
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
            BitConverter.GetBytes(skillid).CopyTo(temp, offset);
            offset += sizeof(int);
             BitConverter.GetBytes(pointUsed).CopyTo(temp, offset);
            offset += sizeof(int);
            return temp;
        }
    }
}
