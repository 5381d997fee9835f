/*
 * Decodes a one-byte payload at startIndex and keeps it in the private state field.
 */
using UnityEngine;

namespace PNet
{
    public class pNetMsgGameEnd : pNetMessage
    {
        private byte state = new byte();
     
        public pNetMsgGameEnd()
        {
        }
        
        public override void FromBytes(byte[] data, int startIndex)
        {
            int dataIndex = startIndex;
            state = data[dataIndex];
            dataIndex += 1;
        }
    }
}
