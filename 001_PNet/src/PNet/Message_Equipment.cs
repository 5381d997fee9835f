// Messages: equipment.
// Each body follows the order of the class's fields: little-endian numbers, fixed-width zero-padded
// UTF-8 strings, other strings and lists after a 16-bit count (or after the count field named before them).
using System;
using System.Collections.Generic;

namespace PNet {
    /// <summary>
    /// Request 13089: two 4-byte ints, user_solider_id then euId, 8 bytes after the base part.
    /// </summary>
    public class pNetMsgUnloadEquipmentRequest : pNetMessage {
        public int user_solider_id;
        public int euId;
        public pNetMsgUnloadEquipmentRequest() { msgId = 13089; }
        public override int Length() {
            return base.Length() + 4 + 4;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            // The body begins at base.Length(), and BitConverter writes in host byte order, which
            // gives the little-endian layout only on little-endian machines.
            BitConverter.GetBytes(user_solider_id).CopyTo(data, n); n += 4;
            BitConverter.GetBytes(euId).CopyTo(data, n); n += 4;
            return data;
        }
    }

    /// <summary>
    /// Reply 13090: a 1-byte result, then user_soldier_id and uId as 4-byte ints, 9 bytes read from
    /// startIndex.
    /// </summary>
    public class pNetMsgUnloadEquipmentRespone : pNetMessage {
        public byte result;
        public int user_soldier_id;
        public int uId;
        public pNetMsgUnloadEquipmentRespone() { msgId = 13090; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            // result takes one byte, so the two ints are read at startIndex + 1 and startIndex +
            // 5.
            result = data[n++];
            user_soldier_id = BitConverter.ToInt32(data, n); n += 4;
            uId = BitConverter.ToInt32(data, n); n += 4;
        }
    }

    /// <summary>
    /// Request 13091 with a 2-byte cost_type between two ints. The body is 4 + 2 + 4 = 10 bytes,
    /// and cost_pos starts at body offset 6, not 8, because no padding is inserted.
    /// </summary>
    public class pNetMsgStrengthenEquipmentRequest : pNetMessage {
        public int pos;
        public short cost_type;
        public int cost_pos;
        public pNetMsgStrengthenEquipmentRequest() { msgId = 13091; }
        public override int Length() {
            return base.Length() + 4 + 2 + 4;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            BitConverter.GetBytes(pos).CopyTo(data, n); n += 4;
            // cost_type is a short, so GetBytes picks the 2-byte overload; making it an int would
            // write 4 bytes and require Length to change with it.
            BitConverter.GetBytes(cost_type).CopyTo(data, n); n += 2;
            BitConverter.GetBytes(cost_pos).CopyTo(data, n); n += 4;
            return data;
        }
    }

    /// <summary>
    /// Reply 13092: result byte, uId, a 2-byte level, then five ints, 1 + 4 + 2 + 20 = 27 bytes.
    /// level must be read as Int16, or every later field shifts by two bytes.
    /// </summary>
    public class pNetMsgStrengthenEquipmentRespone : pNetMessage {
        public byte result;
        public int uId;
        public short level;
        public int equip_combine_id;
        public int gold;
        public int stone;
        public int item_pos;
        public int item_cur_count;
        public pNetMsgStrengthenEquipmentRespone() { msgId = 13092; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            result = data[n++];
            uId = BitConverter.ToInt32(data, n); n += 4;
            level = BitConverter.ToInt16(data, n); n += 2;
            equip_combine_id = BitConverter.ToInt32(data, n); n += 4;
            gold = BitConverter.ToInt32(data, n); n += 4;
            stone = BitConverter.ToInt32(data, n); n += 4;
            item_pos = BitConverter.ToInt32(data, n); n += 4;
            item_cur_count = BitConverter.ToInt32(data, n); n += 4;
        }
    }

    /// <summary>
    /// Request 13093 uses the same 10-byte layout as pNetMsgStrengthenEquipmentRequest; only msgId
    /// differs.
    /// </summary>
    public class pNetMsgUpgradeEquipmentRequest : pNetMessage {
        public int pos;
        public short cost_type;
        public int cost_pos;
        public pNetMsgUpgradeEquipmentRequest() { msgId = 13093; }
        public override int Length() {
            return base.Length() + 4 + 2 + 4;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            BitConverter.GetBytes(pos).CopyTo(data, n); n += 4;
            BitConverter.GetBytes(cost_type).CopyTo(data, n); n += 2;
            BitConverter.GetBytes(cost_pos).CopyTo(data, n); n += 4;
            return data;
        }
    }

    /// <summary>
    /// Reply 13094 has the same 27-byte shape as pNetMsgStrengthenEquipmentRespone, with pos and
    /// equip_id in place of uId and equip_combine_id.
    /// </summary>
    public class pNetMsgUpgradeEquipmentRespone : pNetMessage {
        public byte result;
        public int pos;
        public short level;
        public int equip_id;
        public int gold;
        public int stone;
        public int item_pos;
        public int item_cur_count;
        public pNetMsgUpgradeEquipmentRespone() { msgId = 13094; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            result = data[n++];
            pos = BitConverter.ToInt32(data, n); n += 4;
            level = BitConverter.ToInt16(data, n); n += 2;
            equip_id = BitConverter.ToInt32(data, n); n += 4;
            gold = BitConverter.ToInt32(data, n); n += 4;
            stone = BitConverter.ToInt32(data, n); n += 4;
            item_pos = BitConverter.ToInt32(data, n); n += 4;
            item_cur_count = BitConverter.ToInt32(data, n); n += 4;
        }
    }

    /// <summary>
    /// Request 13095: a single 4-byte pos.
    /// </summary>
    public class pNetMsgSellEquipmentRequest : pNetMessage {
        public int pos;
        public pNetMsgSellEquipmentRequest() { msgId = 13095; }
        public override int Length() {
            return base.Length() + 4;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            BitConverter.GetBytes(pos).CopyTo(data, n); n += 4;
            return data;
        }
    }

    /// <summary>
    /// Reply 13096: result byte, user_soldier_id, euId, then a 16-bit count of 22-byte reward
    /// entries.
    /// </summary>
    public class pNetMsgSellEquipmentRespone : pNetMessage {
        public byte result;
        public int user_soldier_id;
        public int euId;
        public List<GameRewardInfo> reward_list = new List<GameRewardInfo>();
        public pNetMsgSellEquipmentRespone() { msgId = 13096; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            result = data[n++];
            user_soldier_id = BitConverter.ToInt32(data, n); n += 4;
            euId = BitConverter.ToInt32(data, n); n += 4;
            // The count sits at startIndex + 9. With k rewards the reply covers 11 + 22k bytes;
            // for 2 rewards that is 55.
            short count_reward_list = BitConverter.ToInt16(data, n); n += 2;
            for (int i = 0; i < count_reward_list; i++) {
                GameRewardInfo item = new GameRewardInfo();
                // Each entry reads a 2-byte type, cast to PRODUCT_TYPE without checking that the
                // value names a member, then reward_id, reward_count, item_pos, an unsigned
                // item_expire_time and item_type: 2 + 5 × 4 = 22 bytes.
                item.reward_type = (PRODUCT_TYPE)BitConverter.ToInt16(data, n); n += 2;
                item.reward_id = BitConverter.ToInt32(data, n); n += 4;
                item.reward_count = BitConverter.ToInt32(data, n); n += 4;
                item.item_pos = BitConverter.ToInt32(data, n); n += 4;
                item.item_expire_time = BitConverter.ToUInt32(data, n); n += 4;
                item.item_type = BitConverter.ToInt32(data, n); n += 4;
                // Appended to the list made with the object, so a reused instance accumulates
                // rewards across FromBytes calls.
                reward_list.Add(item);
            }
        }
    }

    /// <summary>
    /// Request 13097: user_solider_id, then weapon_pos, armor_pos and ornament_pos, four ints and
    /// 16 bytes.
    /// </summary>
    public class pNetMsgUpdateEquipmentRequest : pNetMessage {
        public int user_solider_id;
        public int weapon_pos;
        public int armor_pos;
        public int ornament_pos;
        public pNetMsgUpdateEquipmentRequest() { msgId = 13097; }
        public override int Length() {
            return base.Length() + 4 + 4 + 4 + 4;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            BitConverter.GetBytes(user_solider_id).CopyTo(data, n); n += 4;
            BitConverter.GetBytes(weapon_pos).CopyTo(data, n); n += 4;
            BitConverter.GetBytes(armor_pos).CopyTo(data, n); n += 4;
            BitConverter.GetBytes(ornament_pos).CopyTo(data, n); n += 4;
            return data;
        }
    }

    /// <summary>
    /// Reply 13098: result byte, user_solider_id, the three new positions, then the three previous
    /// ones in the same weapon, armor, ornament order, 1 + 7 × 4 = 29 bytes.
    /// </summary>
    public class pNetMsgUpdateEquipmentRespone : pNetMessage {
        public byte result;
        public int user_solider_id;
        public int weapon_pos;
        public int armor_pos;
        public int ornament_pos;
        public int old_weapon_pos;
        public int old_armor_pos;
        public int old_ornament_pos;
        public pNetMsgUpdateEquipmentRespone() { msgId = 13098; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            result = data[n++];
            user_solider_id = BitConverter.ToInt32(data, n); n += 4;
            weapon_pos = BitConverter.ToInt32(data, n); n += 4;
            armor_pos = BitConverter.ToInt32(data, n); n += 4;
            ornament_pos = BitConverter.ToInt32(data, n); n += 4;
            old_weapon_pos = BitConverter.ToInt32(data, n); n += 4;
            old_armor_pos = BitConverter.ToInt32(data, n); n += 4;
            old_ornament_pos = BitConverter.ToInt32(data, n); n += 4;
        }
    }
}
