/*
 * Builds message 20023 by appending detailLength raw bytes of detailData after the base header, so
 * Length is the header plus detailLength.
 */
using UnityEngine;

namespace PNet
{
    public class pNetMsgPlayerWriteDetailStates : pNetMessage
    {
        public pNetMsgPlayerWriteDetailStates()
        {
            msgId = 20023;
        }

        public int detailLength;
        public byte[] detailData = new byte[0];

        public override int Length()
        {
            return base.Length() + detailLength;
        }

        public override byte[] ToBytes()
        {
            int dataIndex = 0;

            byte[] data = new byte[Length()];

            base.ToBytes().CopyTo(data, 0);
            dataIndex += base.Length();

            // detailData must hold at least detailLength bytes. With the defaults, zero bytes are
            // copied.
            System.Array.Copy(detailData, 0, data, dataIndex, detailLength);

            return data;
        }
    }
}
