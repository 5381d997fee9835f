/*
 * Builds message 8008, which logs a soldier combination attempt. The fields are two soldier ids
 * with their dangci values, the result, the gold cost, whether a rate item was used and the
 * credits cost. ToBytes follows the pNetMessage header with a fixed 30-byte body that mixes ints,
 * a short and single bytes with no padding.
 */
using System;
using System.Collections.Generic;
using System.Text;

//合成结果
namespace PNet
{
    public class pNetMsgLogCombineSoldier : pNetMessage
    {
        public int userId;
        public short playerLevel;
        public int playerScore;
        public int soldier1;
        public int soldier2;
        /// <summary>
        /// Both dangci values default to 1 unless the caller sets them.
        /// </summary>
        public byte Dangci1 = 1;
        public byte Dangci2 = 1;
        public byte result;
        public int goldCost;
        public byte useRate;
        public int creditsCost;
        public pNetMsgLogCombineSoldier()
        {
            msgId = 8008;
        }
        public override int Length()
        {
            // The 18 covers userId 4, playerLevel 2, playerScore 4, soldier1 4 and soldier2 4. The
            // rest is Dangci1, Dangci2, result, goldCost, useRate and creditsCost, which is
            // 1+1+1+4+1+4 = 12, for a 30-byte body.
            return base.Length() +18 + 1 + 1 + 1+ 4 + 1 + 4; 
        }
        public override byte[] ToBytes()
        {
            int offset = 0;
            byte[] temp = new byte[Length()];
            base.ToBytes().CopyTo(temp, offset);
            offset += base.Length();
            BitConverter.GetBytes(userId).CopyTo(temp, offset);
            offset += sizeof(int);
            BitConverter.GetBytes(playerLevel).CopyTo(temp, offset);
            offset += sizeof(short);
            BitConverter.GetBytes(playerScore).CopyTo(temp, offset);
            offset += sizeof(int);
            BitConverter.GetBytes(soldier1).CopyTo(temp, offset);
            offset += sizeof(int);
            BitConverter.GetBytes(soldier2).CopyTo(temp, offset);
            offset += sizeof(int);
            // The byte-wide fields are stored directly, and offset advances by sizeof(byte) after
            // each one.
            temp[offset] = Dangci1;
            offset += sizeof(byte);
            temp[offset] = Dangci2;
            offset += sizeof(byte);
            temp[offset] = result;
            offset += sizeof(byte);
            BitConverter.GetBytes(goldCost).CopyTo(temp, offset);
            offset += sizeof(int);
            temp[offset] = useRate;
            offset += sizeof(byte);
            BitConverter.GetBytes(creditsCost).CopyTo(temp, offset);
            offset += sizeof(int);
            return temp;
        }

    }
}
