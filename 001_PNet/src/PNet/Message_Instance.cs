// Messages: instances.
// Each body follows the order of the class's fields: little-endian numbers, fixed-width zero-padded
// UTF-8 strings, other strings and lists after a 16-bit count (or after the count field named before them).
using System;
using System.Collections.Generic;

namespace PNet {
    /// <summary>
    /// Defines the byte layout of the instance messages. Each request class with fields overrides
    /// Length and ToBytes. ToBytes allocates a buffer of Length() bytes, copies the pNetMessage
    /// base bytes to offset 0, then writes its own fields at a running offset n. Each response
    /// class with fields overrides FromBytes and reads its values from startIndex with the same
    /// kind of cursor, but does not report how many bytes it consumed. List fields are created
    /// empty with the object and only appended to, so a second FromBytes call on the same object
    /// adds to the entries already there.
    /// </summary>
    public class pNetMsgSpeedUpInstanceRequest : pNetMessage {
        /// <summary>
        /// Written as the only 4 bytes after the base bytes.
        /// </summary>
        public int instanceID;
        public pNetMsgSpeedUpInstanceRequest() { msgId = 13013; }
        /// <summary>
        /// Must equal the bytes ToBytes writes: base.Length() plus 4 for instanceID. Too small a
        /// value makes CopyTo throw; too large leaves zero bytes at the end.
        /// </summary>
        public override int Length() {
            return base.Length() + 4;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            // The body starts at base.Length(), so this relies on base.ToBytes() returning exactly
            // base.Length() bytes.
            base.ToBytes().CopyTo(data, n); n += base.Length();
            BitConverter.GetBytes(instanceID).CopyTo(data, n); n += 4;
            return data;
        }
    }

    public class pNetMsgSpeedUpInstanceResponse : pNetMessage {
        public byte result;
        public int credit_value;
        public int instanceID;
        public pNetMsgSpeedUpInstanceResponse() { msgId = 13014; }
        /// <summary>
        /// Reads 9 bytes from startIndex: a 1-byte result, then two 4-byte ints. The buffer length
        /// is not checked, so a short buffer makes the indexer or BitConverter throw.
        /// </summary>
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            result = data[n++];
            credit_value = BitConverter.ToInt32(data, n); n += 4;
            instanceID = BitConverter.ToInt32(data, n); n += 4;
        }
    }

    public class pNetMsgInstanceInfoRequest : pNetMessage {
        public pNetMsgInstanceInfoRequest() { msgId = 13175; }
    }

    public class pNetMsgInstanceInfoRespone : pNetMessage {
        /// <summary>
        /// Filled only by FromBytes, which appends; parsing twice into one object doubles the list.
        /// </summary>
        public List<InstanceInfo> instance_list = new List<InstanceInfo>();
        public pNetMsgInstanceInfoRespone() { msgId = 13176; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            // The count is signed 16-bit. A value with the top bit set reads as negative, and the
            // loop then runs zero times.
            short count_instance_list = BitConverter.ToInt16(data, n); n += 2;
            for (int i = 0; i < count_instance_list; i++) {
                InstanceInfo item = new InstanceInfo();
                // Each entry is 47 fixed bytes plus its three string lengths. For example,
                // nick_name 6 bytes, remarks 0 and boss_pic 10 give 63 bytes before the next
                // entry.
                item.id = BitConverter.ToInt32(data, n); n += 4;
                item.layer = BitConverter.ToInt16(data, n); n += 2;
                // Each string has its own 16-bit length just before it, and the cursor skips
                // exactly that many bytes after parsing, so the length counts bytes rather than
                // characters.
                short len_nick_name = BitConverter.ToInt16(data, n); n += 2;
                item.nick_name = Tools.ParseString(data, n, len_nick_name); n += len_nick_name;
                short len_remarks = BitConverter.ToInt16(data, n); n += 2;
                item.remarks = Tools.ParseString(data, n, len_remarks); n += len_remarks;
                short len_boss_pic = BitConverter.ToInt16(data, n); n += 2;
                item.boss_pic = Tools.ParseString(data, n, len_boss_pic); n += len_boss_pic;
                // status is one byte and level_limit after it is two, so every later offset in the
                // entry depends on these widths.
                item.status = data[n++];
                item.level_limit = BitConverter.ToInt16(data, n); n += 2;
                item.cd_time = BitConverter.ToInt32(data, n); n += 4;
                item.reward1 = BitConverter.ToInt32(data, n); n += 4;
                item.reward2 = BitConverter.ToInt32(data, n); n += 4;
                item.reward3 = BitConverter.ToInt32(data, n); n += 4;
                item.reward4 = BitConverter.ToInt32(data, n); n += 4;
                item.reward5 = BitConverter.ToInt32(data, n); n += 4;
                item.times_limit = BitConverter.ToInt32(data, n); n += 4;
                item.desc_id = BitConverter.ToInt32(data, n); n += 4;
                instance_list.Add(item);
            }
        }
    }

    public class pNetMsgInstanceDetialInfoRequest : pNetMessage {
        public pNetMsgInstanceDetialInfoRequest() { msgId = 13177; }
    }

    public class pNetMsgInstanceDetialInfoRespone : pNetMessage {
        public List<InstanceDetialInfo> detail_list = new List<InstanceDetialInfo>();
        public pNetMsgInstanceDetialInfoRespone() { msgId = 13178; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            // Each detail entry is a fixed 16 bytes (4 + 2 + 1 + 1 + 4 + 4), so three entries take
            // 2 + 48 bytes.
            short count_detail_list = BitConverter.ToInt16(data, n); n += 2;
            for (int i = 0; i < count_detail_list; i++) {
                InstanceDetialInfo item = new InstanceDetialInfo();
                item.id = BitConverter.ToInt32(data, n); n += 4;
                item.layer = BitConverter.ToInt16(data, n); n += 2;
                // cost_strength and is_boss are one byte each, read with the indexer rather than
                // BitConverter.
                item.cost_strength = data[n++];
                item.is_boss = data[n++];
                item.reward_gift = BitConverter.ToInt32(data, n); n += 4;
                item.reward_loot = BitConverter.ToInt32(data, n); n += 4;
                detail_list.Add(item);
            }
        }
    }

    public class pNetMsgUserInstanceInfoRequest : pNetMessage {
        public pNetMsgUserInstanceInfoRequest() { msgId = 13179; }
    }

    public class pNetMsgUserInstanceInfoRespone : pNetMessage {
        public List<UserInstanceInfo> user_instance_list = new List<UserInstanceInfo>();
        public pNetMsgUserInstanceInfoRespone() { msgId = 13180; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            // Each entry is 11 bytes: id 4, layer 2, cd_time 4, bPass 1.
            short count_user_instance_list = BitConverter.ToInt16(data, n); n += 2;
            for (int i = 0; i < count_user_instance_list; i++) {
                UserInstanceInfo item = new UserInstanceInfo();
                item.id = BitConverter.ToInt32(data, n); n += 4;
                item.layer = BitConverter.ToInt16(data, n); n += 2;
                item.cd_time = BitConverter.ToInt32(data, n); n += 4;
                item.bPass = data[n++];
                user_instance_list.Add(item);
            }
        }
    }

    public class pNetMsgInstanceSetBattleArrayRequest : pNetMessage {
        /// <summary>
        /// Written as the 16-bit count in front of the entries. The entries written and the buffer
        /// size come from battle_info_list, not from this field.
        /// </summary>
        public short list_count;
        public List<InstanceBattleArrayInfo> battle_info_list = new List<InstanceBattleArrayInfo>();
        public pNetMsgInstanceSetBattleArrayRequest() { msgId = 13181; }
        public override int Length() {
            // Each entry is 33 bytes: a 1-byte config_id, then eight 4-byte ints (five soldiers,
            // three magics). With 3 entries the body is 2 + 99 = 101 bytes after the base.
            return base.Length() + 2 + battle_info_list.Count * 33;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            BitConverter.GetBytes(list_count).CopyTo(data, n); n += 2;
            for (int i = 0; i < battle_info_list.Count; i++) {
                // config_id is stored as one raw byte, so the eight ints of the entry follow it
                // directly with no padding.
                data[n++] = battle_info_list[i].config_id;
                BitConverter.GetBytes(battle_info_list[i].user_soldier1).CopyTo(data, n); n += 4;
                BitConverter.GetBytes(battle_info_list[i].user_soldier2).CopyTo(data, n); n += 4;
                BitConverter.GetBytes(battle_info_list[i].user_soldier3).CopyTo(data, n); n += 4;
                BitConverter.GetBytes(battle_info_list[i].user_soldier4).CopyTo(data, n); n += 4;
                BitConverter.GetBytes(battle_info_list[i].user_soldier5).CopyTo(data, n); n += 4;
                BitConverter.GetBytes(battle_info_list[i].magic1).CopyTo(data, n); n += 4;
                BitConverter.GetBytes(battle_info_list[i].magic2).CopyTo(data, n); n += 4;
                BitConverter.GetBytes(battle_info_list[i].magic3).CopyTo(data, n); n += 4;
            }
            return data;
        }
    }

    public class pNetMsgInstanceSetBattleArrayRespone : pNetMessage {
        public byte result;
        public pNetMsgInstanceSetBattleArrayRespone() { msgId = 13182; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            result = data[n++];
        }
    }

    public class pNetMsgInstanceStartRequest : pNetMessage {
        public int id;
        public short layer;
        public pNetMsgInstanceStartRequest() { msgId = 13183; }
        public override int Length() {
            // Body is id (4 bytes), then layer (2 bytes).
            return base.Length() + 4 + 2;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            BitConverter.GetBytes(id).CopyTo(data, n); n += 4;
            BitConverter.GetBytes(layer).CopyTo(data, n); n += 2;
            return data;
        }
    }

    public class pNetMsgInstanceStartRespone : pNetMessage {
        /// <summary>
        /// Unlike most result fields in this file, this one is a 4-byte int, so id starts 4 bytes
        /// in.
        /// </summary>
        public int result;
        public int id;
        public short layer;
        public int strength;
        public int times_limit;
        public pNetMsgInstanceStartRespone() { msgId = 13184; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            // Body is 18 bytes: result 4, id 4, layer 2, strength 4, times_limit 4.
            result = BitConverter.ToInt32(data, n); n += 4;
            id = BitConverter.ToInt32(data, n); n += 4;
            layer = BitConverter.ToInt16(data, n); n += 2;
            strength = BitConverter.ToInt32(data, n); n += 4;
            times_limit = BitConverter.ToInt32(data, n); n += 4;
        }
    }

    public class pNetMsgInstanceResultRequest : pNetMessage {
        public int id;
        public short layer;
        public byte result;
        public pNetMsgInstanceResultRequest() { msgId = 13185; }
        public override int Length() {
            // 7 body bytes: id 4, layer 2, result 1.
            return base.Length() + 4 + 2 + 1;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            BitConverter.GetBytes(id).CopyTo(data, n); n += 4;
            BitConverter.GetBytes(layer).CopyTo(data, n); n += 2;
            // result is the last byte of the buffer.
            data[n++] = result;
            return data;
        }
    }

    public class pNetMsgInstanceResultRespone : pNetMessage {
        public int result;
        /// <summary>
        /// Created with the message and filled in place by FromBytes, so it is not null after
        /// construction.
        /// </summary>
        public UserInstanceInfo user_info = new UserInstanceInfo();
        public List<Reward_info> reward_list = new List<Reward_info>();
        public pNetMsgInstanceResultRespone() { msgId = 13186; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            // The 4-byte result is followed by an 11-byte user record in the same layout as the
            // entries of pNetMsgUserInstanceInfoRespone, then by the reward list.
            result = BitConverter.ToInt32(data, n); n += 4;
            user_info.id = BitConverter.ToInt32(data, n); n += 4;
            user_info.layer = BitConverter.ToInt16(data, n); n += 2;
            user_info.cd_time = BitConverter.ToInt32(data, n); n += 4;
            user_info.bPass = data[n++];
            // The count sits at startIndex + 15. Each reward is 22 bytes, so two rewards take 2 +
            // 44 bytes.
            short count_reward_list = BitConverter.ToInt16(data, n); n += 2;
            for (int i = 0; i < count_reward_list; i++) {
                Reward_info item = new Reward_info();
                // The type takes 2 bytes, read as a signed 16-bit value and cast to PRODUCT_TYPE.
                // A value with no named member is kept as it is.
                item.obj_type = (PRODUCT_TYPE)BitConverter.ToInt16(data, n); n += 2;
                item.Obj_id = BitConverter.ToInt32(data, n); n += 4;
                item.obj_value = BitConverter.ToInt32(data, n); n += 4;
                item.Position = BitConverter.ToInt32(data, n); n += 4;
                // Expire_time is read unsigned, unlike the other 4-byte fields of the entry.
                item.Expire_time = BitConverter.ToUInt32(data, n); n += 4;
                item.Item_type = BitConverter.ToInt32(data, n); n += 4;
                reward_list.Add(item);
            }
        }
    }

    /// <summary>
    /// Same 4-byte body as pNetMsgSpeedUpInstanceRequest; only msgId differs.
    /// </summary>
    public class pNetMsgResetInstanceTimesRequest : pNetMessage {
        public int instanceID;
        public pNetMsgResetInstanceTimesRequest() { msgId = 13219; }
        public override int Length() {
            return base.Length() + 4;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            BitConverter.GetBytes(instanceID).CopyTo(data, n); n += 4;
            return data;
        }
    }

    public class pNetMsgResetInstanceTimesResponse : pNetMessage {
        public byte result;
        public int credit_value;
        public int instanceID;
        public int times;
        public int clear_times;
        public pNetMsgResetInstanceTimesResponse() { msgId = 13220; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            // Body is 17 bytes: a 1-byte result, then four 4-byte ints.
            result = data[n++];
            credit_value = BitConverter.ToInt32(data, n); n += 4;
            instanceID = BitConverter.ToInt32(data, n); n += 4;
            times = BitConverter.ToInt32(data, n); n += 4;
            clear_times = BitConverter.ToInt32(data, n); n += 4;
        }
    }

    public class pNetMsgInstanceFramResultRequest : pNetMessage {
        public int instance_id;
        public pNetMsgInstanceFramResultRequest() { msgId = 13271; }
        public override int Length() {
            return base.Length() + 4;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            BitConverter.GetBytes(instance_id).CopyTo(data, n); n += 4;
            return data;
        }
    }

    public class pNetMsgInstanceFramResultRespone : pNetMessage {
        public byte result;
        public UserInstanceInfo user_info = new UserInstanceInfo();
        public int times_limit;
        public List<Reward_info> reward_list = new List<Reward_info>();
        public pNetMsgInstanceFramResultRespone() { msgId = 13272; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            // Same shape as pNetMsgInstanceResultRespone, except that result is one byte here and
            // a 4-byte times_limit sits between the user record and the reward count.
            result = data[n++];
            user_info.id = BitConverter.ToInt32(data, n); n += 4;
            user_info.layer = BitConverter.ToInt16(data, n); n += 2;
            user_info.cd_time = BitConverter.ToInt32(data, n); n += 4;
            user_info.bPass = data[n++];
            times_limit = BitConverter.ToInt32(data, n); n += 4;
            // The reward count sits at startIndex + 16: result 1, user record 11, times_limit 4.
            short count_reward_list = BitConverter.ToInt16(data, n); n += 2;
            for (int i = 0; i < count_reward_list; i++) {
                Reward_info item = new Reward_info();
                item.obj_type = (PRODUCT_TYPE)BitConverter.ToInt16(data, n); n += 2;
                item.Obj_id = BitConverter.ToInt32(data, n); n += 4;
                item.obj_value = BitConverter.ToInt32(data, n); n += 4;
                item.Position = BitConverter.ToInt32(data, n); n += 4;
                item.Expire_time = BitConverter.ToUInt32(data, n); n += 4;
                item.Item_type = BitConverter.ToInt32(data, n); n += 4;
                reward_list.Add(item);
            }
        }
    }

    /// <summary>
    /// Same 4-byte body as pNetMsgInstanceFramResultRequest; only msgId differs.
    /// </summary>
    public class pNetMsgInstanceFramInfoRequest : pNetMessage {
        public int instance_id;
        public pNetMsgInstanceFramInfoRequest() { msgId = 13273; }
        public override int Length() {
            return base.Length() + 4;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            BitConverter.GetBytes(instance_id).CopyTo(data, n); n += 4;
            return data;
        }
    }

    public class pNetMsgInstanceFramInfoRespone : pNetMessage {
        public byte result;
        public int cost_strength;
        public int cost_credit;
        public pNetMsgInstanceFramInfoRespone() { msgId = 13274; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            // 9 body bytes: a 1-byte result, then two 4-byte costs.
            result = data[n++];
            cost_strength = BitConverter.ToInt32(data, n); n += 4;
            cost_credit = BitConverter.ToInt32(data, n); n += 4;
        }
    }
}
