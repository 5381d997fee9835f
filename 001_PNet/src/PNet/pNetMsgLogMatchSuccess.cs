/*
 * Builds match-success log message 8016. ToBytes writes five consecutive ints after the header:
 * userID, roomID, matchTime, userScore and userLevel.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace PNet
{
    //匹配成功
    public class pNetMsgLogMatchSuccess : pNetMessage
    {
        public int userID;
        public int roomID;
        public int matchTime;
        public int userScore;
        /// <summary>
        /// userLevel is an int here, so it takes 4 bytes, unlike the short level fields in the
        /// other log messages.
        /// </summary>
        public int userLevel;
        
        public pNetMsgLogMatchSuccess()
        {
            msgId = 8016;
        }
        public override int Length()
        {
            // The 4 is userID and the 16 covers the other four ints, for a 20-byte body.
            return base.Length() + 4 +16;
        }
        public override byte[] ToBytes()
        {
            int offset = 0;
            byte[] temp = new byte[Length()];
            base.ToBytes().CopyTo(temp, offset);
            offset += base.Length();
            BitConverter.GetBytes(userID).CopyTo(temp, offset);
            offset += sizeof(int);
            BitConverter.GetBytes(roomID).CopyTo(temp, offset);
            offset += sizeof(int);
            BitConverter.GetBytes(matchTime).CopyTo(temp, offset);
            offset += sizeof(int);
            BitConverter.GetBytes(userScore).CopyTo(temp, offset);
            offset += sizeof(int);
            BitConverter.GetBytes(userLevel).CopyTo(temp, offset);
            offset += sizeof(int);
            return temp;
        }
    }
}
