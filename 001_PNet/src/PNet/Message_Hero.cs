// Messages: hero, nick name, head picture, strength and player notices.
// Each body follows the order of the class's fields: little-endian numbers, fixed-width zero-padded
// UTF-8 strings, other strings and lists after a 16-bit count (or after the count field named before them).
using System;
using System.Collections.Generic;
using System.Text;

namespace PNet {
    /// <summary>
    /// Request 10013 with no body; it inherits Length and ToBytes, so only the base part goes out.
    /// </summary>
    public class pNetMsgHeroinfoRequest : pNetMessage {
        public pNetMsgHeroinfoRequest() { msgId = 10013; }
    }

    /// <summary>
    /// Reply 10014: hero_type byte, a 20-byte nick field, hero_level (2), hero_exp (4) and
    /// head_icon (2), 29 bytes in all.
    /// </summary>
    public class pNetMsgHeroinfoRespone : pNetMessage {
        public byte hero_type;
        public string nick;
        public short hero_level;
        public int hero_exp;
        public short head_icon;
        public pNetMsgHeroinfoRespone() { msgId = 10014; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            hero_type = data[n++];
            // n advances by the full 20 whatever ParseString returns, so the later fields stay at
            // fixed offsets: hero_level is always at startIndex + 21 and head_icon at startIndex +
            // 27.
            nick = Tools.ParseString(data, n, 20); n += 20;
            hero_level = BitConverter.ToInt16(data, n); n += 2;
            hero_exp = BitConverter.ToInt32(data, n); n += 4;
            head_icon = BitConverter.ToInt16(data, n); n += 2;
        }
    }

    /// <summary>
    /// Request 10017 whose body is only the name, as a 20-byte field.
    /// </summary>
    public class pNetMsgCheckHeroNameRequest : pNetMessage {
        public string heroName;
        public pNetMsgCheckHeroNameRequest() { msgId = 10017; }
        public override int Length() {
            return base.Length() + 20;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            // Encoding.UTF8.GetBytes throws ArgumentNullException when given null, so heroName
            // must be set before ToBytes is called.
            byte[] b_heroName = Encoding.UTF8.GetBytes(heroName);
            // Copies at most 20 bytes. A shorter name leaves the rest as the zeros the new array
            // started with. A longer one is cut at byte 20, so seven 3-byte UTF-8 characters (21
            // bytes) keep six whole characters plus 2 bytes of the seventh.
            Array.Copy(b_heroName, 0, data, n, Math.Min(20, b_heroName.Length)); n += 20;
            return data;
        }
    }

    /// <summary>
    /// Reply 10018: one result byte.
    /// </summary>
    public class pNetMsgCheckHeroNameRespone : pNetMessage {
        public byte result;
        public pNetMsgCheckHeroNameRespone() { msgId = 10018; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            result = data[n++];
        }
    }

    /// <summary>
    /// Request 10019: a 20-byte name, a heroType byte and a 2-byte heroIcon, 23 bytes of body.
    /// </summary>
    public class pNetMsgCreateHero : pNetMessage {
        public string heroName;
        public byte heroType;
        public short heroIcon;
        public pNetMsgCreateHero() { msgId = 10019; }
        public override int Length() {
            return base.Length() + 20 + 1 + 2;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            byte[] b_heroName = Encoding.UTF8.GetBytes(heroName);
            Array.Copy(b_heroName, 0, data, n, Math.Min(20, b_heroName.Length)); n += 20;
            // heroType is stored straight into the array with a post-increment, taking exactly one
            // byte, so heroIcon starts at body offset 21.
            data[n++] = heroType;
            // BitConverter writes in host byte order, so heroIcon comes out little-endian only on
            // a little-endian machine.
            BitConverter.GetBytes(heroIcon).CopyTo(data, n); n += 2;
            return data;
        }
    }

    /// <summary>
    /// Reply 10020: result, hero_type, a 20-byte nick, then head_icon, 24 bytes.
    /// </summary>
    public class pNetMsgCreateHeroRespone : pNetMessage {
        public byte result;
        public byte hero_type;
        public string nick;
        public short head_icon;
        public pNetMsgCreateHeroRespone() { msgId = 10020; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            result = data[n++];
            hero_type = data[n++];
            // The name field is fixed at 20 bytes, so head_icon is always read at startIndex + 22,
            // however long the name is.
            nick = Tools.ParseString(data, n, 20); n += 20;
            head_icon = BitConverter.ToInt16(data, n); n += 2;
        }
    }

    /// <summary>
    /// Request 10801: nick_name as a 20-byte field, filled and cut the same way as in
    /// pNetMsgCheckHeroNameRequest, and likewise throwing if nick_name is null.
    /// </summary>
    public class pNetMsgChangeNickNameRequest : pNetMessage {
        public string nick_name;
        public pNetMsgChangeNickNameRequest() { msgId = 10801; }
        public override int Length() {
            return base.Length() + 20;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            byte[] b_nick_name = Encoding.UTF8.GetBytes(nick_name);
            Array.Copy(b_nick_name, 0, data, n, Math.Min(20, b_nick_name.Length)); n += 20;
            return data;
        }
    }

    /// <summary>
    /// Reply 10802 reads result as a 2-byte short rather than the single byte most replies here
    /// use, so nick_name starts at startIndex + 2.
    /// </summary>
    public class pNetMsgChangeNickNameResponse : pNetMessage {
        public short result;
        public string nick_name;
        public pNetMsgChangeNickNameResponse() { msgId = 10802; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            result = BitConverter.ToInt16(data, n); n += 2;
            nick_name = Tools.ParseString(data, n, 20); n += 20;
        }
    }

    /// <summary>
    /// Request 10803: a single 2-byte headPic_id.
    /// </summary>
    public class pNetMsgChangeHeadPicRequest : pNetMessage {
        public short headPic_id;
        public pNetMsgChangeHeadPicRequest() { msgId = 10803; }
        public override int Length() {
            return base.Length() + 2;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            BitConverter.GetBytes(headPic_id).CopyTo(data, n); n += 2;
            return data;
        }
    }

    /// <summary>
    /// Reply 10804: only new_headPic as a 2-byte value, with no result field.
    /// </summary>
    public class pNetMsgChangeHeadPicResponse : pNetMessage {
        public short new_headPic;
        public pNetMsgChangeHeadPicResponse() { msgId = 10804; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            new_headPic = BitConverter.ToInt16(data, n); n += 2;
        }
    }

    /// <summary>
    /// Reply 10411: hero_level (2 bytes) then hero_exp (4 bytes), with no result field.
    /// </summary>
    public class pNetMsgPlayerLevelUpRespone : pNetMessage {
        public short hero_level;
        public int hero_exp;
        public pNetMsgPlayerLevelUpRespone() { msgId = 10411; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            hero_level = BitConverter.ToInt16(data, n); n += 2;
            hero_exp = BitConverter.ToInt32(data, n); n += 4;
        }
    }

    /// <summary>
    /// Reply 10412: one 4-byte fight_score.
    /// </summary>
    public class pNetMsgFightCapacityRespone : pNetMessage {
        public int fight_score;
        public pNetMsgFightCapacityRespone() { msgId = 10412; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            fight_score = BitConverter.ToInt32(data, n); n += 4;
        }
    }

    /// <summary>
    /// Request 10045: one rewardStep byte, so the body is a single byte.
    /// </summary>
    public class pNetMsgOnlineRewardRequest : pNetMessage {
        public byte rewardStep;
        public pNetMsgOnlineRewardRequest() { msgId = 10045; }
        public override int Length() {
            return base.Length() + 1;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            data[n++] = rewardStep;
            return data;
        }
    }

    /// <summary>
    /// Reply 10046: result, rewardStep, then a 16-bit count of 22-byte GameRewardInfo entries; the
    /// count sits at startIndex + 2.
    /// </summary>
    public class pNetMsgOnlineRewardRespone : pNetMessage {
        public byte result;
        public byte rewardStep;
        public List<GameRewardInfo> reward_list = new List<GameRewardInfo>();
        public pNetMsgOnlineRewardRespone() { msgId = 10046; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            result = data[n++];
            rewardStep = data[n++];
            short count_reward_list = BitConverter.ToInt16(data, n); n += 2;
            for (int i = 0; i < count_reward_list; i++) {
                GameRewardInfo item = new GameRewardInfo();
                // Same 22-byte reward layout as the equipment sale reply; the 2-byte type is cast
                // to PRODUCT_TYPE without a range check.
                item.reward_type = (PRODUCT_TYPE)BitConverter.ToInt16(data, n); n += 2;
                item.reward_id = BitConverter.ToInt32(data, n); n += 4;
                item.reward_count = BitConverter.ToInt32(data, n); n += 4;
                item.item_pos = BitConverter.ToInt32(data, n); n += 4;
                item.item_expire_time = BitConverter.ToUInt32(data, n); n += 4;
                item.item_type = BitConverter.ToInt32(data, n); n += 4;
                // Entries are appended, so reusing the instance for another FromBytes call keeps
                // the earlier rewards in front.
                reward_list.Add(item);
            }
        }
    }

    /// <summary>
    /// Request 13187: a skip byte, then the play_time int, 5 bytes; play_time starts at body offset
    /// 1 with no padding.
    /// </summary>
    public class pNetMsgSkipJuqingRequest : pNetMessage {
        public byte skip;
        public int play_time;
        public pNetMsgSkipJuqingRequest() { msgId = 13187; }
        public override int Length() {
            return base.Length() + 1 + 4;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            data[n++] = skip;
            BitConverter.GetBytes(play_time).CopyTo(data, n); n += 4;
            return data;
        }
    }

    /// <summary>
    /// Reply 13188: one result byte.
    /// </summary>
    public class pNetMsgSkipJuqingRespone : pNetMessage {
        public byte result;
        public pNetMsgSkipJuqingRespone() { msgId = 13188; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            result = data[n++];
        }
    }

    /// <summary>
    /// Reply 13196: one result byte.
    /// </summary>
    public class pNetMsgDeviceTokenRespone : pNetMessage {
        public byte result;
        public pNetMsgDeviceTokenRespone() { msgId = 13196; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            result = data[n++];
        }
    }

    /// <summary>
    /// Request 13109 with no body beyond the base part.
    /// </summary>
    public class pNetMsgRefreshStrengthRequest : pNetMessage {
        public pNetMsgRefreshStrengthRequest() { msgId = 13109; }
    }

    /// <summary>
    /// Reply 13110: strength and last_strength_refresh_time, both 4-byte signed ints.
    /// </summary>
    public class pNetMsgRefreshStrengthRespone : pNetMessage {
        public int strength;
        public int last_strength_refresh_time;
        public pNetMsgRefreshStrengthRespone() { msgId = 13110; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            strength = BitConverter.ToInt32(data, n); n += 4;
            last_strength_refresh_time = BitConverter.ToInt32(data, n); n += 4;
        }
    }

    /// <summary>
    /// Request 13113 sends strength as 2 bytes, while the reply 13114 carries strength as a 4-byte
    /// int.
    /// </summary>
    public class pNetMsgBuyStrengthRequest : pNetMessage {
        public short strength;
        public pNetMsgBuyStrengthRequest() { msgId = 13113; }
        public override int Length() {
            return base.Length() + 2;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            BitConverter.GetBytes(strength).CopyTo(data, n); n += 2;
            return data;
        }
    }

    /// <summary>
    /// Reply 13114: result, buy_cost, a 2-byte buy_times, buy_count, strength and gems, 1 + 4 + 2 +
    /// 12 = 19 bytes; buy_count starts at startIndex + 7.
    /// </summary>
    public class pNetMsgBuyStrengthRespone : pNetMessage {
        public byte result;
        public int buy_cost;
        public short buy_times;
        public int buy_count;
        public int strength;
        public int gems;
        public pNetMsgBuyStrengthRespone() { msgId = 13114; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            result = data[n++];
            buy_cost = BitConverter.ToInt32(data, n); n += 4;
            buy_times = BitConverter.ToInt16(data, n); n += 2;
            buy_count = BitConverter.ToInt32(data, n); n += 4;
            strength = BitConverter.ToInt32(data, n); n += 4;
            gems = BitConverter.ToInt32(data, n); n += 4;
        }
    }

    /// <summary>
    /// Request 13253: times as a 2-byte short.
    /// </summary>
    public class pNetMsgFastBuyGoldRequest : pNetMessage {
        public short times;
        public pNetMsgFastBuyGoldRequest() { msgId = 13253; }
        public override int Length() {
            return base.Length() + 2;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            BitConverter.GetBytes(times).CopyTo(data, n); n += 2;
            return data;
        }
    }

    /// <summary>
    /// Reply 13254 orders its fields differently from 13114: result, buy_num, buy_cost, then a
    /// 2-byte buy_times, gold and gems. It is also 19 bytes, with the short at startIndex + 9.
    /// </summary>
    public class pNetMsgFastBuyGoldRespone : pNetMessage {
        public byte result;
        public int buy_num;
        public int buy_cost;
        public short buy_times;
        public int gold;
        public int gems;
        public pNetMsgFastBuyGoldRespone() { msgId = 13254; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            result = data[n++];
            buy_num = BitConverter.ToInt32(data, n); n += 4;
            buy_cost = BitConverter.ToInt32(data, n); n += 4;
            buy_times = BitConverter.ToInt16(data, n); n += 2;
            gold = BitConverter.ToInt32(data, n); n += 4;
            gems = BitConverter.ToInt32(data, n); n += 4;
        }
    }

    /// <summary>
    /// Request 13123 with no body beyond the base part.
    /// </summary>
    public class pNetMsgBuyProtectTimeRequest : pNetMessage {
        public pNetMsgBuyProtectTimeRequest() { msgId = 13123; }
    }

    /// <summary>
    /// Reply 13124: result, a 2-byte moneyType, then moneyValue, protectTime and protectCost as
    /// ints, 1 + 2 + 12 = 15 bytes.
    /// </summary>
    public class pNetMsgBuyProtectTimeRespone : pNetMessage {
        public byte result;
        public short moneyType;
        public int moneyValue;
        public int protectTime;
        public int protectCost;
        public pNetMsgBuyProtectTimeRespone() { msgId = 13124; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            result = data[n++];
            moneyType = BitConverter.ToInt16(data, n); n += 2;
            moneyValue = BitConverter.ToInt32(data, n); n += 4;
            protectTime = BitConverter.ToInt32(data, n); n += 4;
            protectCost = BitConverter.ToInt32(data, n); n += 4;
        }
    }

    /// <summary>
    /// Reply 13202: strength as a 2-byte short.
    /// </summary>
    public class pNetMsgPresentedStrengthRespone : pNetMessage {
        public short strength;
        public pNetMsgPresentedStrengthRespone() { msgId = 13202; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            strength = BitConverter.ToInt16(data, n); n += 2;
        }
    }

    /// <summary>
    /// Request 13215 with no body beyond the base part.
    /// </summary>
    public class pNetMsgVitActRequest : pNetMessage {
        public pNetMsgVitActRequest() { msgId = 13215; }
    }

    /// <summary>
    /// Reply 13216: a 16-bit count, then 12-byte entries of Id, BeginTime and EndTime as signed
    /// ints.
    /// </summary>
    public class pNetMsgVitActRespone : pNetMessage {
        public List<VitActInfo> vit_acts = new List<VitActInfo>();
        public pNetMsgVitActRespone() { msgId = 13216; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            short count_vit_acts = BitConverter.ToInt16(data, n); n += 2;
            for (int i = 0; i < count_vit_acts; i++) {
                VitActInfo item = new VitActInfo();
                item.Id = BitConverter.ToInt32(data, n); n += 4;
                item.BeginTime = BitConverter.ToInt32(data, n); n += 4;
                item.EndTime = BitConverter.ToInt32(data, n); n += 4;
                // Appended to the list created with the object, so a reused instance keeps earlier
                // entries.
                vit_acts.Add(item);
            }
        }
    }

    /// <summary>
    /// Request 13217: one 4-byte id.
    /// </summary>
    public class pNetMsgVitActGetRequest : pNetMessage {
        public int id;
        public pNetMsgVitActGetRequest() { msgId = 13217; }
        public override int Length() {
            return base.Length() + 4;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            BitConverter.GetBytes(id).CopyTo(data, n); n += 4;
            return data;
        }
    }

    /// <summary>
    /// Reply 13218 reads result as a 4-byte int, so id starts at startIndex + 4 and the reward
    /// count at startIndex + 8.
    /// </summary>
    public class pNetMsgVitActGetRespone : pNetMessage {
        public int result;
        public int id;
        public List<GameRewardInfo> reward_list = new List<GameRewardInfo>();
        public pNetMsgVitActGetRespone() { msgId = 13218; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            result = BitConverter.ToInt32(data, n); n += 4;
            id = BitConverter.ToInt32(data, n); n += 4;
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

    /// <summary>
    /// Request 13199: the friend_id int, then a type byte, 5 bytes.
    /// </summary>
    public class pNetMsgFriendInterRequest : pNetMessage {
        public int friend_id;
        public byte type;
        public pNetMsgFriendInterRequest() { msgId = 13199; }
        public override int Length() {
            return base.Length() + 4 + 1;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            BitConverter.GetBytes(friend_id).CopyTo(data, n); n += 4;
            data[n++] = type;
            return data;
        }
    }

    /// <summary>
    /// Reply 13200: a result byte, then a type byte, 2 bytes read from startIndex.
    /// </summary>
    public class pNetMsgFriendInterRespone : pNetMessage {
        public byte result;
        public byte type;
        public pNetMsgFriendInterRespone() { msgId = 13200; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            result = data[n++];
            type = data[n++];
        }
    }
}
