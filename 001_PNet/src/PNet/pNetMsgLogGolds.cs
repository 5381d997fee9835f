/*
 * Builds log message 8009, which records a change in gold outside a game. After the header it
 * writes userId, a short deltaGolds and the resulting curGolds as a 10-byte body.
 */
using System;
using System.Collections.Generic;
using System.Text;

//金币(除游戏内所得以外)变化
namespace PNet
{ 
    public class pNetMsgLogGolds : pNetMessage
    {
        public int userId;
        public short deltaGolds;
        public int curGolds;
        public pNetMsgLogGolds()
        {
            msgId = 8009;
        }
        public override int Length()
        {
            // The body is 4 + 2 + 4 = 10 bytes. deltaGolds is a short, so only changes from -32768
            // to 32767 fit.
            return base.Length() + 10;
        }
        public override byte[] ToBytes()
        {
            int offset = 0;
            byte[] temp = new byte[Length()];
            base.ToBytes().CopyTo(temp, offset);
            offset += base.Length();
            BitConverter.GetBytes(userId).CopyTo(temp, offset);
            offset += sizeof(int);
            BitConverter.GetBytes(deltaGolds).CopyTo(temp, offset);
            offset += sizeof(short);
            BitConverter.GetBytes(curGolds).CopyTo(temp, offset);
            offset += sizeof(int);
            return temp;
        }
    }
}
