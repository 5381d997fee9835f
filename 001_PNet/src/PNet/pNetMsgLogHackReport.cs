/*
 * Builds report message 8999, which carries a userId and a short hackType after the header in a
 * 6-byte body.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace PNet
{
    public class pNetMsgLogHackReport : pNetMessage
    {
        public int userId;
        public short hackType;
        public pNetMsgLogHackReport()
        {
            msgId = 8999;
        }
        public override int Length()
        {
            // The 6 body bytes are int userId (4) and short hackType (2).
            return base.Length()+6;
        }
        public override byte[] ToBytes()
        {
            byte[] temp = new byte[Length()];
            int offset = 0;
            base.ToBytes().CopyTo(temp, offset);
            offset += base.Length();
            BitConverter.GetBytes(userId).CopyTo(temp, offset);
            offset += sizeof(int);
            BitConverter.GetBytes(hackType).CopyTo(temp, offset);
            offset += sizeof(short);
            return temp;
        }
    }
}
