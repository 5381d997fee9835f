// Messages: barriers, PvE games, farming, snipe and in-game requests.
// Each body follows the order of the class's fields: little-endian numbers, fixed-width zero-padded
// UTF-8 strings, other strings and lists after a 16-bit count (or after the count field named before them).
using System;
using System.Collections.Generic;

namespace PNet {
    /// <summary>
    /// Carries only msgId 10049. It has no body fields or overrides, so pNetMessage's own
    /// serialization applies.
    /// </summary>
    public class pNetMsgBarrierInfoRequest : pNetMessage {
        public pNetMsgBarrierInfoRequest() { msgId = 10049; }
    }

    /// <summary>
    /// Also has no fields. With no FromBytes override, reading it goes through pNetMessage's
    /// FromBytes.
    /// </summary>
    public class pNetMsgBarrierInfoRespone : pNetMessage {
        public pNetMsgBarrierInfoRespone() { msgId = 10050; }
    }

    public class pNetMsgStartBarrierRequest : pNetMessage {
        public int barrierLevel;
        public byte barrierType;
        public byte isForceEnter;
        public pNetMsgStartBarrierRequest() { msgId = 10051; }
        public override int Length() {
            // The body is 6 bytes: barrierLevel as a 4-byte integer, then barrierType and
            // isForceEnter as one byte each.
            return base.Length() + 4 + 1 + 1;
        }
        /// <summary>
        /// As in the other requests, the array is sized from Length(), the pNetMessage part is
        /// copied first, and n moves past each field in the order Length() counts them.
        /// </summary>
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            BitConverter.GetBytes(barrierLevel).CopyTo(data, n); n += 4;
            data[n++] = barrierType;
            data[n++] = isForceEnter;
            return data;
        }
    }

    public class pNetMsgStartBarrierRespone : pNetMessage {
        public byte result;
        public pNetMsgStartBarrierRespone() { msgId = 10052; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            // The whole response is one result byte at startIndex.
            result = data[n++];
        }
    }

    public class pNetMsgBarrierResultRequest : pNetMessage {
        public int barrierLevel;
        public byte barrierType;
        public byte result;
        public int time;
        public pNetMsgBarrierResultRequest() { msgId = 10053; }
        public override int Length() {
            // The body is 10 bytes: barrierLevel (4), barrierType (1), result (1), time (4), in
            // the order ToBytes writes them.
            return base.Length() + 4 + 1 + 1 + 4;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            BitConverter.GetBytes(barrierLevel).CopyTo(data, n); n += 4;
            data[n++] = barrierType;
            data[n++] = result;
            BitConverter.GetBytes(time).CopyTo(data, n); n += 4;
            return data;
        }
    }

    public class pNetMsgBarrierResultRespone : pNetMessage {
        public byte result;
        public pNetMsgBarrierResultRespone() { msgId = 10054; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            result = data[n++];
        }
    }

    public class pNetMsgBuyBarrierRequest : pNetMessage {
        public byte count;
        public byte creditType;
        public pNetMsgBuyBarrierRequest() { msgId = 10057; }
        public override int Length() {
            // Two single bytes, count then creditType, so count runs from 0 to 255.
            return base.Length() + 1 + 1;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            data[n++] = count;
            data[n++] = creditType;
            return data;
        }
    }

    public class pNetMsgBuyBarrierRespone : pNetMessage {
        public byte result;
        public pNetMsgBuyBarrierRespone() { msgId = 10058; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            result = data[n++];
        }
    }

    public class pNetMsgQueryBarrierCountRequest : pNetMessage {
        public int barrierLevel;
        public byte barrierType;
        public pNetMsgQueryBarrierCountRequest() { msgId = 10076; }
        public override int Length() {
            // The body is 5 bytes: a 4-byte barrierLevel followed by one barrierType byte.
            return base.Length() + 4 + 1;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            BitConverter.GetBytes(barrierLevel).CopyTo(data, n); n += 4;
            data[n++] = barrierType;
            return data;
        }
    }

    public class pNetMsgQueryBarrierCountRespone : pNetMessage {
        public int count;
        public pNetMsgQueryBarrierCountRespone() { msgId = 10077; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            // count is a 4-byte signed integer here, unlike the byte-sized count of the buy
            // request.
            count = BitConverter.ToInt32(data, n); n += 4;
        }
    }

    public class pNetChallengeRankRequest : pNetMessage {
        public byte mapType;
        public byte page;
        public pNetChallengeRankRequest() { msgId = 10086; }
        public override int Length() {
            // The body is 2 bytes, and page is a byte, so pages run from 0 to 255.
            return base.Length() + 1 + 1;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            data[n++] = mapType;
            data[n++] = page;
            return data;
        }
    }

    public class pNetChallengeRankRespone : pNetMessage {
        public List<TopUserInfo> top_list = new List<TopUserInfo>();
        public pNetChallengeRankRespone() { msgId = 10087; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            // Each ranking entry is 27 bytes: a 20-byte playerName, 1-byte mapType, 2-byte
            // topBarrier and 4-byte playerRank. A count of 10 reads 270 bytes after the 2-byte
            // prefix. top_list is not cleared, so repeated FromBytes calls on one object keep
            // adding to it.
            short count_top_list = BitConverter.ToInt16(data, n); n += 2;
            for (int i = 0; i < count_top_list; i++) {
                TopUserInfo item = new TopUserInfo();
                item.playerName = Tools.ParseString(data, n, 20); n += 20;
                item.mapType = data[n++];
                item.topBarrier = BitConverter.ToInt16(data, n); n += 2;
                item.playerRank = BitConverter.ToInt32(data, n); n += 4;
                top_list.Add(item);
            }
        }
    }

    public class pNetMsgQueryLastConfigRequest : pNetMessage {
        public int curLevel;
        public byte landType;
        public byte curPage;
        public pNetMsgQueryLastConfigRequest() { msgId = 10088; }
        public override int Length() {
            // The body is 6 bytes: curLevel (4), landType (1), curPage (1).
            return base.Length() + 4 + 1 + 1;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            BitConverter.GetBytes(curLevel).CopyTo(data, n); n += 4;
            data[n++] = landType;
            data[n++] = curPage;
            return data;
        }
    }

    public class pNetMsgQueryLastConfigRespone : pNetMessage {
        /// <summary>
        /// Declares no fields and no FromBytes of its own.
        /// </summary>
        public pNetMsgQueryLastConfigRespone() { msgId = 10089; }
    }

    public class pNetMsgPVEStartGameRequest : pNetMessage {
        public int pve_id;
        public pNetMsgPVEStartGameRequest() { msgId = 10431; }
        public override int Length() {
            // pve_id is the whole 4-byte body.
            return base.Length() + 4;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            BitConverter.GetBytes(pve_id).CopyTo(data, n); n += 4;
            return data;
        }
    }

    public class pNetMsgPVEStartGameRespone : pNetMessage {
        public short result;
        public int pve_id;
        public int strength;
        public pNetMsgPVEStartGameRespone() { msgId = 10432; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            // result is 16-bit in this response, so pve_id starts at offset 2 and strength at 6,
            // 10 bytes in all.
            result = BitConverter.ToInt16(data, n); n += 2;
            pve_id = BitConverter.ToInt32(data, n); n += 4;
            strength = BitConverter.ToInt32(data, n); n += 4;
        }
    }

    public class pNetMsgPVEEndGameRequest : pNetMessage {
        public int pve_id;
        public short pve_result;
        public short pve_score;
        public int spend_time;
        public short pve_factor;
        public pNetMsgPVEEndGameRequest() { msgId = 10433; }
        public override int Length() {
            // The body is 14 bytes: pve_id 4, pve_result 2, pve_score 2, spend_time 4, pve_factor
            // 2. Because the widths are mixed, changing one field's type shifts every later
            // offset, so Length and ToBytes must change together.
            return base.Length() + 4 + 2 + 2 + 4 + 2;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            BitConverter.GetBytes(pve_id).CopyTo(data, n); n += 4;
            BitConverter.GetBytes(pve_result).CopyTo(data, n); n += 2;
            BitConverter.GetBytes(pve_score).CopyTo(data, n); n += 2;
            BitConverter.GetBytes(spend_time).CopyTo(data, n); n += 4;
            BitConverter.GetBytes(pve_factor).CopyTo(data, n); n += 2;
            return data;
        }
    }

    public class pNetMsgPVEEndGameRespone : pNetMessage {
        /// <summary>
        /// pve_end_info is created once per object, and each FromBytes overwrites its fields one by
        /// one.
        /// </summary>
        public PVEEndInfo pve_end_info = new PVEEndInfo();
        public int next_credit;
        // The settlement's cards (soldier ids), the free pick's random_reward_id among them.
        public List<SoldierId> soldier_list = new List<SoldierId>();
        public pNetMsgPVEEndGameRespone() { msgId = 10434; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            // pve_end_info fills a fixed 56-byte block of eleven 4-byte ints, one unsigned 4-byte
            // value and four 16-bit values, in the order read below.
            pve_end_info.pve_id = BitConverter.ToInt32(data, n); n += 4;
            pve_end_info.play_times = BitConverter.ToInt32(data, n); n += 4;
            pve_end_info.battle_result = BitConverter.ToInt16(data, n); n += 2;
            pve_end_info.pve_score = BitConverter.ToInt16(data, n); n += 2;
            pve_end_info.base_coin = BitConverter.ToInt32(data, n); n += 4;
            pve_end_info.base_exp = BitConverter.ToInt32(data, n); n += 4;
            // The 16-bit value is cast straight to PRODUCT_TYPE, and a C# enum cast accepts any
            // number, including ones the enum does not name.
            pve_end_info.random_reward_type = (PRODUCT_TYPE)BitConverter.ToInt16(data, n); n += 2;
            pve_end_info.random_reward_id = BitConverter.ToInt32(data, n); n += 4;
            pve_end_info.random_reward_count = BitConverter.ToInt32(data, n); n += 4;
            pve_end_info.soldier_id_reward = BitConverter.ToInt32(data, n); n += 4;
            pve_end_info.user_soldier_id_reward = BitConverter.ToInt32(data, n); n += 4;
            pve_end_info.itemPos = BitConverter.ToInt32(data, n); n += 4;
            // itemExpierTime is read unsigned, so values up to 4294967295 stay positive.
            pve_end_info.itemExpierTime = BitConverter.ToUInt32(data, n); n += 4;
            pve_end_info.itemType = BitConverter.ToInt32(data, n); n += 4;
            pve_end_info.RandomLevel = BitConverter.ToInt16(data, n); n += 2;
            pve_end_info.RandomCoin = BitConverter.ToInt32(data, n); n += 4;
            // next_credit sits at offset 56, the soldier count at 60 and soldier ids from 62, 4
            // bytes each, so three soldiers end the body at 74.
            next_credit = BitConverter.ToInt32(data, n); n += 4;
            short count_soldier_list = BitConverter.ToInt16(data, n); n += 2;
            for (int i = 0; i < count_soldier_list; i++) {
                SoldierId item = new SoldierId();
                item.soldier_id = BitConverter.ToInt32(data, n); n += 4;
                soldier_list.Add(item);
            }
        }
    }

    public class pNetMsgContinuousWinRewardRequest : pNetMessage {
        public int continuous_win_type;
        public PVP_MATCH_TYPE match_type;
        public pNetMsgContinuousWinRewardRequest() { msgId = 13075; }
        public override int Length() {
            // The body is 6 bytes: continuous_win_type as a 4-byte int, then match_type as 2
            // bytes.
            return base.Length() + 4 + 2;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            BitConverter.GetBytes(continuous_win_type).CopyTo(data, n); n += 4;
            // match_type is narrowed to short so that it takes exactly the 2 bytes Length()
            // counts, and only its low 16 bits are sent.
            BitConverter.GetBytes((short)match_type).CopyTo(data, n); n += 2;
            return data;
        }
    }

    public class pNetMsgContinuousWinRewardRespone : pNetMessage {
        public byte result;
        public List<GameRewardInfo> reward_list = new List<GameRewardInfo>();
        public pNetMsgContinuousWinRewardRespone() { msgId = 13076; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            result = data[n++];
            // Each GameRewardInfo entry is 22 bytes: type 2, id 4, count 4, item_pos 4,
            // item_expire_time 4 (unsigned), item_type 4. With result at offset 0 and the count at
            // 1–2, two rewards end at 3 + 44 = 47.
            short count_reward_list = BitConverter.ToInt16(data, n); n += 2;
            for (int i = 0; i < count_reward_list; i++) {
                GameRewardInfo item = new GameRewardInfo();
                item.reward_type = (PRODUCT_TYPE)BitConverter.ToInt16(data, n); n += 2;
                item.reward_id = BitConverter.ToInt32(data, n); n += 4;
                item.reward_count = BitConverter.ToInt32(data, n); n += 4;
                item.item_pos = BitConverter.ToInt32(data, n); n += 4;
                item.item_expire_time = BitConverter.ToUInt32(data, n); n += 4;
                item.item_type = BitConverter.ToInt32(data, n); n += 4;
                reward_list.Add(item);
            }
        }
    }

    public class pNetMsgFarmRequest : pNetMessage {
        public int pve_id;
        public short times;
        public pNetMsgFarmRequest() { msgId = 13111; }
        public override int Length() {
            // The body is 6 bytes: pve_id (4), then times as a 16-bit value.
            return base.Length() + 4 + 2;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            BitConverter.GetBytes(pve_id).CopyTo(data, n); n += 4;
            BitConverter.GetBytes(times).CopyTo(data, n); n += 2;
            return data;
        }
    }

    public class pNetMsgFarmRespone : pNetMessage {
        public byte result;
        public int gem_value;
        public int curStrength;
        public int times;
        public List<GameRewardInfo> rewardList = new List<GameRewardInfo>();
        public pNetMsgFarmRespone() { msgId = 13112; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            result = data[n++];
            gem_value = BitConverter.ToInt32(data, n); n += 4;
            curStrength = BitConverter.ToInt32(data, n); n += 4;
            // In this response times takes 4 bytes, while pNetMsgFarmRequest sends times in 2.
            times = BitConverter.ToInt32(data, n); n += 4;
            // The reward list's count is at offset 13, after result (1) and three 4-byte values,
            // and its entries use the same 22-byte reward layout.
            short count_rewardList = BitConverter.ToInt16(data, n); n += 2;
            for (int i = 0; i < count_rewardList; i++) {
                GameRewardInfo item = new GameRewardInfo();
                item.reward_type = (PRODUCT_TYPE)BitConverter.ToInt16(data, n); n += 2;
                item.reward_id = BitConverter.ToInt32(data, n); n += 4;
                item.reward_count = BitConverter.ToInt32(data, n); n += 4;
                item.item_pos = BitConverter.ToInt32(data, n); n += 4;
                item.item_expire_time = BitConverter.ToUInt32(data, n); n += 4;
                item.item_type = BitConverter.ToInt32(data, n); n += 4;
                rewardList.Add(item);
            }
        }
    }

    public class pNetMsgPVE3StarRewardRequest : pNetMessage {
        public short count;
        public List<PVEId> pveinfo = new List<PVEId>();
        public pNetMsgPVE3StarRewardRequest() { msgId = 13173; }
        public override int Length() {
            // Length counts pveinfo.Count entries of 8 bytes each (pve_id and fram_times, 4 each),
            // so 3 entries give 2 + 24 = 26.
            return base.Length() + 2 + pveinfo.Count * 8;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            // The prefix written is the count field as the caller set it, while the loop writes
            // every element of pveinfo. The prefix matches the entries only when count equals
            // pveinfo.Count.
            BitConverter.GetBytes(count).CopyTo(data, n); n += 2;
            for (int i = 0; i < pveinfo.Count; i++) {
                BitConverter.GetBytes(pveinfo[i].pve_id).CopyTo(data, n); n += 4;
                BitConverter.GetBytes(pveinfo[i].fram_times).CopyTo(data, n); n += 4;
            }
            return data;
        }
    }

    public class pNetMsgPVE3StarRewardRespone : pNetMessage {
        public List<PVE3StarReward> reward_list = new List<PVE3StarReward>();
        public pNetMsgPVE3StarRewardRespone() { msgId = 13174; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            // Each 3-star reward entry is 22 bytes: pve_id, base_coin and base_exp (4 each),
            // reward_type (2), then reward_id and reward_count (4 each).
            short count_reward_list = BitConverter.ToInt16(data, n); n += 2;
            for (int i = 0; i < count_reward_list; i++) {
                PVE3StarReward item = new PVE3StarReward();
                item.pve_id = BitConverter.ToInt32(data, n); n += 4;
                item.base_coin = BitConverter.ToInt32(data, n); n += 4;
                item.base_exp = BitConverter.ToInt32(data, n); n += 4;
                item.reward_type = (PRODUCT_TYPE)BitConverter.ToInt16(data, n); n += 2;
                item.reward_id = BitConverter.ToInt32(data, n); n += 4;
                item.reward_count = BitConverter.ToInt32(data, n); n += 4;
                reward_list.Add(item);
            }
        }
    }

    public class pNetMsgPVEPickCardRequest : pNetMessage {
        public pNetMsgPVEPickCardRequest() { msgId = 13189; }
    }

    public class pNetMsgPVEPickCardRespone : pNetMessage {
        public byte result;
        public PVE3StarReward2 reward = new PVE3StarReward2();
        public int next_cost;
        public int credits;
        public pNetMsgPVEPickCardRespone() { msgId = 13190; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            // The body is 27 bytes: result at 0, base_coin at 1, base_exp at 5, reward_type at 9,
            // reward_id at 11, reward_count at 15, next_cost at 19 and credits at 23.
            result = data[n++];
            reward.base_coin = BitConverter.ToInt32(data, n); n += 4;
            reward.base_exp = BitConverter.ToInt32(data, n); n += 4;
            reward.reward_type = (PRODUCT_TYPE)BitConverter.ToInt16(data, n); n += 2;
            reward.reward_id = BitConverter.ToInt32(data, n); n += 4;
            reward.reward_count = BitConverter.ToInt32(data, n); n += 4;
            next_cost = BitConverter.ToInt32(data, n); n += 4;
            credits = BitConverter.ToInt32(data, n); n += 4;
        }
    }

    public class pNetMsgGetGiftBagRequest : pNetMessage {
        public int pve_id;
        public int gift_id;
        public pNetMsgGetGiftBagRequest() { msgId = 13255; }
        public override int Length() {
            // The body is 8 bytes: pve_id, then gift_id.
            return base.Length() + 4 + 4;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            BitConverter.GetBytes(pve_id).CopyTo(data, n); n += 4;
            BitConverter.GetBytes(gift_id).CopyTo(data, n); n += 4;
            return data;
        }
    }

    public class pNetMsgGetGiftBagRespone : pNetMessage {
        public byte result;
        public int pve_id;
        public List<GameRewardInfo> reward_list = new List<GameRewardInfo>();
        public pNetMsgGetGiftBagRespone() { msgId = 13256; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            result = data[n++];
            pve_id = BitConverter.ToInt32(data, n); n += 4;
            // The reward count follows result (1) and pve_id (4), at offset 5, and each entry has
            // the usual 22-byte reward layout.
            short count_reward_list = BitConverter.ToInt16(data, n); n += 2;
            for (int i = 0; i < count_reward_list; i++) {
                GameRewardInfo item = new GameRewardInfo();
                item.reward_type = (PRODUCT_TYPE)BitConverter.ToInt16(data, n); n += 2;
                item.reward_id = BitConverter.ToInt32(data, n); n += 4;
                item.reward_count = BitConverter.ToInt32(data, n); n += 4;
                item.item_pos = BitConverter.ToInt32(data, n); n += 4;
                item.item_expire_time = BitConverter.ToUInt32(data, n); n += 4;
                item.item_type = BitConverter.ToInt32(data, n); n += 4;
                reward_list.Add(item);
            }
        }
    }

    public class pNetMsgSnipeStartGameRequest : pNetMessage {
        public int playerId;
        public pNetMsgSnipeStartGameRequest() { msgId = 13261; }
        public override int Length() {
            // playerId is the whole 4-byte body.
            return base.Length() + 4;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            BitConverter.GetBytes(playerId).CopyTo(data, n); n += 4;
            return data;
        }
    }

    public class pNetMsgSnipeStartGameRespone : pNetMessage {
        public int result;
        public OfflineChallengePlayInfo target_info;    // the target's defence team, in an offline target's order (13026)
        public int credits;
        public pNetMsgSnipeStartGameRespone() { msgId = 13262; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            // Offsets are result 0–3, user_id 4–7, nick_name 8–27, head_pic 28–29, hero_level
            // 30–31, vip_level 32–33, and the team block from 34.
            result = BitConverter.ToInt32(data, n); n += 4;
            // A new OfflineChallengePlayInfo is filled and then assigned to target_info, so each
            // call replaces the previous target instead of changing it.
            OfflineChallengePlayInfo info = new OfflineChallengePlayInfo();
            info.user_id = BitConverter.ToInt32(data, n); n += 4;
            info.nick_name = Tools.ParseString(data, n, 20); n += 20;
            info.head_pic = BitConverter.ToInt16(data, n); n += 2;
            info.hero_level = BitConverter.ToInt16(data, n); n += 2;
            info.vip_level = BitConverter.ToInt16(data, n); n += 2;
            // Each new array is assigned to its field and also placed in parts, so both refer to
            // the same array, and writing part[i] fills the field. The order of parts sets the
            // wire order within a slot.
            int[][] parts = { info.soldier_id = new int[5], info.soldier_level = new int[5], info.soldier_skill_level_1 = new int[5],
                info.soldier_skill_level_2 = new int[5], info.weapon_id = new int[5], info.armor_id = new int[5], info.ornament_id = new int[5] };
            // The loop goes slot by slot: for slot 0 it reads soldier_id, soldier_level, both
            // skill levels, weapon_id, armor_id and ornament_id, then moves to slot 1. That is 5 ×
            // 7 × 4 = 140 bytes, ending at offset 174.
            for (int i = 0; i < 5; i++)
                foreach (int[] part in parts) { part[i] = BitConverter.ToInt32(data, n); n += 4; }
            // reward_honor takes 174–177, is_robot is the single byte at 178, and power_can_get
            // takes 179–182.
            info.reward_honor = BitConverter.ToInt32(data, n); n += 4;
            info.is_robot = data[n++];
            info.power_can_get = BitConverter.ToInt32(data, n); n += 4;
            // icon_mask is given 5 zero bytes and is not read from data, so it uses no bytes.
            info.icon_mask = new byte[5];
            info.magicIds = new int[3];
            // Three magic ids take 183–194, then cost_money 195–198 and money_can_get 199–202.
            for (int i = 0; i < 3; i++) { info.magicIds[i] = BitConverter.ToInt32(data, n); n += 4; }
            info.cost_money = BitConverter.ToInt32(data, n); n += 4;
            info.money_can_get = BitConverter.ToInt32(data, n); n += 4;
            target_info = info;
            // credits is read after target_info is set, at offset 203, which makes the whole body
            // 207 bytes.
            credits = BitConverter.ToInt32(data, n); n += 4;
        }
    }

    public class pNetMsgSnipeGameResultRequest : pNetMessage {
        public int target_user_id;
        public byte is_win;
        public pNetMsgSnipeGameResultRequest() { msgId = 13263; }
        public override int Length() {
            // The body is 5 bytes: target_user_id (4), then is_win (1).
            return base.Length() + 4 + 1;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            BitConverter.GetBytes(target_user_id).CopyTo(data, n); n += 4;
            data[n++] = is_win;
            return data;
        }
    }

    public class pNetMsgSnipeGameResultRespone : pNetMessage {
        public byte result;
        public int lose_honor;      // the honor the target lost
        public int get_honor;       // the honor gained
        public pNetMsgSnipeGameResultRespone() { msgId = 13264; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            // A result byte, then lose_honor at offset 1 and get_honor at 5.
            result = data[n++];
            lose_honor = BitConverter.ToInt32(data, n); n += 4;
            get_honor = BitConverter.ToInt32(data, n); n += 4;
        }
    }

    public class pNetMsgPVEUserListRequest : pNetMessage {
        public int start;
        public int num;
        public pNetMsgPVEUserListRequest() { msgId = 13265; }
        public override int Length() {
            // The body is 8 bytes: start, then num, both 4-byte ints.
            return base.Length() + 4 + 4;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            BitConverter.GetBytes(start).CopyTo(data, n); n += 4;
            BitConverter.GetBytes(num).CopyTo(data, n); n += 4;
            return data;
        }
    }

    public class pNetMsgPVEUserListRespone : pNetMessage {
        public List<PVEInfo> pve_list = new List<PVEInfo>();
        /// <summary> the next stamina buy's price (StrengthBuy shows it as uiAttachment.strength_cost) </summary>
        public int buy_cost;
        public pNetMsgPVEUserListRespone() { msgId = 13266; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            // Each PVE entry is 19 bytes: pve_id 4, pve_level 2, times 4, istodayget 1, play_times
            // 4, max_times 4. buy_cost follows the list, so with 2 entries it is at offset 2 + 38
            // = 40.
            short count_pve_list = BitConverter.ToInt16(data, n); n += 2;
            for (int i = 0; i < count_pve_list; i++) {
                PVEInfo item = new PVEInfo();
                item.pve_id = BitConverter.ToInt32(data, n); n += 4;
                item.pve_level = BitConverter.ToInt16(data, n); n += 2;
                item.times = BitConverter.ToInt32(data, n); n += 4;
                item.istodayget = data[n++];
                item.play_times = BitConverter.ToInt32(data, n); n += 4;
                item.max_times = BitConverter.ToInt32(data, n); n += 4;
                pve_list.Add(item);
            }
            buy_cost = BitConverter.ToInt32(data, n); n += 4;
        }
    }

    public class pNetMsgMapFramInfoRequest : pNetMessage {
        public short map_id;
        public short level_type;
        public pNetMsgMapFramInfoRequest() { msgId = 13267; }
        public override int Length() {
            // The body is 4 bytes, map_id and level_type as 16-bit values, the same layout used by
            // requests 13269 and 13277.
            return base.Length() + 2 + 2;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            BitConverter.GetBytes(map_id).CopyTo(data, n); n += 2;
            BitConverter.GetBytes(level_type).CopyTo(data, n); n += 2;
            return data;
        }
    }

    public class pNetMsgMapFramInfoRespone : pNetMessage {
        public byte result;
        public int cost_strength;
        public int cost_credit;
        public List<int> level_list = new List<int>();
        public pNetMsgMapFramInfoRespone() { msgId = 13268; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            result = data[n++];
            cost_strength = BitConverter.ToInt32(data, n); n += 4;
            cost_credit = BitConverter.ToInt32(data, n); n += 4;
            // The count of level_list is at offset 9, after result (1) and cost_strength and
            // cost_credit (4 each), and each level is a 4-byte int.
            short count_level_list = BitConverter.ToInt16(data, n); n += 2;
            for (int i = 0; i < count_level_list; i++) {
                level_list.Add(BitConverter.ToInt32(data, n)); n += 4;
            }
        }
    }

    public class pNetMsgMapFramResultRequest : pNetMessage {
        public short map_id;
        public short level_type;
        public pNetMsgMapFramResultRequest() { msgId = 13269; }
        public override int Length() {
            return base.Length() + 2 + 2;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            BitConverter.GetBytes(map_id).CopyTo(data, n); n += 2;
            BitConverter.GetBytes(level_type).CopyTo(data, n); n += 2;
            return data;
        }
    }

    public class pNetMsgMapFramResultRespone : pNetMessage {
        public byte result;
        public int next_credit;
        public List<PVEId> pve_list = new List<PVEId>();
        public List<GameRewardInfo> reward_list = new List<GameRewardInfo>();
        public pNetMsgMapFramResultRespone() { msgId = 13270; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            result = data[n++];
            next_credit = BitConverter.ToInt32(data, n); n += 4;
            // Two counted lists follow each other, so the second count is found only after every
            // entry of the first. With 2 PVE entries of 8 bytes it sits at 1 + 4 + 2 + 16 = 23.
            short count_pve_list = BitConverter.ToInt16(data, n); n += 2;
            for (int i = 0; i < count_pve_list; i++) {
                PVEId item = new PVEId();
                item.pve_id = BitConverter.ToInt32(data, n); n += 4;
                item.fram_times = BitConverter.ToInt32(data, n); n += 4;
                pve_list.Add(item);
            }
            short count_reward_list = BitConverter.ToInt16(data, n); n += 2;
            for (int i = 0; i < count_reward_list; i++) {
                GameRewardInfo item = new GameRewardInfo();
                item.reward_type = (PRODUCT_TYPE)BitConverter.ToInt16(data, n); n += 2;
                item.reward_id = BitConverter.ToInt32(data, n); n += 4;
                item.reward_count = BitConverter.ToInt32(data, n); n += 4;
                item.item_pos = BitConverter.ToInt32(data, n); n += 4;
                item.item_expire_time = BitConverter.ToUInt32(data, n); n += 4;
                item.item_type = BitConverter.ToInt32(data, n); n += 4;
                reward_list.Add(item);
            }
        }
    }

    public class pNetMsgMapFramGetRewardRequest : pNetMessage {
        public short map_id;
        public short level_type;
        public pNetMsgMapFramGetRewardRequest() { msgId = 13277; }
        public override int Length() {
            return base.Length() + 2 + 2;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            BitConverter.GetBytes(map_id).CopyTo(data, n); n += 2;
            BitConverter.GetBytes(level_type).CopyTo(data, n); n += 2;
            return data;
        }
    }

    public class pNetMsgMapFramGetRewardRespone : pNetMessage {
        public byte result;
        public int cur_credit;
        public int next_credit;
        public List<GameRewardInfo> reward_list = new List<GameRewardInfo>();
        public pNetMsgMapFramGetRewardRespone() { msgId = 13278; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            result = data[n++];
            // cur_credit is at offset 1, next_credit at 5 and the reward count at 9.
            cur_credit = BitConverter.ToInt32(data, n); n += 4;
            next_credit = BitConverter.ToInt32(data, n); n += 4;
            short count_reward_list = BitConverter.ToInt16(data, n); n += 2;
            for (int i = 0; i < count_reward_list; i++) {
                GameRewardInfo item = new GameRewardInfo();
                item.reward_type = (PRODUCT_TYPE)BitConverter.ToInt16(data, n); n += 2;
                item.reward_id = BitConverter.ToInt32(data, n); n += 4;
                item.reward_count = BitConverter.ToInt32(data, n); n += 4;
                item.item_pos = BitConverter.ToInt32(data, n); n += 4;
                item.item_expire_time = BitConverter.ToUInt32(data, n); n += 4;
                item.item_type = BitConverter.ToInt32(data, n); n += 4;
                reward_list.Add(item);
            }
        }
    }

    public class pNetMsgGSPVPGameEndRespone : pNetMessage {
        public byte result;
        public PVPGameRewardInfo reward_info = new PVPGameRewardInfo();
        public List<Reward_info> reward_list = new List<Reward_info>();
        public pNetMsgGSPVPGameEndRespone() { msgId = 16010; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            result = data[n++];
            // user_count is kept on reward_info and bounds the player loop. Each player entry is
            // 15 bytes: userID, exp and honor (4 each), game_result (1), strength (2).
            reward_info.user_count = BitConverter.ToInt16(data, n); n += 2;
            // players_info gets a new list on each call, while reward_list is added to across
            // calls.
            reward_info.players_info = new List<Player_Detail_Info>();
            for (int i = 0; i < reward_info.user_count; i++) {
                Player_Detail_Info item = new Player_Detail_Info();
                item.userID = BitConverter.ToInt32(data, n); n += 4;
                item.exp = BitConverter.ToInt32(data, n); n += 4;
                item.honor = BitConverter.ToInt32(data, n); n += 4;
                // game_result is one byte cast to PVP_RESULT_TYPE, and any byte value passes the
                // cast.
                item.game_result = (PVP_RESULT_TYPE)data[n++];
                item.strength = BitConverter.ToInt16(data, n); n += 2;
                reward_info.players_info.Add(item);
            }
            // The random reward block is 22 bytes: type 2, id 4, count 4, item_position 4,
            // unsigned item_expire_time 4, item_type 4. With 2 players it starts at 3 + 30 = 33,
            // and the next list's count is at 55.
            reward_info.random_reward_type = (PRODUCT_TYPE)BitConverter.ToInt16(data, n); n += 2;
            reward_info.random_reward_id = BitConverter.ToInt32(data, n); n += 4;
            reward_info.random_reward_count = BitConverter.ToInt32(data, n); n += 4;
            reward_info.item_position = BitConverter.ToInt32(data, n); n += 4;
            reward_info.item_expire_time = BitConverter.ToUInt32(data, n); n += 4;
            reward_info.item_type = BitConverter.ToInt32(data, n); n += 4;
            short count_reward_list = BitConverter.ToInt16(data, n); n += 2;
            // Reward_info entries repeat the same 22-byte shape under their own field names.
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

    public class pNetMsgGSPVPGameWontStartRespone : pNetMessage {
        /// <summary>
        /// Has no fields and carries only msgId 16012.
        /// </summary>
        public pNetMsgGSPVPGameWontStartRespone() { msgId = 16012; }
    }

    public class pNetMsgGetRewardRequest : pNetMessage {
        public byte type;
        public pNetMsgGetRewardRequest() { msgId = 20033; }
        public override int Length() {
            return base.Length() + 1;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            // type is the single byte of the body.
            data[n++] = type;
            return data;
        }
    }

    public class pNetMsgGetRewardRespone : pNetMessage {
        public pNetMsgGetRewardRespone() { msgId = 20034; }
    }

    /// <summary>
    /// Like the no-input request below, it has no body fields, only its msgId.
    /// </summary>
    public class pNetMsgSurrenderRequest : pNetMessage {
        public pNetMsgSurrenderRequest() { msgId = 20039; }
    }

    public class pNetMsgSurrenderRespone : pNetMessage {
        public int player_id;
        public pNetMsgSurrenderRespone() { msgId = 20040; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            // player_id is the whole body, 4 bytes.
            player_id = BitConverter.ToInt32(data, n); n += 4;
        }
    }

    public class pNetMsgNoInputRequest : pNetMessage {
        public pNetMsgNoInputRequest() { msgId = 20043; }
    }

    public class pNetMsgNoInputRespone : pNetMessage {
        public int player_id;
        public pNetMsgNoInputRespone() { msgId = 20044; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            player_id = BitConverter.ToInt32(data, n); n += 4;
        }
    }

    public class pNetMsgPlayerEscapeRespone : pNetMessage {
        public int player_id;
        public byte leave_type;
        public pNetMsgPlayerEscapeRespone() { msgId = 20045; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            // player_id (4), then leave_type (1), 5 bytes in all.
            player_id = BitConverter.ToInt32(data, n); n += 4;
            leave_type = data[n++];
        }
    }

    public class pNetMsgSubmitOnlineStatusRequest : pNetMessage {
        public byte seat0;
        public byte seat1;
        public byte seat2;
        public byte seat3;
        public byte seat4;
        public byte seat5;
        /// <summary>
        /// msgId comes from DefaultMessageIDs.ID_ONLINE_REQUEST cast to int, not from a number
        /// written here.
        /// </summary>
        public pNetMsgSubmitOnlineStatusRequest() { msgId = (int)DefaultMessageIDs.ID_ONLINE_REQUEST; }
        public override int Length() {
            // The body is 6 bytes, one per seat, written from seat0 to seat5 in order, each
            // holding a value from 0 to 255.
            return base.Length() + 1 + 1 + 1 + 1 + 1 + 1;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            data[n++] = seat0;
            data[n++] = seat1;
            data[n++] = seat2;
            data[n++] = seat3;
            data[n++] = seat4;
            data[n++] = seat5;
            return data;
        }
    }
}
