/*
 * Builds message 8010 with per-game detail: creations, deaths, alive and battle time, and a skill
 * count, plus three parallel arrays of skill stats. ToBytes writes the scalars, then one 14-byte
 * record per skill slot, interleaving the arrays by index. It also passes log lines to NetLog.Log
 * as it serializes.
 */
using System;
using System.Collections.Generic;
using System.Text;

//游戏内详细信息(每场)
namespace PNet
{ 
    public class pNetMsgLogIngameInfo : pNetMessage
    {
        public int userId;
        public short creates;
        public short dies;
        public short alive_time;
        public int battle_time;
        public short skillCnt;
        /// <summary>
        /// The five arrays are parallel, so slot i of each describes the same skill. They must all
        /// keep 3 elements, because Length assumes three records and the loop reads every array up
        /// to jnIds.Length.
        /// </summary>
        public int[] jnIds = new int[3];
        public short[] jnAmount = new short[3];
        public int[] jnDamage = new int[3];
        public short[] jnKnocking = new short[3];
        public short[] jnHit = new short[3];
        public pNetMsgLogIngameInfo()
        {
            msgId = 8010;
        }
        public override int Length()
        {
            // The 16 covers userId 4, creates 2, dies 2, alive_time 2, battle_time 4 and skillCnt
            // 2. Each skill record is 4+2+4+2+2 = 14 bytes, so the body is 16 + 42 = 58.
            return base.Length() + 16 + 14*3;
        }
        public override byte[] ToBytes()
        {
            int offset = 0;
            byte[] temp = new byte[Length()];
            base.ToBytes().CopyTo(temp, offset);
            offset += base.Length();
            BitConverter.GetBytes(userId).CopyTo(temp, offset);
            offset += sizeof(int);
            BitConverter.GetBytes(creates).CopyTo(temp, offset);
            offset += sizeof(short);
            BitConverter.GetBytes(dies).CopyTo(temp, offset);
            offset += sizeof(short);
            BitConverter.GetBytes(alive_time).CopyTo(temp, offset);
            offset += sizeof(short);
            BitConverter.GetBytes(battle_time).CopyTo(temp, offset);
            offset += sizeof(int);
            BitConverter.GetBytes(skillCnt).CopyTo(temp, offset);
            offset += sizeof(short);

            // Logging here does not change the buffer or the offset.
            NetLog.Log("[rechild log]: send gameinfo battle_time " + battle_time + ",alive_time " + alive_time);

            // All three slots are written regardless of skillCnt. Unused slots go out with
            // whatever values the arrays hold, zeros by default.
            for (int i = 0; i < jnIds.Length; i++)
            {
                BitConverter.GetBytes(jnIds[i]).CopyTo(temp, offset);
                offset += sizeof(int);
                BitConverter.GetBytes(jnAmount[i]).CopyTo(temp, offset);
                offset += sizeof(short);
                BitConverter.GetBytes(jnDamage[i]).CopyTo(temp, offset);
                offset += sizeof(int);
                BitConverter.GetBytes(jnKnocking[i]).CopyTo(temp, offset);
                offset += sizeof(short);
                BitConverter.GetBytes(jnHit[i]).CopyTo(temp, offset);
                offset += sizeof(short);

                NetLog.Log("[rechild log]: send gameinfo i " + i + ",jnIds[i] " + jnIds[i] + ",jnHit[i] " + jnHit[i]);
            }
            return temp;
        }
    }
}
