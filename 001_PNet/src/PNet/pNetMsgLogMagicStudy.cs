/*
 * Builds log message 8025 for magic study. It records the user, hero, level and score, the magic
 * points gained and the id of the item used. Every field has a fixed size, so ToBytes always fills
 * a buffer of base length plus 22.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace PNet
{
    public class pNetMsgLogMagicStudy : pNetMessage
    {
        public int userID;
        public int heroId;
        public short userLevel;
        public int userScore;
        public int magicPointGot;
        public int usedItemId;
        
        
        public pNetMsgLogMagicStudy()
        {
            msgId = 8025;
        }
        public override int Length()
        {
            // The body is userID 4, heroId 4, userLevel 2, userScore 4, magicPointGot 4 and
            // usedItemId 4, for 22 bytes.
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
            BitConverter.GetBytes(magicPointGot).CopyTo(temp, offset);
            offset += sizeof(int);
            BitConverter.GetBytes(usedItemId).CopyTo(temp, offset);
            offset += sizeof(int);
            return temp;
        }
    }
}
