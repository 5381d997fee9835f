/*
 * Builds log message 8024, which reports a cooldown cleared with dianquanValue spent. The
 * pNetMessage header is followed by four fixed-size numbers, giving a message of constant length.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace PNet
{
    public class pNetMsgLogClearCoolDwon : pNetMessage
    {
        public int userID;
        public short userLevel;
        public int userScore;
        public int dianquanValue;
      
        public pNetMsgLogClearCoolDwon()
        {
            msgId = 8024;
        }
        public override int Length()
        {
            // The 14 body bytes are userID 4, userLevel 2, userScore 4 and dianquanValue 4. Each
            // ToBytes step below advances offset by the same amounts.
            return base.Length() + 4+2+4+4;
        }
        public override byte[] ToBytes()
        {
            byte[] temp = new byte[Length()];
            int offset = 0;
            base.ToBytes().CopyTo(temp, offset);
            offset += base.Length();
            BitConverter.GetBytes(userID).CopyTo(temp, offset);
            offset += sizeof(int);
            BitConverter.GetBytes(userLevel).CopyTo(temp, offset);
            offset += sizeof(short);
            BitConverter.GetBytes(userScore).CopyTo(temp, offset);
            offset += sizeof(int);
            BitConverter.GetBytes(dianquanValue).CopyTo(temp, offset);
            offset += sizeof(int);
            return temp;
        }
    }
}
