// Messages: mall and tavern.
// Each body follows the order of the class's fields: little-endian numbers, fixed-width zero-padded
// UTF-8 strings, other strings and lists after a 16-bit count (or after the count field named before them).
using System;
using System.Collections.Generic;

namespace PNet {
    /// <summary>
    /// A fixed 10-byte body in the order soldier_id, money_value, money_type.
    /// </summary>
    public class pNetMsgBuyTavernItemRequest : pNetMessage {
        public int soldier_id;
        public int money_value;
        public short money_type;
        public pNetMsgBuyTavernItemRequest() { msgId = 10311; }
        public override int Length() {
            return base.Length() + 4 + 4 + 2;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            BitConverter.GetBytes(soldier_id).CopyTo(data, n); n += 4;
            BitConverter.GetBytes(money_value).CopyTo(data, n); n += 4;
            BitConverter.GetBytes(money_type).CopyTo(data, n); n += 2;
            return data;
        }
    }

    public class pNetMsgBuyTavernItemRespone : pNetMessage {
        public byte result;
        public int soldier_id;
        public short money_type;
        public int money_value;
        public pNetMsgBuyTavernItemRespone() { msgId = 10312; }
        /// <summary>
        /// Reads 11 bytes: the result byte and soldier_id, then money_type before money_value.
        /// Those two fields come in the reverse of the request's order, so they cannot share one
        /// layout.
        /// </summary>
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            result = data[n++];
            soldier_id = BitConverter.ToInt32(data, n); n += 4;
            money_type = BitConverter.ToInt16(data, n); n += 2;
            money_value = BitConverter.ToInt32(data, n); n += 4;
        }
    }

    public class pNetMsgGetTavernInfoRequest : pNetMessage {
        public pNetMsgGetTavernInfoRequest() { msgId = 10313; }
    }

    public class pNetMsgGetTavernInfoRespone : pNetMessage {
        public TavernInfo tavern_info = new TavernInfo();
        public pNetMsgGetTavernInfoRespone() { msgId = 10314; }
        /// <summary>
        /// A 12-byte header (two single bytes, startIndex, total_num, 16-bit count) is followed by
        /// 16 bytes per item (4 + 2 + 4 + 2 + 4). Five items read 12 + 80 = 92 bytes.
        /// </summary>
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            tavern_info.shop_area = data[n++];
            // The tavern-wide money_type is a single byte, while each item's money_type below
            // takes 16 bits.
            tavern_info.money_type = data[n++];
            // tavern_info.startIndex is a value read from the body and has no link to the method's
            // startIndex parameter.
            tavern_info.startIndex = BitConverter.ToInt32(data, n); n += 4;
            tavern_info.total_num = BitConverter.ToInt32(data, n); n += 4;
            // The item list is replaced on each call, so, unlike the responses that append to a
            // list made at construction, reading again drops earlier items.
            tavern_info.itemInfo = new List<TavernItemInfo>();
            short count_itemInfo = BitConverter.ToInt16(data, n); n += 2;
            for (int i = 0; i < count_itemInfo; i++) {
                TavernItemInfo item = new TavernItemInfo();
                item.soldier_id = BitConverter.ToInt32(data, n); n += 4;
                item.money_type = BitConverter.ToInt16(data, n); n += 2;
                item.money_value = BitConverter.ToInt32(data, n); n += 4;
                item.show_tag = BitConverter.ToInt16(data, n); n += 2;
                item.player_honor_needed = BitConverter.ToInt32(data, n); n += 4;
                tavern_info.itemInfo.Add(item);
            }
        }
    }

    public class pNetMsgMallItemListRequest : pNetMessage {
        public byte shop_area;
        public pNetMsgMallItemListRequest() { msgId = 10351; }
        /// <summary>
        /// The body is a single shop_area byte.
        /// </summary>
        public override int Length() {
            return base.Length() + 1;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            data[n++] = shop_area;
            return data;
        }
    }

    public class pNetMsgMallItemListRespone : pNetMessage {
        public byte shop_area;
        public List<MallItemInfo> item_list = new List<MallItemInfo>();
        public pNetMsgMallItemListRespone() { msgId = 10352; }
        /// <summary>
        /// Reads one shop_area byte and a 16-bit count, then 48 bytes per item, so four items take
        /// 3 + 192 = 195 bytes. The single-byte fields (item_type, buy_ind, shop_type, gift_ind)
        /// sit between wider ones, so each read must keep its exact width for the following fields
        /// to line up.
        /// </summary>
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            shop_area = data[n++];
            short count_item_list = BitConverter.ToInt16(data, n); n += 2;
            for (int i = 0; i < count_item_list; i++) {
                MallItemInfo item = new MallItemInfo();
                item.shop_id = BitConverter.ToInt32(data, n); n += 4;
                item.item_id = BitConverter.ToInt32(data, n); n += 4;
                item.item_type = data[n++];
                item.money_type = BitConverter.ToInt16(data, n); n += 2;
                item.money_value = BitConverter.ToInt32(data, n); n += 4;
                item.show_tag = BitConverter.ToInt16(data, n); n += 2;
                item.show_order = BitConverter.ToInt16(data, n); n += 2;
                item.buy_ind = data[n++];
                item.vip_limit = BitConverter.ToInt16(data, n); n += 2;
                item.item_cnt = BitConverter.ToInt32(data, n); n += 4;
                item.item_bonnus = BitConverter.ToInt32(data, n); n += 4;
                item.shop_type = data[n++];
                item.start_time = BitConverter.ToInt32(data, n); n += 4;
                item.end_time = BitConverter.ToInt32(data, n); n += 4;
                item.gift_ind = data[n++];
                item.limit_type = BitConverter.ToInt32(data, n); n += 4;
                item.limit_value = BitConverter.ToInt32(data, n); n += 4;
                item_list.Add(item);
            }
        }
    }

    public class pNetMsgBuyItemRequest : pNetMessage {
        public int shop_id;
        public pNetMsgBuyItemRequest() { msgId = 10353; }
        /// <summary>
        /// The body is the 4-byte shop_id alone.
        /// </summary>
        public override int Length() {
            return base.Length() + 4;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            BitConverter.GetBytes(shop_id).CopyTo(data, n); n += 4;
            return data;
        }
    }
}
