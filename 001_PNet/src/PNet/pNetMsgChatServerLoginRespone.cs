/*
 * Decodes the chat-server login reply (id 30002), whose only payload is a 2-byte signed result
 * read at startIndex.
 */
using System;

namespace PNet
{
    public class pNetMsgChatServerLoginRespone : pNetMessage
    {
        public pNetMsgChatServerLoginRespone()
        {
            msgId = 30002;
        }

        public short result;

        public override void FromBytes(byte[] data, int startIndex)
        {
            int dataIndex = startIndex;

            result = BitConverter.ToInt16(data, dataIndex);
            dataIndex += 2;
        }
    }
}
