/*
 * Decodes the error message (id 10000), whose payload is one 4-byte error code read with
 * System.BitConverter at startIndex.
 */
using UnityEngine;

namespace PNet
{
    public class pNetMsgErrorRespone : pNetMessage
    {
        public pNetMsgErrorRespone()
        {
            msgId = 10000;
        }

        public int error_code;

        public override void FromBytes(byte[] data, int startIndex)
        {
            int dataIndex = startIndex;

            error_code = System.BitConverter.ToInt32(data, dataIndex);
            dataIndex += 4;
        }
    }
}
