/*
 * Builds heartbeat log message 8000. It packs userId, an int time and a bNew byte after the
 * pNetMessage header into 9 bytes.
 */
using System;
using System.Collections.Generic;
using System.Text;

//玩家心跳日志
namespace PNet
{
    public class pNetMsgLogHeart : pNetMessage
    {
        public int userId;
        public int time;
        public byte bNew;
        public pNetMsgLogHeart()
        {
            msgId = 8000;
        }
        public override int Length()
        {
            // The body is two 4-byte ints plus the one-byte bNew flag.
            return base.Length() + 8+1;
        }
        public override byte[] ToBytes()
        {
            int offset = 0;
            byte[] temp = new byte[Length()];
            base.ToBytes().CopyTo(temp, offset);
            offset += base.Length();
            BitConverter.GetBytes(userId).CopyTo(temp, offset);
            offset += sizeof(int);
            BitConverter.GetBytes(time).CopyTo(temp, offset);
            offset += sizeof(int);
            temp[offset++]=bNew;
            return temp;
        }
    
    }
}
