/*
 * Builds log message 8020, sent when matching is abandoned or times out. After the header it
 * writes userID, a one-byte bResult and nSpendTime.
 */
using System;
using System.Collections.Generic;
using System.Text;

/* !
	 * \brief 放弃匹配或匹配超时
	 **/
namespace PNet
{
    public class pNetMsgLogMatchOver : pNetMessage
    {
        public int userID;
        public byte bResult;
        public int nSpendTime;

        public pNetMsgLogMatchOver()
        {
            msgId = 8020;
        }
        public override int Length()
        {
            // The body is 4 + 1 + 4 = 9 bytes. nSpendTime follows the result byte directly.
            return base.Length() + 4 + 1+4;
        }
        public override byte[] ToBytes()
        {
            byte[] temp = new byte[Length()];
            int offset = 0;
            base.ToBytes().CopyTo(temp, offset);
            offset += base.Length();
            BitConverter.GetBytes(userID).CopyTo(temp, offset);
            offset += sizeof(int);
            temp[offset++] = bResult;
            BitConverter.GetBytes(nSpendTime).CopyTo(temp, offset);
            offset += sizeof(int);
            return temp;
        }
    }
}
