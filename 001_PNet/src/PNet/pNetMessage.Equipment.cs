/*
 * Encodes and decodes equipment messages: a paged request for the user's equipment list and its
 * reply, and a request to install an item on a soldier with its reply. Requests write the base
 * message bytes, then their fields from base.Length(). Replies read fixed-width fields from
 * startIndex with BitConverter in host byte order.
 */
using System;
using System.Text;

namespace PNet
{
    public class pNetMsgUserEquipmentListRequest : pNetMessage
    {
        /// <summary>
        /// start and num are sent as two 4-byte ints after the base header, and the class places no
        /// bounds on them.
        /// </summary>
        public int start;
        public int num;

        public pNetMsgUserEquipmentListRequest()
        {
            this.msgId = 0x331d;
        }

        public override int Length()
        {
            return (base.Length() + 4 + 4);
        }

        public override byte[] ToBytes()
        {
            int startIndex = 0;
            byte[] buffer = new byte[this.Length()];
            base.ToBytes().CopyTo(buffer, startIndex);
            startIndex += base.Length();
            BitConverter.GetBytes(this.start).CopyTo(buffer, startIndex);
            startIndex += 4;
            BitConverter.GetBytes(this.num).CopyTo(buffer, startIndex);
            startIndex += 4;
            return buffer;
        }
    }

    public class pNetMsgUserEquipmentListRespone : pNetMessage
    {
        /// <summary>
        /// Filled by FromBytes without being cleared first, so reusing an instance appends to
        /// earlier results.
        /// </summary>
        public System.Collections.Generic.List<UserEquipmentInfo> user_equip_list = new System.Collections.Generic.List<UserEquipmentInfo>();

        public pNetMsgUserEquipmentListRespone()
        {
            this.msgId = 0x331e;
        }

        public override void FromBytes(byte[] data, int startIndex)
        {
            int index = startIndex;
            // count takes 2 bytes on the wire, and zero or a negative value leaves the list
            // unchanged. Each entry is 14 bytes (pos 4, equip_id 4, equip_level 2, user_soldier_id
            // 4), so 3 entries end 2 + 42 = 44 bytes past startIndex.
            int count = BitConverter.ToInt16(data, index);
            index += 2;
            for (int i = 0; i < count; i++)
            {
                UserEquipmentInfo item = new UserEquipmentInfo();
                item.pos = BitConverter.ToInt32(data, index);
                index += 4;
                item.equip_id = BitConverter.ToInt32(data, index);
                index += 4;
                item.equip_level = BitConverter.ToInt16(data, index);
                index += 2;
                item.user_soldier_id = BitConverter.ToInt32(data, index);
                index += 4;
                this.user_equip_list.Add(item);
            }
        }
    }

    /// <summary>
    /// Sends the soldier id and then pos: 8 bytes after the base header.
    /// </summary>
    public class pNetMsgInstallEquipmentRequest : pNetMessage
    {
        public int user_solider_id;
        public int pos;

        public pNetMsgInstallEquipmentRequest()
        {
            this.msgId = 0x331f;
        }

        public override int Length()
        {
            return (base.Length() + 4 + 4);
        }

        public override byte[] ToBytes()
        {
            byte[] buffer = new byte[this.Length()];
            int startIndex = 0;
            base.ToBytes().CopyTo(buffer, startIndex);
            startIndex += base.Length();
            BitConverter.GetBytes(this.user_solider_id).CopyTo(buffer, startIndex);
            startIndex += 4;
            BitConverter.GetBytes(this.pos).CopyTo(buffer, startIndex);
            startIndex += 4;
            return buffer;
        }
    }

    /// <summary>
    /// A 13-byte reply: result (1), then three 4-byte ints in the order user_soldier_id, EquipuId,
    /// olduId.
    /// </summary>
    public class pNetMsgInstallEquipmentRespone : pNetMessage
    {
        public byte result;
        public int user_soldier_id;
        public int EquipuId;
        public int olduId;

        public pNetMsgInstallEquipmentRespone()
        {
            this.msgId = 0x3320;
        }

        public override void FromBytes(byte[] data, int startIndex)
        {
            int index = startIndex;
            this.result = data[index];
            index++;
            this.user_soldier_id = BitConverter.ToInt32(data, index);
            index += 4;
            this.EquipuId = BitConverter.ToInt32(data, index);
            index += 4;
            this.olduId = BitConverter.ToInt32(data, index);
            index += 4;
        }
    }
}
