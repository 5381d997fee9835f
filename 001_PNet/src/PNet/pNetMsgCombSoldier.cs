/*
 * Builds message 8013, which reports a soldier combination result. ToBytes writes the pNetMessage
 * header first, then packs userId, heroLV, soldierid and dangci back to back with no padding, in
 * the host byte order that BitConverter uses.
 */
using System;
using System.Collections.Generic;
using System.Text;
//1.4协议
//合成结果
namespace PNet
{
    public class pNetMsgCombSoldier : pNetMessage
    {
        public int userId;
        public short heroLV;
        public int soldierid;
        public byte dangci;
        public pNetMsgCombSoldier()
        {
            msgId = 8013;
        }
        public override int Length()
        {
            // The 11 body bytes are int userId (4), short heroLV (2), int soldierid (4) and byte
            // dangci (1), in that order.
            return base.Length() + 11;
        }
        public override byte[] ToBytes()
        {
            int offset = 0;
            byte[] temp = new byte[Length()];
            base.ToBytes().CopyTo(temp, offset);
            offset += base.Length();
            BitConverter.GetBytes(userId).CopyTo(temp, offset);
            offset += sizeof(int);
            BitConverter.GetBytes(heroLV).CopyTo(temp, offset);
            offset += sizeof(short);
            BitConverter.GetBytes(soldierid).CopyTo(temp, offset);
            offset += sizeof(int);
            // The single byte is stored directly, and the post-increment moves offset to the end
            // of the buffer.
            temp[offset++] = dangci;
            return temp;
        }

    }
}
