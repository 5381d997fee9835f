/*
 * Builds client download log message 8019. It carries only IdentifyID, written as a fixed 36-byte
 * UTF-8 field after the header.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace PNet
{
    //客户端下载日志
    public class pNetMsgLogClientDownLoad : pNetMessage
    {
        public string IdentifyID = string.Empty;


        public pNetMsgLogClientDownLoad()
        {
            msgId = 8019;
        }

        public override int Length()
        {

            // The body is always 36 bytes, whatever the length of IdentifyID.
            return base.Length()+36;
        }
        public override byte[] ToBytes()
        {
            byte[] temp = new byte[Length()];
            int offset = 0;
            base.ToBytes().CopyTo(temp, offset);
            offset += base.Length();
            byte[] cTmpAccount = System.Text.Encoding.UTF8.GetBytes(IdentifyID);
            // Encodings longer than 36 bytes are cut at byte 36. Shorter ones leave the rest of
            // the field as the zeros of the new array, and an empty string gives 36 zero bytes.
            int count = Math.Min(cTmpAccount.Length, 36);
            Array.Copy(cTmpAccount, 0, temp, offset, count);
            offset += 36;
            return temp;
        }
    }
}
