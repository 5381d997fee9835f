/*
 * Builds level-up log message 8018, which holds userID and the new short level after the header,
 * for a 6-byte body.
 */
using System;
using System.Collections.Generic;
using System.Text;
namespace PNet
{
    public class pNetMsgLogLevelUp : pNetMessage
    {
        public int userID;
        public short level;
        public pNetMsgLogLevelUp()
        {
            msgId = 8018;
        }
        public override int Length()
        {
            // The body is the int userID (4) plus the short level (2).
            return base.Length() + 4+2;
        }
        public override byte[] ToBytes()
        {
            int offset = 0;
            byte[] temp = new byte[Length()];
            base.ToBytes().CopyTo(temp, offset);
            offset += base.Length();
            BitConverter.GetBytes(userID).CopyTo(temp, offset);
            offset += sizeof(int);
            BitConverter.GetBytes(level).CopyTo(temp, offset);
            offset += sizeof(short);
            return temp;
        }
    }
}
