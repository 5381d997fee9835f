/*
 * Builds PVE result log message 8015. The message has a fixed part with the user, barrier level,
 * game time, result byte and hero level, then a short count and count reward entries of 10 bytes.
 * ToBytes sets count from m_rewardInfo before sizing the buffer, so the header count and the
 * written entries always match the list.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace PNet
{
    public class pNetMsgLogPVEResult : pNetMessage
    {
        public int userID;
        public int barrierLv;
        public int gameTime;
        public byte ret;
        public short heroLv;

        /// <summary>
        /// Length reads count, so calling Length before ToBytes uses whatever count held beforehand
        /// rather than the list size.
        /// </summary>
        public short count;
        public List<REWARDINFO> m_rewardInfo = new List<REWARDINFO>();
        public pNetMsgLogPVEResult()
        {
            msgId = 8015;
        }
        public override int Length()
        {
            // The fixed body is 12 for three ints, 1 for ret, 2 for heroLv and 2 for count. With 2
            // rewards the body is 17 + 20 = 37 bytes.
            return base.Length() + 12 + 1 + 2 + 2 + 10 * count;
        }
        public override byte[] ToBytes()
        {
            int offset = 0;
            // The cast to short caps the list that can be described.
            count = (short)m_rewardInfo.Count;
            byte[] temp = new byte[Length()];
            base.ToBytes().CopyTo(temp, offset);
            offset += base.Length();
            BitConverter.GetBytes(userID).CopyTo(temp, offset);
            offset += sizeof(int);
            BitConverter.GetBytes(barrierLv).CopyTo(temp, offset);
            offset += sizeof(int);
            BitConverter.GetBytes(gameTime).CopyTo(temp, offset);
            offset += sizeof(int);
            temp[offset++] = ret;
            BitConverter.GetBytes(heroLv).CopyTo(temp, offset);
            offset += sizeof(short);
            BitConverter.GetBytes(count).CopyTo(temp, offset);
            offset += sizeof(short);
            for (int i = 0; i < count; i++)
            {
                // Each reward is type 1, id 4, count 4 and dangci 1, making 10 bytes, the factor
                // used in Length.
                temp[offset++] = m_rewardInfo[i].type;
                BitConverter.GetBytes(m_rewardInfo[i].id).CopyTo(temp, offset);
                offset += sizeof(int);
                BitConverter.GetBytes(m_rewardInfo[i].count).CopyTo(temp, offset);
                offset += sizeof(int);
                temp[offset++] = m_rewardInfo[i].dangci;
            }
            return temp;
        }
    }
}
