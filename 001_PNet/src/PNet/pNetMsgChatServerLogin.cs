/*
 * Builds the chat-server login (id 30001). It is the base header followed by userId as 4 bytes
 * from BitConverter, so Length is the header plus 4.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace PNet
{
    public class pNetMsgChatServerLogin : pNetMessage
    {
        public pNetMsgChatServerLogin()
        {
            msgId = 30001;
        }

        public int userId;
        
        public override int Length()
        {
            return base.Length() + 4;
        }
        
        public override byte[] ToBytes()
        {
            int dataIndex = 0;
            
            // Length() must cover every byte written below, so a payload change means updating
            // both together.
            byte[] data = new byte[Length()];

            base.ToBytes().CopyTo(data, dataIndex);
            dataIndex += base.Length();

            BitConverter.GetBytes(userId).CopyTo(data, dataIndex);
            dataIndex += 4;

            return data;
        }
    }
}
