// Messages: limits, consume gifts, level rewards and daily first recharge.
// Each body follows the order of the class's fields: little-endian numbers, fixed-width zero-padded
// UTF-8 strings, other strings and lists after a 16-bit count (or after the count field named before them).
using System;
using System.Collections.Generic;

namespace PNet {
    /// <summary>
    /// A request without fields sends only the header that pNetMessage.ToBytes builds; the
    /// constructor just sets msgId, and in this file each reply's msgId is its request's plus one.
    /// </summary>
    public class pNetMsgConsumeInfoRequest : pNetMessage {
        public pNetMsgConsumeInfoRequest() { msgId = 13169; }
    }

    public class pNetMsgConsumeInfoRespone : pNetMessage {
        /// <summary>
        /// FromBytes appends to this list, so parsing a second body into the same instance keeps
        /// the first body's entries.
        /// </summary>
        public List<int> consume_list = new List<int>();
        public pNetMsgConsumeInfoRespone() { msgId = 13170; }
        /// <summary>
        /// Every FromBytes here reads with a running offset n, so fields must be read in wire order
        /// and each read must advance n by its width. Counts are signed 16-bit, so a count above
        /// 32767 reads as negative and the loop adds nothing.
        /// </summary>
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            short count_consume_list = BitConverter.ToInt16(data, n); n += 2;
            for (int i = 0; i < count_consume_list; i++) {
                consume_list.Add(BitConverter.ToInt32(data, n)); n += 4;
            }
        }
    }

    public class pNetMsgPlayerLimitRequest : pNetMessage {
        public pNetMsgPlayerLimitRequest() { msgId = 13203; }
    }

    public class pNetMsgPlayerLimitRespone : pNetMessage {
        public List<LimitInfo> limit_list = new List<LimitInfo>();
        public pNetMsgPlayerLimitRespone() { msgId = 13204; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            // Each entry is 12 bytes (three ints): a count of 2 means 2 + 24 = 26 body bytes. A
            // body shorter than its count implies makes BitConverter throw.
            short count_limit_list = BitConverter.ToInt16(data, n); n += 2;
            for (int i = 0; i < count_limit_list; i++) {
                LimitInfo item = new LimitInfo();
                item.limit_type = BitConverter.ToInt32(data, n); n += 4;
                item.limit_id = BitConverter.ToInt32(data, n); n += 4;
                item.cur_limit_value = BitConverter.ToInt32(data, n); n += 4;
                limit_list.Add(item);
            }
        }
    }

    public class pNetMsgDailyFirstRechargeRequest : pNetMessage {
        public pNetMsgDailyFirstRechargeRequest() { msgId = 13235; }
    }

    public class pNetMsgDailyFirstRechargeRespone : pNetMessage {
        public List<ItemInfo> item_list = new List<ItemInfo>();
        public pNetMsgDailyFirstRechargeRespone() { msgId = 13236; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            short count_item_list = BitConverter.ToInt16(data, n); n += 2;
            for (int i = 0; i < count_item_list; i++) {
                ItemInfo item = new ItemInfo();
                // These entries are 9 bytes: a one-byte type before two ints, unlike
                // GameRewardInfo, which starts with a 16-bit reward_type.
                item.type = data[n++];
                item.id = BitConverter.ToInt32(data, n); n += 4;
                item.value = BitConverter.ToInt32(data, n); n += 4;
                item_list.Add(item);
            }
        }
    }

    public class pNetMsgDailyFirstRechargeRewardRequest : pNetMessage {
        public pNetMsgDailyFirstRechargeRewardRequest() { msgId = 13237; }
    }

    public class pNetMsgDailyFirstRechargeRewardRespone : pNetMessage {
        public byte result;
        public List<GameRewardInfo> reward_list = new List<GameRewardInfo>();
        public LimitInfo limit_info = new LimitInfo();
        public pNetMsgDailyFirstRechargeRewardRespone() { msgId = 13238; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            // Body: result byte, reward list at 22 bytes per entry, then a 12-byte LimitInfo after
            // the list; one reward gives 1 + 2 + 22 + 12 = 37 bytes.
            result = data[n++];
            short count_reward_list = BitConverter.ToInt16(data, n); n += 2;
            for (int i = 0; i < count_reward_list; i++) {
                GameRewardInfo item = new GameRewardInfo();
                // The cast to PRODUCT_TYPE accepts any 16-bit value; a number the enum does not
                // name stays an unnamed value instead of failing.
                item.reward_type = (PRODUCT_TYPE)BitConverter.ToInt16(data, n); n += 2;
                item.reward_id = BitConverter.ToInt32(data, n); n += 4;
                item.reward_count = BitConverter.ToInt32(data, n); n += 4;
                item.item_pos = BitConverter.ToInt32(data, n); n += 4;
                // The expiry is read as unsigned, unlike the signed ints around it.
                item.item_expire_time = BitConverter.ToUInt32(data, n); n += 4;
                item.item_type = BitConverter.ToInt32(data, n); n += 4;
                reward_list.Add(item);
            }
            // limit_info is a struct field, so its members are set in place. A reply whose list is
            // empty still carries this trailing block, directly after the count.
            limit_info.limit_type = BitConverter.ToInt32(data, n); n += 4;
            limit_info.limit_id = BitConverter.ToInt32(data, n); n += 4;
            limit_info.cur_limit_value = BitConverter.ToInt32(data, n); n += 4;
        }
    }

    public class pNetLevelRewardInfoRequest : pNetMessage {
        public pNetLevelRewardInfoRequest() { msgId = 13241; }
    }

    public class pNetMsgLevelRewardInfoRespones : pNetMessage {
        public List<LevelRewardInfo> level_reward_list = new List<LevelRewardInfo>();
        public pNetMsgLevelRewardInfoRespones() { msgId = 13242; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            short count_level_reward_list = BitConverter.ToInt16(data, n); n += 2;
            for (int i = 0; i < count_level_reward_list; i++) {
                LevelRewardInfo item = new LevelRewardInfo();
                // 6 bytes per entry: a 16-bit level, then the int id.
                item.level = BitConverter.ToInt16(data, n); n += 2;
                item.id = BitConverter.ToInt32(data, n); n += 4;
                level_reward_list.Add(item);
            }
        }
    }

    public class pNetLevelRewardRequest : pNetMessage {
        public short level;
        public pNetLevelRewardRequest() { msgId = 13243; }
        /// <summary>
        /// ToBytes uses Length to size its buffer, so a field added to one must be added to the
        /// other; here the short level adds 2 bytes after the base header.
        /// </summary>
        public override int Length() {
            return base.Length() + 2;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            // The base header is copied to offset 0 and n then skips base.Length() bytes, which
            // relies on base.ToBytes returning exactly that many.
            base.ToBytes().CopyTo(data, n); n += base.Length();
            // GetBytes of a short yields 2 bytes, matching the + 2 in Length.
            BitConverter.GetBytes(level).CopyTo(data, n); n += 2;
            return data;
        }
    }

    public class pNetMsgLevelRewardRespones : pNetMessage {
        public byte result;
        public List<GameRewardInfo> reward_list = new List<GameRewardInfo>();
        public LimitInfo limit_info = new LimitInfo();
        public pNetMsgLevelRewardRespones() { msgId = 13244; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            // Same layout as the daily first-recharge reward reply: result, 22-byte rewards, then
            // the limit counter.
            result = data[n++];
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
            limit_info.limit_type = BitConverter.ToInt32(data, n); n += 4;
            limit_info.limit_id = BitConverter.ToInt32(data, n); n += 4;
            limit_info.cur_limit_value = BitConverter.ToInt32(data, n); n += 4;
        }
    }

    public class pNetMsgConsumeGiftInfoRequest : pNetMessage {
        public pNetMsgConsumeGiftInfoRequest() { msgId = 13257; }
    }

    public class pNetMsgConsumeGiftInfoRespone : pNetMessage {
        public List<GiftInfo> gift_list = new List<GiftInfo>();
        public pNetMsgConsumeGiftInfoRespone() { msgId = 13258; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            short count_gift_list = BitConverter.ToInt16(data, n); n += 2;
            for (int i = 0; i < count_gift_list; i++) {
                GiftInfo item = new GiftInfo();
                // 9-byte entries: type byte, gift_id, count.
                item.type = data[n++];
                item.gift_id = BitConverter.ToInt32(data, n); n += 4;
                item.count = BitConverter.ToInt32(data, n); n += 4;
                gift_list.Add(item);
            }
        }
    }

    public class pNetMsgGetConsumeGiftRequest : pNetMessage {
        public byte gift_type;
        public int gift_count;
        public pNetMsgGetConsumeGiftRequest() { msgId = 13259; }
        public override int Length() {
            // One byte for gift_type and four for gift_count; ToBytes writes them in that order.
            return base.Length() + 1 + 4;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            data[n++] = gift_type;
            BitConverter.GetBytes(gift_count).CopyTo(data, n); n += 4;
            return data;
        }
    }

    public class pNetMsgGetConsumeGiftRespone : pNetMessage {
        public byte result;
        public byte gift_type;
        public List<GameRewardInfo> reward_list = new List<GameRewardInfo>();
        public pNetMsgGetConsumeGiftRespone() { msgId = 13260; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            result = data[n++];
            // gift_type sits between result and the reward count, so the list starts 2 bytes into
            // the body; one reward makes a 1 + 1 + 2 + 22 = 26-byte body.
            gift_type = data[n++];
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
}
