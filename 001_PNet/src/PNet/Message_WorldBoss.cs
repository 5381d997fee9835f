// Messages: world boss.
// Each body follows the order of the class's fields: little-endian numbers, fixed-width zero-padded
// UTF-8 strings, other strings and lists after a 16-bit count (or after the count field named before them).
using System;
using System.Collections.Generic;

namespace PNet {
    /// <summary>
    /// Has no body. With no Length or ToBytes override, only what pNetMessage writes goes out.
    /// </summary>
    public class pNetMsgWorldBossInfoRequest : pNetMessage {
        public pNetMsgWorldBossInfoRequest() { msgId = 13221; }
    }

    public class pNetMsgWorldBossInfoRespone : pNetMessage {
        public WorldBossInfo boss_info = new WorldBossInfo();
        public WorldBossTimeInfo time_info = new WorldBossTimeInfo();
        public int star_stone_id;
        public List<StarStoneInfo> star_stone_list = new List<StarStoneInfo>();
        public List<WorldBossDamageRewordInfo> damage_reword_list = new List<WorldBossDamageRewordInfo>();
        public List<WorldBossRankRewordInfo> rank_reword_list = new List<WorldBossRankRewordInfo>();
        public List<WorldBossRecomendSoldierInfo> recomend_soldier_list = new List<WorldBossRecomendSoldierInfo>();
        public pNetMsgWorldBossInfoRespone() { msgId = 13222; }
        /// <summary>
        /// Lists are filled by Add onto the lists made at construction; nothing empties them first.
        /// </summary>
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            // The boss fields take 28 bytes from startIndex. The time info follows at +28,
            // star_stone_id at +36 and the first list count at +40.
            boss_info.id = BitConverter.ToInt32(data, n); n += 4;
            boss_info.hp = BitConverter.ToInt32(data, n); n += 4;
            boss_info.attack_factor = BitConverter.ToInt16(data, n); n += 2;
            boss_info.defense_factor = BitConverter.ToInt16(data, n); n += 2;
            boss_info.hp_factor = BitConverter.ToInt16(data, n); n += 2;
            boss_info.soldier_stuff_id = BitConverter.ToInt32(data, n); n += 4;
            boss_info.star_stone_count = BitConverter.ToInt16(data, n); n += 2;
            boss_info.damage_min = BitConverter.ToInt32(data, n); n += 4;
            boss_info.damage_max = BitConverter.ToInt32(data, n); n += 4;
            time_info.open_time = BitConverter.ToInt32(data, n); n += 4;
            time_info.close_time = BitConverter.ToInt32(data, n); n += 4;
            star_stone_id = BitConverter.ToInt32(data, n); n += 4;
            // The counts are signed 16-bit values, so zero or a negative count leaves the list
            // empty. Each star stone takes 8 bytes, so a count of 3 puts the next count 24 bytes
            // further on.
            short count_star_stone_list = BitConverter.ToInt16(data, n); n += 2;
            for (int i = 0; i < count_star_stone_list; i++) {
                StarStoneInfo item = new StarStoneInfo();
                item.count = BitConverter.ToInt32(data, n); n += 4;
                item.price = BitConverter.ToInt32(data, n); n += 4;
                star_stone_list.Add(item);
            }
            short count_damage_reword_list = BitConverter.ToInt16(data, n); n += 2;
            for (int i = 0; i < count_damage_reword_list; i++) {
                WorldBossDamageRewordInfo item = new WorldBossDamageRewordInfo();
                // index and type are single bytes, so each damage reward takes 14 bytes.
                item.index = data[n++];
                item.damage = BitConverter.ToInt32(data, n); n += 4;
                item.type = data[n++];
                item.id = BitConverter.ToInt32(data, n); n += 4;
                item.value = BitConverter.ToInt32(data, n); n += 4;
                damage_reword_list.Add(item);
            }
            short count_rank_reword_list = BitConverter.ToInt16(data, n); n += 2;
            for (int i = 0; i < count_rank_reword_list; i++) {
                WorldBossRankRewordInfo item = new WorldBossRankRewordInfo();
                // Each rank reward takes 13 bytes: an int rank, a byte type and two ints.
                item.rank = BitConverter.ToInt32(data, n); n += 4;
                item.type = data[n++];
                item.id = BitConverter.ToInt32(data, n); n += 4;
                item.value = BitConverter.ToInt32(data, n); n += 4;
                rank_reword_list.Add(item);
            }
            short count_recomend_soldier_list = BitConverter.ToInt16(data, n); n += 2;
            for (int i = 0; i < count_recomend_soldier_list; i++) {
                WorldBossRecomendSoldierInfo item = new WorldBossRecomendSoldierInfo();
                // Each recommended soldier takes 6 bytes: an int id and a 16-bit factor.
                item.id = BitConverter.ToInt32(data, n); n += 4;
                item.factor = BitConverter.ToInt16(data, n); n += 2;
                recomend_soldier_list.Add(item);
            }
        }
    }

    public class pNetMsgWorldBossMyDamageRequest : pNetMessage {
        public pNetMsgWorldBossMyDamageRequest() { msgId = 13223; }
    }

    public class pNetMsgWorldBossMyDamageRespone : pNetMessage {
        public WorldBossMyDamageInfo my_damage = new WorldBossMyDamageInfo();
        public pNetMsgWorldBossMyDamageRespone() { msgId = 13224; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            // The body is four ints, 16 bytes in all.
            my_damage.damage_yestoday = BitConverter.ToInt32(data, n); n += 4;
            my_damage.damage_today = BitConverter.ToInt32(data, n); n += 4;
            my_damage.damage_max = BitConverter.ToInt32(data, n); n += 4;
            my_damage.rank_old = BitConverter.ToInt32(data, n); n += 4;
        }
    }

    public class pNetMsgWorldBossHPRequest : pNetMessage {
        public pNetMsgWorldBossHPRequest() { msgId = 13225; }
    }

    public class pNetMsgWorldBossHPRespone : pNetMessage {
        public CurrentBOSSHP boss_hp = new CurrentBOSSHP();
        public List<WorldBossPlayerInfo> player_list = new List<WorldBossPlayerInfo>();
        public pNetMsgWorldBossHPRespone() { msgId = 13226; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            boss_hp.id = BitConverter.ToInt32(data, n); n += 4;
            boss_hp.cur_hp = BitConverter.ToInt32(data, n); n += 4;
            // Each player entry takes 30 bytes, so two players end 68 bytes after startIndex.
            short count_player_list = BitConverter.ToInt16(data, n); n += 2;
            for (int i = 0; i < count_player_list; i++) {
                WorldBossPlayerInfo item = new WorldBossPlayerInfo();
                // n moves the full 20 bytes whatever the name's length.
                item.name = Tools.ParseString(data, n, 20); n += 20;
                item.level = BitConverter.ToInt16(data, n); n += 2;
                item.damage = BitConverter.ToInt32(data, n); n += 4;
                item.time = BitConverter.ToInt32(data, n); n += 4;
                player_list.Add(item);
            }
        }
    }

    public class pNetMsgWorldBossStartBattleRequest : pNetMessage {
        public byte type;
        public int pos;
        public pNetMsgWorldBossStartBattleRequest() { msgId = 13227; }
        /// <summary>
        /// The header plus 5 body bytes: the type byte and the int pos. ToBytes sizes its buffer
        /// from this.
        /// </summary>
        public override int Length() {
            return base.Length() + 1 + 4;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            // The header goes first and n advances by base.Length(), so base.ToBytes() must return
            // exactly base.Length() bytes or the body lands at the wrong offset.
            base.ToBytes().CopyTo(data, n); n += base.Length();
            data[n++] = type;
            BitConverter.GetBytes(pos).CopyTo(data, n); n += 4;
            return data;
        }
    }

    public class pNetMsgWorldBossStartBattleRespone : pNetMessage {
        public byte result;
        public byte type;
        public int pos;
        public pNetMsgWorldBossStartBattleRespone() { msgId = 13228; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            // The byte result uses the codes of PNetDefine.RT_WORLD_BOSS, followed by the same
            // type and pos fields the request sends.
            result = data[n++];
            type = data[n++];
            pos = BitConverter.ToInt32(data, n); n += 4;
        }
    }

    public class pNetMsgWorldBossResultRequest : pNetMessage {
        public int pos;
        public int damage;
        public pNetMsgWorldBossResultRequest() { msgId = 13229; }
        public override int Length() {
            // 8 body bytes: pos then damage.
            return base.Length() + 4 + 4;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            // pos is written before damage, the order the receiving side reads them.
            BitConverter.GetBytes(pos).CopyTo(data, n); n += 4;
            BitConverter.GetBytes(damage).CopyTo(data, n); n += 4;
            return data;
        }
    }

    public class pNetMsgWorldBossResultRespone : pNetMessage {
        public byte result;
        public int flag;
        public pNetMsgWorldBossResultRespone() { msgId = 13230; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            // The body is 5 bytes: a byte result and an int flag.
            result = data[n++];
            flag = BitConverter.ToInt32(data, n); n += 4;
        }
    }

    public class pNetMsgGetDamageRewardRequest : pNetMessage {
        public int index;
        public pNetMsgGetDamageRewardRequest() { msgId = 13233; }
        public override int Length() {
            // 4 body bytes: the int index.
            return base.Length() + 4;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            BitConverter.GetBytes(index).CopyTo(data, n); n += 4;
            return data;
        }
    }

    public class pNetMsgGetDamageRewardRespone : pNetMessage {
        public byte result;
        public List<Reward_info> reward_list = new List<Reward_info>();
        public LimitInfo limit_info = new LimitInfo();
        public pNetMsgGetDamageRewardRespone() { msgId = 13234; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            result = data[n++];
            // Each reward takes 22 bytes. With a count of 2 the limit info starts 44 bytes after
            // the count and takes 12 more.
            short count_reward_list = BitConverter.ToInt16(data, n); n += 2;
            for (int i = 0; i < count_reward_list; i++) {
                Reward_info item = new Reward_info();
                item.obj_type = (PRODUCT_TYPE)BitConverter.ToInt16(data, n); n += 2;
                item.Obj_id = BitConverter.ToInt32(data, n); n += 4;
                item.obj_value = BitConverter.ToInt32(data, n); n += 4;
                item.Position = BitConverter.ToInt32(data, n); n += 4;
                // Expire_time is read unsigned, unlike the other reward fields.
                item.Expire_time = BitConverter.ToUInt32(data, n); n += 4;
                item.Item_type = BitConverter.ToInt32(data, n); n += 4;
                reward_list.Add(item);
            }
            limit_info.limit_type = BitConverter.ToInt32(data, n); n += 4;
            limit_info.limit_id = BitConverter.ToInt32(data, n); n += 4;
            limit_info.cur_limit_value = BitConverter.ToInt32(data, n); n += 4;
        }
    }
}
