/*
 * Builds a game-exception log message with id 0. It holds user_id, a short type, and two UTF-8
 * strings, the error text and the call stack, each written as a short byte length followed by its
 * bytes. ToBytes computes those lengths before it sizes the buffer.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace PNet
{
    public class pNetMsgLogGameException: pNetMessage
    {
        public int user_id;
        public short type;
        public short err_len;
        public string err_str = string.Empty;
        public short callstack_len;
        public string callstack_str = string.Empty;

        public pNetMsgLogGameException()
            : base()
        {
            msgId = 0;
        }

        public override int Length()
        {
            // The size depends on err_len and callstack_len, which only ToBytes sets. Calling
            // Length before ToBytes gives whatever values those fields held beforehand.
            return base.Length() + 4 + 2 + 2 + err_len + 2 + callstack_len;
        }

        public override byte[] ToBytes()
        {
            int offset = 0;
            byte[] tmp = System.Text.Encoding.UTF8.GetBytes(err_str);
            // The length is set before Length() runs on the next lines, so the buffer fits the
            // encoded text. It counts UTF-8 bytes, not characters.
            err_len = (short)tmp.Length;

            byte[] tmp2 = System.Text.Encoding.UTF8.GetBytes(callstack_str);
            callstack_len = (short)tmp2.Length;

            byte[] temp = new byte[Length()];
            base.ToBytes().CopyTo(temp, offset);
            offset += base.Length();

            BitConverter.GetBytes(user_id).CopyTo(temp, offset);
            offset += sizeof(int);

            BitConverter.GetBytes(type).CopyTo(temp, offset);
            offset += sizeof(short);

            BitConverter.GetBytes(err_len).CopyTo(temp, offset);
            offset += sizeof(short);

            // An empty string writes only its zero length prefix, and the offset advance of 0
            // leaves the next field right after that prefix.
            if (err_len > 0)
                tmp.CopyTo(temp, offset);
            offset += err_len;
 
            BitConverter.GetBytes(callstack_len).CopyTo(temp, offset);
            offset += sizeof(short);

            if (callstack_len > 0)
                tmp2.CopyTo(temp, offset);
            offset += callstack_len;

            return temp;
        }
    }
}
