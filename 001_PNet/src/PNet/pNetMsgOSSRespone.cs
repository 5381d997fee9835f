/*
 * Decodes message 10098 as three consecutive 4-byte ints read from startIndex. In order they are
 * the current time, the login-allowed time and the chat-allowed time, 12 bytes in all.
 */
using UnityEngine;

namespace PNet
{
    public class pNetMsgOSSRespone : pNetMessage
    {
        public pNetMsgOSSRespone()
        {
            msgId = 10098;
        }

        public int curTime;	//当前时间

        public int CanLoginTime;//可登陆时间

        public int CanChatTime; //可聊天时间
        
        public override void FromBytes(byte[] data, int startIndex)
        {
            int dataIndex = startIndex;
            
            // Order matters here: swapping these reads would mix up the three time values.
            curTime = System.BitConverter.ToInt32(data, dataIndex);
            dataIndex += 4;

            CanLoginTime = System.BitConverter.ToInt32(data, dataIndex);
            dataIndex += 4;

            CanChatTime = System.BitConverter.ToInt32(data, dataIndex);
            dataIndex += 4;
        }
    }
}
