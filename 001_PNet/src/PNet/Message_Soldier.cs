// Messages: soldiers, skills, stones, magic and battle configurations.
// Each body follows the order of the class's fields: little-endian numbers, fixed-width zero-padded
// UTF-8 strings, other strings and lists after a 16-bit count (or after the count field named before them).
using System;
using System.Collections.Generic;
using System.Text;

namespace PNet {
    /// <summary>
    /// Messages 10029 to 10032 add no fields, so they consist only of what pNetMessage itself
    /// holds.
    /// </summary>
    public class pNetMsgSuccessRateRequest : pNetMessage {
        public pNetMsgSuccessRateRequest() { msgId = 10029; }
    }

    public class pNetMsgSuccessRateRespone : pNetMessage {
        public pNetMsgSuccessRateRespone() { msgId = 10030; }
    }

    public class pNetMsgCooldownTimeRequest : pNetMessage {
        public pNetMsgCooldownTimeRequest() { msgId = 10031; }
    }

    public class pNetMsgCooldownTimeRespone : pNetMessage {
        public pNetMsgCooldownTimeRespone() { msgId = 10032; }
    }

    public class pNetMsgSoldierTrainRequest : pNetMessage {
        public int solider1_id;
        public int credits;
        public int gold;
        public pNetMsgSoldierTrainRequest() { msgId = 10033; }
        /// <summary>
        /// A 12-byte body holding the soldier id, credits and gold, 4 bytes each in that order.
        /// </summary>
        public override int Length() {
            return base.Length() + 4 + 4 + 4;
        }
        /// <summary>
        /// As in every request in these files, n starts right after the base bytes and each write
        /// advances it by the field's width. The widths added in Length() must sum to the same
        /// total, or CopyTo throws on overflow or trailing zero bytes are sent.
        /// </summary>
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            BitConverter.GetBytes(solider1_id).CopyTo(data, n); n += 4;
            BitConverter.GetBytes(credits).CopyTo(data, n); n += 4;
            BitConverter.GetBytes(gold).CopyTo(data, n); n += 4;
            return data;
        }
    }

    /// <summary>
    /// Adds no fields; only the msgId 10034 marks the reply.
    /// </summary>
    public class pNetMsgSoldierTrainRespone : pNetMessage {
        public pNetMsgSoldierTrainRespone() { msgId = 10034; }
    }

    public class pNetMsgSkillResetRequest : pNetMessage {
        public int iUserSoldierID;
        public byte bSkillIndex;
        public pNetMsgSkillResetRequest() { msgId = 10035; }
        /// <summary>
        /// A 5-byte body: a 4-byte soldier id and a 1-byte skill index.
        /// </summary>
        public override int Length() {
            return base.Length() + 4 + 1;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            BitConverter.GetBytes(iUserSoldierID).CopyTo(data, n); n += 4;
            data[n++] = bSkillIndex;
            return data;
        }
    }

    public class pNetMsgSkillResetRespone : pNetMessage {
        public byte result;
        public int iUserSoldierID;
        public byte bSkillIndex;
        public pNetMsgSkillResetRespone() { msgId = 10036; }
        /// <summary>
        /// Reads 6 bytes: the result, then the soldier id and skill index in the request's order.
        /// </summary>
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            result = data[n++];
            iUserSoldierID = BitConverter.ToInt32(data, n); n += 4;
            bSkillIndex = data[n++];
        }
    }

    public class pNetMsgReduceCooldownTimeRequest : pNetMessage {
        public int cost;
        public short time;
        public pNetMsgReduceCooldownTimeRequest() { msgId = 10037; }
        /// <summary>
        /// A 6-byte body: a 32-bit cost followed by a 16-bit time.
        /// </summary>
        public override int Length() {
            return base.Length() + 4 + 2;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            BitConverter.GetBytes(cost).CopyTo(data, n); n += 4;
            BitConverter.GetBytes(time).CopyTo(data, n); n += 2;
            return data;
        }
    }

    public class pNetMsgReduceCooldownTimeRespone : pNetMessage {
        public pNetMsgReduceCooldownTimeRespone() { msgId = 10038; }
    }

    public class pNetMsgMarkSoldierRespone : pNetMessage {
        public byte result;
        public pNetMsgMarkSoldierRespone() { msgId = 10095; }
        /// <summary>
        /// The whole body is one result byte.
        /// </summary>
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            result = data[n++];
        }
    }

    public class pNetMsgSoldierSkillUpgradeRequest : pNetMessage {
        public int user_soldier_id;
        public int skill_id;
        public int trainerType;
        public int trainerID;
        public pNetMsgSoldierSkillUpgradeRequest() { msgId = 10301; }
        /// <summary>
        /// A 16-byte body of four 32-bit ints: soldier id, skill id, trainer type and trainer id.
        /// </summary>
        public override int Length() {
            return base.Length() + 4 + 4 + 4 + 4;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            BitConverter.GetBytes(user_soldier_id).CopyTo(data, n); n += 4;
            BitConverter.GetBytes(skill_id).CopyTo(data, n); n += 4;
            BitConverter.GetBytes(trainerType).CopyTo(data, n); n += 4;
            BitConverter.GetBytes(trainerID).CopyTo(data, n); n += 4;
            return data;
        }
    }

    public class pNetMsgSoldierSkillUpgradeRespone : pNetMessage {
        public byte result;
        public int user_soldier_id;
        public int skillId;
        public pNetMsgSoldierSkillUpgradeRespone() { msgId = 10302; }
        /// <summary>
        /// Reads 9 bytes: the result, then the soldier id and skill id, 4 bytes each.
        /// </summary>
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            result = data[n++];
            user_soldier_id = BitConverter.ToInt32(data, n); n += 4;
            skillId = BitConverter.ToInt32(data, n); n += 4;
        }
    }

    public class pNetMsgSoldierUpgradeRequest : pNetMessage {
        public int TargetSoldierId;
        public List<int> EatSoliders = new List<int>();
        public pNetMsgSoldierUpgradeRequest() { msgId = 10303; }
        /// <summary>
        /// Length grows with EatSoliders: 4 + 2 + 4 per id, so 3 ids give an 18-byte body. ToBytes
        /// calls Length() to size its array, so the list must not change between the two.
        /// </summary>
        public override int Length() {
            return base.Length() + 4 + 2 + EatSoliders.Count * 4;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            BitConverter.GetBytes(TargetSoldierId).CopyTo(data, n); n += 4;
            // The count is written as (short)EatSoliders.Count, so the list must stay within 32767
            // ids for the count to match the ids that follow it.
            BitConverter.GetBytes((short)EatSoliders.Count).CopyTo(data, n); n += 2;
            for (int i = 0; i < EatSoliders.Count; i++) {
                BitConverter.GetBytes(EatSoliders[i]).CopyTo(data, n); n += 4;
            }
            return data;
        }
    }

    public class pNetMsgSoldierUpgradeRespone : pNetMessage {
        public byte result;
        public int user_soldier_id;
        public short soldier_level;
        public int exp;
        public List<int> EatList = new List<int>();
        public pNetMsgSoldierUpgradeRespone() { msgId = 10304; }
        /// <summary>
        /// Reads 11 fixed bytes (result, soldier id, 16-bit level, 32-bit exp), then a 16-bit count
        /// of 32-bit ids. Two ids make 11 + 2 + 8 = 21 bytes. EatList is appended to, so it must be
        /// empty beforehand for it to hold only this reply's ids.
        /// </summary>
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            result = data[n++];
            user_soldier_id = BitConverter.ToInt32(data, n); n += 4;
            soldier_level = BitConverter.ToInt16(data, n); n += 2;
            exp = BitConverter.ToInt32(data, n); n += 4;
            short count_EatList = BitConverter.ToInt16(data, n); n += 2;
            for (int i = 0; i < count_EatList; i++) {
                EatList.Add(BitConverter.ToInt32(data, n)); n += 4;
            }
        }
    }

    public class pNetMsgSoldierinfoRequest : pNetMessage {
        public pNetMsgSoldierinfoRequest() { msgId = 10305; }
    }

    public class pNetMsgSoldierinfoRespone : pNetMessage {
        public List<SoldierBaseInfo> soldier_list = new List<SoldierBaseInfo>();
        public pNetMsgSoldierinfoRespone() { msgId = 10306; }
        /// <summary>
        /// Each SoldierBaseInfo takes 56 bytes: thirteen 32-bit fields, one 16-bit level and two
        /// single bytes (state and flag), in the order below. pNetMsgQueryChatSoldierResponse reads
        /// the same layout for one soldier, so any change here must be repeated there.
        /// </summary>
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            short count_soldier_list = BitConverter.ToInt16(data, n); n += 2;
            for (int i = 0; i < count_soldier_list; i++) {
                SoldierBaseInfo item = new SoldierBaseInfo();
                item.user_soldier_id = BitConverter.ToInt32(data, n); n += 4;
                item.soldier_id = BitConverter.ToInt32(data, n); n += 4;
                item.SoldierLevel = BitConverter.ToInt16(data, n); n += 2;
                item.skill1_lv = BitConverter.ToInt32(data, n); n += 4;
                item.skill2_lv = BitConverter.ToInt32(data, n); n += 4;
                item.soldier_stone_1 = BitConverter.ToInt32(data, n); n += 4;
                item.soldier_stone_2 = BitConverter.ToInt32(data, n); n += 4;
                item.soldier_stone_3 = BitConverter.ToInt32(data, n); n += 4;
                item.soldier_stone_4 = BitConverter.ToInt32(data, n); n += 4;
                item.Exp = BitConverter.ToInt32(data, n); n += 4;
                // The byte is cast straight to SOLDIER_STATE; a value with no named member is kept
                // as it is, not rejected.
                item.soldier_state = (SOLDIER_STATE)data[n++];
                item.train_position = BitConverter.ToInt32(data, n); n += 4;
                // soldier_flag is a single raw byte between two 32-bit fields, so it moves n by
                // one.
                item.soldier_flag = data[n++];
                item.weaponuId = BitConverter.ToInt32(data, n); n += 4;
                item.armoruId = BitConverter.ToInt32(data, n); n += 4;
                item.ornamentuId = BitConverter.ToInt32(data, n); n += 4;
                soldier_list.Add(item);
            }
        }
    }

    public class pNetMsgSoldierEvolutionRequest : pNetMessage {
        public int user_soldier_id;
        public List<int> UsedSoldiers = new List<int>();
        public pNetMsgSoldierEvolutionRequest() { msgId = 13167; }
        public override int Length() {
            // Sized the same way as the upgrade request: 4 + 2 + 4 per used id, so 2 ids give a
            // 14-byte body. The count is also cast to short, so the list must stay within 32767
            // ids.
            return base.Length() + 4 + 2 + UsedSoldiers.Count * 4;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            BitConverter.GetBytes(user_soldier_id).CopyTo(data, n); n += 4;
            BitConverter.GetBytes((short)UsedSoldiers.Count).CopyTo(data, n); n += 2;
            for (int i = 0; i < UsedSoldiers.Count; i++) {
                BitConverter.GetBytes(UsedSoldiers[i]).CopyTo(data, n); n += 4;
            }
            return data;
        }
    }

    public class pNetMsgSoldierEvolutionRespone : pNetMessage {
        public byte result;
        public int user_soldier_id;
        public int soldier_id;
        public int skill1lv;
        public int skill2lv;
        public int weaponuId;
        public int armoruId;
        public int ornamentuId;
        public short soldier_lv;
        public int exp;
        public int old_user_soldier_id;
        public List<int> UsedSoldiers = new List<int>();
        public pNetMsgSoldierEvolutionRespone() { msgId = 13168; }
        /// <summary>
        /// Reads 41 bytes before the ids: the result, seven 32-bit fields, a 16-bit level, exp,
        /// old_user_soldier_id and the 16-bit count. One id makes 45 bytes. Unlike the soldier
        /// list, skill levels come straight after soldier_id and the level comes after the
        /// equipment ids.
        /// </summary>
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            result = data[n++];
            user_soldier_id = BitConverter.ToInt32(data, n); n += 4;
            soldier_id = BitConverter.ToInt32(data, n); n += 4;
            skill1lv = BitConverter.ToInt32(data, n); n += 4;
            skill2lv = BitConverter.ToInt32(data, n); n += 4;
            weaponuId = BitConverter.ToInt32(data, n); n += 4;
            armoruId = BitConverter.ToInt32(data, n); n += 4;
            ornamentuId = BitConverter.ToInt32(data, n); n += 4;
            soldier_lv = BitConverter.ToInt16(data, n); n += 2;
            exp = BitConverter.ToInt32(data, n); n += 4;
            // old_user_soldier_id comes between exp and the used-soldier count, so it must be read
            // here for the count to be found.
            old_user_soldier_id = BitConverter.ToInt32(data, n); n += 4;
            short count_UsedSoldiers = BitConverter.ToInt16(data, n); n += 2;
            for (int i = 0; i < count_UsedSoldiers; i++) {
                UsedSoldiers.Add(BitConverter.ToInt32(data, n)); n += 4;
            }
        }
    }

    public class pNetMsgSoldierImmoRequest : pNetMessage {
        public int user_soldier_id;
        public pNetMsgSoldierImmoRequest() { msgId = 13171; }
        /// <summary>
        /// The body is just the 4-byte user_soldier_id.
        /// </summary>
        public override int Length() {
            return base.Length() + 4;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            BitConverter.GetBytes(user_soldier_id).CopyTo(data, n); n += 4;
            return data;
        }
    }

    public class pNetMsgSoldierImmoRespone : pNetMessage {
        public byte result;
        public int user_soldier_id;
        public List<GameRewardInfo> reward_list = new List<GameRewardInfo>();
        public pNetMsgSoldierImmoRespone() { msgId = 13172; }
        /// <summary>
        /// Reads 7 bytes (result, soldier id, 16-bit count), then 22 bytes per reward (2 + 4 × 5).
        /// Three rewards read 7 + 66 = 73 bytes.
        /// </summary>
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            result = data[n++];
            user_soldier_id = BitConverter.ToInt32(data, n); n += 4;
            short count_reward_list = BitConverter.ToInt16(data, n); n += 2;
            for (int i = 0; i < count_reward_list; i++) {
                GameRewardInfo item = new GameRewardInfo();
                // reward_type takes 2 bytes here, while pNetMsgGiftUpgradeRespone reads its
                // PRODUCT_TYPE from a single byte.
                item.reward_type = (PRODUCT_TYPE)BitConverter.ToInt16(data, n); n += 2;
                item.reward_id = BitConverter.ToInt32(data, n); n += 4;
                item.reward_count = BitConverter.ToInt32(data, n); n += 4;
                item.item_pos = BitConverter.ToInt32(data, n); n += 4;
                // item_expire_time is the only unsigned field in these files, read with ToUInt32
                // so that values above int.MaxValue stay positive.
                item.item_expire_time = BitConverter.ToUInt32(data, n); n += 4;
                item.item_type = BitConverter.ToInt32(data, n); n += 4;
                reward_list.Add(item);
            }
        }
    }

    public class pNetMsgUnsealTotemRequest : pNetMessage {
        public int soldierID;
        public short costType;
        public pNetMsgUnsealTotemRequest() { msgId = 13067; }
        /// <summary>
        /// A 6-byte body: a 4-byte soldier id, then a 16-bit cost type.
        /// </summary>
        public override int Length() {
            return base.Length() + 4 + 2;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            BitConverter.GetBytes(soldierID).CopyTo(data, n); n += 4;
            BitConverter.GetBytes(costType).CopyTo(data, n); n += 2;
            return data;
        }
    }

    public class pNetMsgUnsealTotemRespone : pNetMessage {
        public byte result;
        public int soldierID;
        public pNetMsgUnsealTotemRespone() { msgId = 13068; }
        /// <summary>
        /// Reads 5 bytes: the result byte and the soldier id.
        /// </summary>
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            result = data[n++];
            soldierID = BitConverter.ToInt32(data, n); n += 4;
        }
    }

    public class pNetMsgStoneFixRequest : pNetMessage {
        public int user_soldier_id;
        public int stone_id_1;
        public int stone_id_2;
        public int stone_id_3;
        public int stone_id_4;
        public pNetMsgStoneFixRequest() { msgId = 10333; }
        /// <summary>
        /// A 20-byte body: the soldier id, then the four stone ids in slot order 1 to 4.
        /// </summary>
        public override int Length() {
            return base.Length() + 4 + 4 + 4 + 4 + 4;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            BitConverter.GetBytes(user_soldier_id).CopyTo(data, n); n += 4;
            BitConverter.GetBytes(stone_id_1).CopyTo(data, n); n += 4;
            BitConverter.GetBytes(stone_id_2).CopyTo(data, n); n += 4;
            BitConverter.GetBytes(stone_id_3).CopyTo(data, n); n += 4;
            BitConverter.GetBytes(stone_id_4).CopyTo(data, n); n += 4;
            return data;
        }
    }

    public class pNetMsgStoneFixRespone : pNetMessage {
        public byte result;
        public int user_soldier_id;
        public int stone_id_1;
        public int stone_id_2;
        public int stone_id_3;
        public int stone_id_4;
        public pNetMsgStoneFixRespone() { msgId = 10334; }
        /// <summary>
        /// Reads 21 bytes: the result, then the same five ints in the request's order.
        /// </summary>
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            result = data[n++];
            user_soldier_id = BitConverter.ToInt32(data, n); n += 4;
            stone_id_1 = BitConverter.ToInt32(data, n); n += 4;
            stone_id_2 = BitConverter.ToInt32(data, n); n += 4;
            stone_id_3 = BitConverter.ToInt32(data, n); n += 4;
            stone_id_4 = BitConverter.ToInt32(data, n); n += 4;
        }
    }

    public class pNetMsgStoneUpgradeRequest : pNetMessage {
        public int stone_id;
        public short money_type;
        public int money_value_cost;
        public pNetMsgStoneUpgradeRequest() { msgId = 10335; }
        /// <summary>
        /// A 10-byte body: the stone id, a 16-bit money type and a 32-bit cost, in that order.
        /// </summary>
        public override int Length() {
            return base.Length() + 4 + 2 + 4;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            BitConverter.GetBytes(stone_id).CopyTo(data, n); n += 4;
            BitConverter.GetBytes(money_type).CopyTo(data, n); n += 2;
            BitConverter.GetBytes(money_value_cost).CopyTo(data, n); n += 4;
            return data;
        }
    }

    public class pNetMsgStoneUpgradeRespone : pNetMessage {
        public byte result;
        public int stone_id;
        public short money_type;
        public int money_value;
        public pNetMsgStoneUpgradeRespone() { msgId = 10336; }
        /// <summary>
        /// Reads 11 bytes: the result, stone id, 16-bit money type and 32-bit money value.
        /// </summary>
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            result = data[n++];
            stone_id = BitConverter.ToInt32(data, n); n += 4;
            money_type = BitConverter.ToInt16(data, n); n += 2;
            money_value = BitConverter.ToInt32(data, n); n += 4;
        }
    }

    public class pNetMsgStoneListRequest : pNetMessage {
        public pNetMsgStoneListRequest() { msgId = 10337; }
    }

    public class pNetMsgStoneListRespone : pNetMessage {
        public List<PlayerStoneInfo> stone_list = new List<PlayerStoneInfo>();
        public pNetMsgStoneListRespone() { msgId = 10338; }
        /// <summary>
        /// Each stone entry is 8 bytes, an id and a count; a list of 4 stones reads 2 + 32 = 34
        /// bytes.
        /// </summary>
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            short count_stone_list = BitConverter.ToInt16(data, n); n += 2;
            for (int i = 0; i < count_stone_list; i++) {
                PlayerStoneInfo item = new PlayerStoneInfo();
                item.id = BitConverter.ToInt32(data, n); n += 4;
                item.count = BitConverter.ToInt32(data, n); n += 4;
                stone_list.Add(item);
            }
        }
    }

    public class pNetMsgGiftUpgradeRequest : pNetMessage {
        public int magicID;
        public pNetMsgGiftUpgradeRequest() { msgId = 10361; }
        /// <summary>
        /// The body is just the 4-byte magicID.
        /// </summary>
        public override int Length() {
            return base.Length() + 4;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            BitConverter.GetBytes(magicID).CopyTo(data, n); n += 4;
            return data;
        }
    }

    public class pNetMsgGiftUpgradeRespone : pNetMessage {
        public byte result;
        public int magicID;
        public int level;
        /// <summary>
        /// UNKNOWN holds only until FromBytes runs, which always overwrites it.
        /// </summary>
        public PRODUCT_TYPE money_type = PRODUCT_TYPE.UNKNOWN;
        public int money_value;
        public pNetMsgGiftUpgradeRespone() { msgId = 10362; }
        /// <summary>
        /// Reads 14 bytes: the result, magicID, level, one money-type byte and money_value.
        /// </summary>
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            result = data[n++];
            magicID = BitConverter.ToInt32(data, n); n += 4;
            level = BitConverter.ToInt32(data, n); n += 4;
            // Only one byte is read for the type, so only PRODUCT_TYPE values 0 to 255 can come
            // through this reply.
            money_type = (PRODUCT_TYPE)data[n++];
            money_value = BitConverter.ToInt32(data, n); n += 4;
        }
    }

    public class pNetMsgGiftListRequest : pNetMessage {
        public pNetMsgGiftListRequest() { msgId = 10363; }
    }

    public class pNetMsgGiftListRespone : pNetMessage {
        public List<PlayerGiftInfo> gift_list = new List<PlayerGiftInfo>();
        public pNetMsgGiftListRespone() { msgId = 10364; }
        /// <summary>
        /// Each gift entry is 9 bytes. Any nonzero is_learned byte reads as true.
        /// </summary>
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            short count_gift_list = BitConverter.ToInt16(data, n); n += 2;
            for (int i = 0; i < count_gift_list; i++) {
                PlayerGiftInfo item = new PlayerGiftInfo();
                item.id = BitConverter.ToInt32(data, n); n += 4;
                item.level = BitConverter.ToInt32(data, n); n += 4;
                item.is_learned = data[n++] != 0;
                gift_list.Add(item);
            }
        }
    }

    public class pNetMsgMagicUnlockRequest : pNetMessage {
        public int magicID;
        public pNetMsgMagicUnlockRequest() { msgId = 10365; }
        /// <summary>
        /// The body is just the 4-byte magicID.
        /// </summary>
        public override int Length() {
            return base.Length() + 4;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            BitConverter.GetBytes(magicID).CopyTo(data, n); n += 4;
            return data;
        }
    }

    public class pNetMsgMagicUnlockRespone : pNetMessage {
        public byte result;
        public int magicID;
        public pNetMsgMagicUnlockRespone() { msgId = 10366; }
        /// <summary>
        /// Reads 5 bytes: the result byte and the magicID.
        /// </summary>
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            result = data[n++];
            magicID = BitConverter.ToInt32(data, n); n += 4;
        }
    }

    public class pNetMsgGetBattleConfRequest : pNetMessage {
        public pNetMsgGetBattleConfRequest() { msgId = 13001; }
    }

    public class pNetMsgGetBattleConfResponse : pNetMessage {
        /// <summary>
        /// Unlike the other lists, the count is kept in a public field. It holds the value read
        /// even when that value is negative, in which case no confs are added.
        /// </summary>
        public short conf_count;
        public List<BattleConf> conf_list = new List<BattleConf>();
        public int default_conf_id;
        public int offline_defense_id;
        public pNetMsgGetBattleConfResponse() { msgId = 13002; }
        /// <summary>
        /// Reads a 2-byte count and 108 bytes per conf (4-byte id, 20-byte name, twenty-one 32-bit
        /// ids), then default_conf_id and offline_defense_id after the list. Two confs read 2 + 216
        /// + 8 = 226 bytes. The two trailing ids can only be located by reading every conf first.
        /// </summary>
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            conf_count = BitConverter.ToInt16(data, n); n += 2;
            for (int i = 0; i < conf_count; i++) {
                BattleConf item = new BattleConf();
                item.conf_id = BitConverter.ToInt32(data, n); n += 4;
                item.conf_name = Tools.ParseString(data, n, 20); n += 20;
                item.user_soldier_id_1 = BitConverter.ToInt32(data, n); n += 4;
                item.user_soldier_id_2 = BitConverter.ToInt32(data, n); n += 4;
                item.user_soldier_id_3 = BitConverter.ToInt32(data, n); n += 4;
                item.user_soldier_id_4 = BitConverter.ToInt32(data, n); n += 4;
                item.user_soldier_id_5 = BitConverter.ToInt32(data, n); n += 4;
                item.jineng1 = BitConverter.ToInt32(data, n); n += 4;
                item.jineng2 = BitConverter.ToInt32(data, n); n += 4;
                item.jineng3 = BitConverter.ToInt32(data, n); n += 4;
                item.item1 = BitConverter.ToInt32(data, n); n += 4;
                item.item2 = BitConverter.ToInt32(data, n); n += 4;
                item.item3 = BitConverter.ToInt32(data, n); n += 4;
                item.dangci1 = BitConverter.ToInt32(data, n); n += 4;
                item.dangci2 = BitConverter.ToInt32(data, n); n += 4;
                item.dangci3 = BitConverter.ToInt32(data, n); n += 4;
                item.dangci4 = BitConverter.ToInt32(data, n); n += 4;
                item.dangci5 = BitConverter.ToInt32(data, n); n += 4;
                item.soldierID1 = BitConverter.ToInt32(data, n); n += 4;
                item.soldierID2 = BitConverter.ToInt32(data, n); n += 4;
                item.soldierID3 = BitConverter.ToInt32(data, n); n += 4;
                item.soldierID4 = BitConverter.ToInt32(data, n); n += 4;
                item.soldierID5 = BitConverter.ToInt32(data, n); n += 4;
                conf_list.Add(item);
            }
            // Read after the loop, at whatever offset the last conf left n.
            default_conf_id = BitConverter.ToInt32(data, n); n += 4;
            offline_defense_id = BitConverter.ToInt32(data, n); n += 4;
        }
    }

    public class pNetMsgSetBattleConfRequest : pNetMessage {
        public BattleConf conf = new BattleConf();
        public bool is_default_conf;
        public bool is_offline_defense_conf;
        public pNetMsgSetBattleConfRequest() { msgId = 10421; }
        public override int Length() {
            // 108 is one BattleConf in the layout pNetMsgGetBattleConfResponse reads (4 + 20 + 21
            // × 4), plus one byte for each flag, for a 110-byte body.
            return base.Length() + 108 + 1 + 1;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            BitConverter.GetBytes(conf.conf_id).CopyTo(data, n); n += 4;
            // Encoding.UTF8.GetBytes throws ArgumentNullException for a null string, so conf_name
            // must be set before ToBytes is called.
            byte[] b_conf_conf_name = Encoding.UTF8.GetBytes(conf.conf_name);
            // The name slot always moves n by 20. A shorter name leaves the rest as the zeros a
            // new byte array starts with, and a longer one keeps only its first 20 bytes. For
            // example, "Team A" fills 6 bytes and leaves 14 zeros.
            Array.Copy(b_conf_conf_name, 0, data, n, Math.Min(20, b_conf_conf_name.Length)); n += 20;
            BitConverter.GetBytes(conf.user_soldier_id_1).CopyTo(data, n); n += 4;
            BitConverter.GetBytes(conf.user_soldier_id_2).CopyTo(data, n); n += 4;
            BitConverter.GetBytes(conf.user_soldier_id_3).CopyTo(data, n); n += 4;
            BitConverter.GetBytes(conf.user_soldier_id_4).CopyTo(data, n); n += 4;
            BitConverter.GetBytes(conf.user_soldier_id_5).CopyTo(data, n); n += 4;
            BitConverter.GetBytes(conf.jineng1).CopyTo(data, n); n += 4;
            BitConverter.GetBytes(conf.jineng2).CopyTo(data, n); n += 4;
            BitConverter.GetBytes(conf.jineng3).CopyTo(data, n); n += 4;
            BitConverter.GetBytes(conf.item1).CopyTo(data, n); n += 4;
            BitConverter.GetBytes(conf.item2).CopyTo(data, n); n += 4;
            BitConverter.GetBytes(conf.item3).CopyTo(data, n); n += 4;
            BitConverter.GetBytes(conf.dangci1).CopyTo(data, n); n += 4;
            BitConverter.GetBytes(conf.dangci2).CopyTo(data, n); n += 4;
            BitConverter.GetBytes(conf.dangci3).CopyTo(data, n); n += 4;
            BitConverter.GetBytes(conf.dangci4).CopyTo(data, n); n += 4;
            BitConverter.GetBytes(conf.dangci5).CopyTo(data, n); n += 4;
            BitConverter.GetBytes(conf.soldierID1).CopyTo(data, n); n += 4;
            BitConverter.GetBytes(conf.soldierID2).CopyTo(data, n); n += 4;
            BitConverter.GetBytes(conf.soldierID3).CopyTo(data, n); n += 4;
            BitConverter.GetBytes(conf.soldierID4).CopyTo(data, n); n += 4;
            BitConverter.GetBytes(conf.soldierID5).CopyTo(data, n); n += 4;
            // The flags go last as bytes 1 or 0; the response reads them before the conf instead.
            data[n++] = (byte)(is_default_conf ? 1 : 0);
            data[n++] = (byte)(is_offline_defense_conf ? 1 : 0);
            return data;
        }
    }

    public class pNetMsgSetBattleConfRespone : pNetMessage {
        public byte result;
        public bool is_default_conf;
        public bool is_offline_defense_conf;
        public BattleConf battle_conf = new BattleConf();
        public pNetMsgSetBattleConfRespone() { msgId = 10422; }
        /// <summary>
        /// Reads 111 bytes: the result, the two flag bytes, then the 108-byte conf in the same
        /// field order as the request. The conf is written into the instance made at construction.
        /// </summary>
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            result = data[n++];
            // Any nonzero byte reads as true, though the request only ever sends 1 or 0.
            is_default_conf = data[n++] != 0;
            is_offline_defense_conf = data[n++] != 0;
            battle_conf.conf_id = BitConverter.ToInt32(data, n); n += 4;
            battle_conf.conf_name = Tools.ParseString(data, n, 20); n += 20;
            battle_conf.user_soldier_id_1 = BitConverter.ToInt32(data, n); n += 4;
            battle_conf.user_soldier_id_2 = BitConverter.ToInt32(data, n); n += 4;
            battle_conf.user_soldier_id_3 = BitConverter.ToInt32(data, n); n += 4;
            battle_conf.user_soldier_id_4 = BitConverter.ToInt32(data, n); n += 4;
            battle_conf.user_soldier_id_5 = BitConverter.ToInt32(data, n); n += 4;
            battle_conf.jineng1 = BitConverter.ToInt32(data, n); n += 4;
            battle_conf.jineng2 = BitConverter.ToInt32(data, n); n += 4;
            battle_conf.jineng3 = BitConverter.ToInt32(data, n); n += 4;
            battle_conf.item1 = BitConverter.ToInt32(data, n); n += 4;
            battle_conf.item2 = BitConverter.ToInt32(data, n); n += 4;
            battle_conf.item3 = BitConverter.ToInt32(data, n); n += 4;
            battle_conf.dangci1 = BitConverter.ToInt32(data, n); n += 4;
            battle_conf.dangci2 = BitConverter.ToInt32(data, n); n += 4;
            battle_conf.dangci3 = BitConverter.ToInt32(data, n); n += 4;
            battle_conf.dangci4 = BitConverter.ToInt32(data, n); n += 4;
            battle_conf.dangci5 = BitConverter.ToInt32(data, n); n += 4;
            battle_conf.soldierID1 = BitConverter.ToInt32(data, n); n += 4;
            battle_conf.soldierID2 = BitConverter.ToInt32(data, n); n += 4;
            battle_conf.soldierID3 = BitConverter.ToInt32(data, n); n += 4;
            battle_conf.soldierID4 = BitConverter.ToInt32(data, n); n += 4;
            battle_conf.soldierID5 = BitConverter.ToInt32(data, n); n += 4;
        }
    }

    public class pNetMsgQueryChatSoldierRequest : pNetMessage {
        public int user_id;
        public int soldier_id;
        public pNetMsgQueryChatSoldierRequest() { msgId = 10127; }
        /// <summary>
        /// An 8-byte body: user_id, then soldier_id.
        /// </summary>
        public override int Length() {
            return base.Length() + 4 + 4;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            BitConverter.GetBytes(user_id).CopyTo(data, n); n += 4;
            BitConverter.GetBytes(soldier_id).CopyTo(data, n); n += 4;
            return data;
        }
    }

    public class pNetMsgQueryChatSoldierResponse : pNetMessage {
        public int user_id;
        public SoldierBaseInfo soldier_info = new SoldierBaseInfo();
        public pNetMsgQueryChatSoldierResponse() { msgId = 10128; }
        /// <summary>
        /// Reads 60 bytes: user_id, then one 56-byte soldier in the layout that
        /// pNetMsgSoldierinfoRespone reads for each list entry.
        /// </summary>
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            user_id = BitConverter.ToInt32(data, n); n += 4;
            soldier_info.user_soldier_id = BitConverter.ToInt32(data, n); n += 4;
            soldier_info.soldier_id = BitConverter.ToInt32(data, n); n += 4;
            soldier_info.SoldierLevel = BitConverter.ToInt16(data, n); n += 2;
            soldier_info.skill1_lv = BitConverter.ToInt32(data, n); n += 4;
            soldier_info.skill2_lv = BitConverter.ToInt32(data, n); n += 4;
            soldier_info.soldier_stone_1 = BitConverter.ToInt32(data, n); n += 4;
            soldier_info.soldier_stone_2 = BitConverter.ToInt32(data, n); n += 4;
            soldier_info.soldier_stone_3 = BitConverter.ToInt32(data, n); n += 4;
            soldier_info.soldier_stone_4 = BitConverter.ToInt32(data, n); n += 4;
            soldier_info.Exp = BitConverter.ToInt32(data, n); n += 4;
            // As in the soldier list, a state byte with no named member is kept as it is.
            soldier_info.soldier_state = (SOLDIER_STATE)data[n++];
            soldier_info.train_position = BitConverter.ToInt32(data, n); n += 4;
            soldier_info.soldier_flag = data[n++];
            soldier_info.weaponuId = BitConverter.ToInt32(data, n); n += 4;
            soldier_info.armoruId = BitConverter.ToInt32(data, n); n += 4;
            soldier_info.ornamentuId = BitConverter.ToInt32(data, n); n += 4;
        }
    }
}
