/*
 * Builds message 8012, which logs a skill replacement between a master soldier and a destroyed
 * one. It records their dangci values, the skill id, the success value, rate-item use, gold cost,
 * a BaTi flag and the credit cost. ToBytes lays these out after the header in a fixed 36-byte
 * body.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace PNet
{
    public class pNetMsgLogSkillReplace : pNetMessage
    {
        public int userID;
        public short userLevel;
        public int userScore;
        public int soldier_master;
        public int soldier_destroy;
        public byte dangci1;
        public byte dangci2;
        public int skill_id;
        /// <summary>
        /// bSuccess is a short, so it takes 2 bytes on the wire, not 1.
        /// </summary>
        public short bSuccess;
        public byte useRate;
        public int goldCost;
        public byte useBaTi;
        public int crediteCost;
        public pNetMsgLogSkillReplace()
        {
            msgId = 8012;
        }
        public override int Length()
        {
            // The 18 covers userID, userLevel, userScore and the two soldier ids. The rest is
            // dangci1 1 + dangci2 1 + skill_id 4 + bSuccess 2 + useRate 1 + goldCost 4 + useBaTi 1
            // + crediteCost 4 = 18, for 36 in total.
            return base.Length() + 18 + 1+1+4 + 2+1+4+1+4;
        }
        public override byte[] ToBytes()
        {
            int offset = 0;
            byte[] temp = new byte[Length()];
            base.ToBytes().CopyTo(temp, offset);
            offset += base.Length();
            BitConverter.GetBytes(userID).CopyTo(temp, offset);
            offset += sizeof(int);
            BitConverter.GetBytes(userLevel).CopyTo(temp, offset);
            offset += sizeof(short);
            BitConverter.GetBytes(userScore).CopyTo(temp, offset);
            offset += sizeof(int);
            BitConverter.GetBytes(soldier_master).CopyTo(temp, offset);
            offset += sizeof(int);
            BitConverter.GetBytes(soldier_destroy).CopyTo(temp, offset);
            offset += sizeof(int);
            // The one-byte fields are stored directly, with a post-increment to move offset.
            temp[offset++] = dangci1;
            temp[offset++] = dangci2;
            BitConverter.GetBytes(skill_id).CopyTo(temp, offset);
            offset += sizeof(int);
            BitConverter.GetBytes(bSuccess).CopyTo(temp, offset);
            offset += sizeof(short);
            temp[offset++] = useRate;
            BitConverter.GetBytes(goldCost).CopyTo(temp, offset);
            offset += sizeof(int);
            temp[offset++] = useBaTi;
            BitConverter.GetBytes(crediteCost).CopyTo(temp, offset);
            offset += sizeof(int);
             return temp;
        }

    }
}
