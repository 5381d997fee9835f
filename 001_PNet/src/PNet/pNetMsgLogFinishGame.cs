/*
 * Builds end-of-game log message 8007, which has a fixed part and a variable list of rewards. The
 * fixed part covers the room, game type and mode, the user, win flag, level, score, duration,
 * master flag, five soldier ids and two jineng ids. The short cont follows, and then cont reward
 * entries of 10 bytes each taken from m_rewardinfos. The caller must set cont, because ToBytes
 * does not take it from the list.
 */
using System;
using System.Collections.Generic;
using System.Text;

//结束游戏
namespace PNet
{ 
    public class pNetMsgLogFinishGame : pNetMessage
    {
        public short roomId;
        public byte gameType;
        /// <summary>
        /// gameMode, win and master default to 1 and gameTime to 0 unless the caller sets them.
        /// </summary>
        public byte gameMode = 1;
        public int userId;
        public byte win = 1;
        public byte userLevel;
        public int userScore;
        public short gameTime = 0;
        public byte master = 1;
        public int soldierId1;
        public int soldierId2;
        public int soldierId3;
        public int soldierId4;
        public int soldierId5;
        public int jinengId1;
        public int jinengId2;
        /// <summary>
        /// cont gives the number of rewards that are serialized. It has to be set by hand and must
        /// not exceed m_rewardinfos.Count, or indexing the list fails in the loop below.
        /// </summary>
        public short cont;
        public List<REWARDINFO> m_rewardinfos = new List<REWARDINFO>();
        public pNetMsgLogFinishGame()
        {
            msgId = 8007;
        }
        public override int Length()
        {
            // The fixed part is 47 bytes: 2+1+1+4+1+1+4+2+1 for the scalars, 2 for cont and 28 for
            // the seven int ids. With cont = 3 the body is 47 + 30 = 77 bytes.
            return base.Length() + 2 + 1 + 1 + 4 + 1 + 1 + 4 + 2 + 1 + 2 + 4 * 7 + cont * 10;
        }

        public override byte[] ToBytes()
        {
            int offset = 0;
            byte[] temp = new byte[Length()];
            base.ToBytes().CopyTo(temp, offset);
            offset += base.Length();
            BitConverter.GetBytes(roomId).CopyTo(temp, offset);
            offset += sizeof(short);
            temp[offset] = gameType;
            offset += sizeof(byte);
            temp[offset] = gameMode;
            offset += sizeof(byte);
            BitConverter.GetBytes(userId).CopyTo(temp, offset);
            offset += sizeof(int);
            temp[offset] = win;
            offset += sizeof(byte);
            temp[offset] = userLevel;
            offset += sizeof(byte);
            BitConverter.GetBytes(userScore).CopyTo(temp, offset);
            offset += sizeof(int);
            BitConverter.GetBytes(gameTime).CopyTo(temp, offset);
            offset += sizeof(short);
            temp[offset] = master;
            offset += sizeof(byte);
            BitConverter.GetBytes(soldierId1).CopyTo(temp, offset);
            offset += sizeof(int);
            BitConverter.GetBytes(soldierId2).CopyTo(temp, offset);
            offset += sizeof(int);
            BitConverter.GetBytes(soldierId3).CopyTo(temp, offset);
            offset += sizeof(int);
            BitConverter.GetBytes(soldierId4).CopyTo(temp, offset);
            offset += sizeof(int);
            BitConverter.GetBytes(soldierId5).CopyTo(temp, offset);
            offset += sizeof(int);
            BitConverter.GetBytes(jinengId1).CopyTo(temp, offset);
            offset += sizeof(int);
            BitConverter.GetBytes(jinengId2).CopyTo(temp, offset);
            offset += sizeof(int);
            BitConverter.GetBytes(cont).CopyTo(temp, offset);
            offset += sizeof(short);
            // Only the first cont entries are written. Any extra list items are ignored, and a
            // cont of 0 or less writes none.
            for (int i = 0; i < cont; i++)
            {
                // Each reward takes 10 bytes: type 1, id 4, count 4 and dangci 1.
                temp[offset] = m_rewardinfos[i].type;
                offset += sizeof(byte);
                BitConverter.GetBytes(m_rewardinfos[i].id).CopyTo(temp, offset);
                offset += sizeof(int);
                BitConverter.GetBytes(m_rewardinfos[i].count).CopyTo(temp, offset);
                offset += sizeof(int);
                temp[offset++] = m_rewardinfos[i].dangci;
            }
            return temp;
        }
    }
}
