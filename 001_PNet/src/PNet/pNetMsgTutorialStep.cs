/*
 * Builds tutorial progress message 8014, which holds userId and step as two ints after the
 * pNetMessage header.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace PNet
{
    public class pNetMsgTutorialStep : pNetMessage
    {
        public int userId;
        public int step;
        public pNetMsgTutorialStep()
        {
            msgId = 8014;
        }
        public override int Length()
        {
            // The body is two 4-byte ints, userId then step.
            return base.Length() + 8;
        }
        public override byte[] ToBytes()
        {
            int offset = 0;
            byte[] temp = new byte[Length()];
            base.ToBytes().CopyTo(temp, offset);
            offset += base.Length();
            BitConverter.GetBytes(userId).CopyTo(temp, offset);
            offset += sizeof(int);
            BitConverter.GetBytes(step).CopyTo(temp, offset);
            offset += sizeof(int);
            return temp;
        }
    }
}
