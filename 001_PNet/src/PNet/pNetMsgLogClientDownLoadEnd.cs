/*
 * Builds log message 8021, sent when client resource loading ends after a match. After the header
 * it writes a 4-byte userID, then IdentifyID as a fixed 36-byte UTF-8 field, so every message has
 * the same size.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace PNet
{
    /* !
	 * \brief 匹配成功,客户端下载资源初始化结束，上传的日志消息
	 **/
	public class pNetMsgLogClientDownLoadEnd : pNetMessage
    {

        public int userID;
        public string IdentifyID = string.Empty;

        public pNetMsgLogClientDownLoadEnd()
        {
            msgId = 8021;
        }

        public override int Length()
        {

            // The body is 36 bytes of IdentifyID plus 4 bytes of userID. The ToBytes code writes
            // userID first.
            return base.Length() + 36 + 4;
        }
        public override byte[] ToBytes()
        {
            byte[] temp = new byte[Length()];
            int offset = 0;
            base.ToBytes().CopyTo(temp, offset);
            offset += base.Length();
            BitConverter.GetBytes(userID).CopyTo(temp, offset);
            offset += sizeof(int);
            byte[] cTmpAccount = System.Text.Encoding.UTF8.GetBytes(IdentifyID);
            // The string is cut to 36 bytes or zero-padded to fill them, because temp starts all
            // zeros.
            int count = Math.Min(cTmpAccount.Length, 36);
            Array.Copy(cTmpAccount, 0, temp, offset, count);
            offset += 36;
            return temp;
        }
    }
}
