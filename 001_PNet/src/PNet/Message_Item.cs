// Messages: bag items, boxes, chests and star stones.
// Each body follows the order of the class's fields: little-endian numbers, fixed-width zero-padded
// UTF-8 strings, other strings and lists after a 16-bit count (or after the count field named before them).
using System;
using System.Collections.Generic;

namespace PNet {
    /// <summary>
    /// Defines the byte layout of the bag, item, box, chest and star-stone messages, as request and
    /// response classes built on pNetMessage. Each request class with fields overrides Length and
    /// ToBytes. The buffer is sized by Length(), the base bytes go first, and the fields follow at
    /// a running offset. Each response class with fields overrides FromBytes and reads from
    /// startIndex, appending list entries to lists that start empty with the object. The classes
    /// share no state; each class's Length must still agree with the bytes its ToBytes writes.
    /// </summary>
    public class pNetMsgUpgradeBagsRequest : pNetMessage {
        /// <summary>
        /// No fields and no overrides, so Length and ToBytes are pNetMessage's own and the message
        /// is only the base bytes.
        /// </summary>
        public pNetMsgUpgradeBagsRequest() { msgId = 10063; }
    }

    public class pNetMsgUpgradeBagsRespone : pNetMessage {
        /// <summary>
        /// No FromBytes override, so a received body is handled only by pNetMessage.
        /// </summary>
        public pNetMsgUpgradeBagsRespone() { msgId = 10064; }
    }

    public class pNetMsgSortBagsRequest : pNetMessage {
        /// <summary>
        /// Written as the leading 16-bit count. The number of entries written and the buffer size
        /// come from bagInfo.Length instead.
        /// </summary>
        public short bagCurCount;
        /// <summary>
        /// Starts as an empty array, so an unset request serialises to the base plus the 2-byte
        /// count. Entries are read without a null check, so a null element throws in ToBytes.
        /// </summary>
        public ItemData[] bagInfo = new ItemData[0];
        public pNetMsgSortBagsRequest() { msgId = 10065; }
        public override int Length() {
            // 12 bytes per entry, so a bag of 5 items gives base + 2 + 60.
            return base.Length() + 2 + bagInfo.Length * 12;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            BitConverter.GetBytes(bagCurCount).CopyTo(data, n); n += 2;
            for (int i = 0; i < bagInfo.Length; i++) {
                // Entries go out as itemId, itemCount, itemPos. The item responses below read
                // itemPos first and carry six fields, so the two layouts are not interchangeable.
                BitConverter.GetBytes(bagInfo[i].itemId).CopyTo(data, n); n += 4;
                BitConverter.GetBytes(bagInfo[i].itemCount).CopyTo(data, n); n += 4;
                BitConverter.GetBytes(bagInfo[i].itemPos).CopyTo(data, n); n += 4;
            }
            return data;
        }
    }

    public class pNetMsgGetUserBonusInfoRequest : pNetMessage {
        public pNetMsgGetUserBonusInfoRequest() { msgId = 10066; }
    }

    public class pNetMsgGetUserBonusInfoRespone : pNetMessage {
        public List<PlayerBonusInfo> bonus_list = new List<PlayerBonusInfo>();
        public pNetMsgGetUserBonusInfoRespone() { msgId = 10067; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            // Each bonus entry is 16 bytes: four 4-byte ints in the order of the assignments
            // below.
            short count_bonus_list = BitConverter.ToInt16(data, n); n += 2;
            for (int i = 0; i < count_bonus_list; i++) {
                PlayerBonusInfo item = new PlayerBonusInfo();
                item.iBonusMainType = BitConverter.ToInt32(data, n); n += 4;
                item.iBonusSubType = BitConverter.ToInt32(data, n); n += 4;
                item.iValue = BitConverter.ToInt32(data, n); n += 4;
                item.iValueEx = BitConverter.ToInt32(data, n); n += 4;
                bonus_list.Add(item);
            }
        }
    }

    public class pNetMsgUseItemRequest : pNetMessage {
        public int itemId;
        /// <summary>
        /// itemPos is 2 bytes here, while ItemData entries keep a position in 4 bytes.
        /// </summary>
        public short itemPos;
        public int itemQuantity;
        public pNetMsgUseItemRequest() { msgId = 10068; }
        public override int Length() {
            // 10 body bytes: itemId 4, itemPos 2, itemQuantity 4.
            return base.Length() + 4 + 2 + 4;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            BitConverter.GetBytes(itemId).CopyTo(data, n); n += 4;
            BitConverter.GetBytes(itemPos).CopyTo(data, n); n += 2;
            BitConverter.GetBytes(itemQuantity).CopyTo(data, n); n += 4;
            return data;
        }
    }

    public class pNetMsgUseItemRespone : pNetMessage {
        public int itemId;
        public short itemPos;
        public int itemQuantity;
        public pNetMsgUseItemRespone() { msgId = 10075; }
        /// <summary>
        /// Reads back the same 10 bytes, in the same order the request writes them.
        /// </summary>
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            itemId = BitConverter.ToInt32(data, n); n += 4;
            itemPos = BitConverter.ToInt16(data, n); n += 2;
            itemQuantity = BitConverter.ToInt32(data, n); n += 4;
        }
    }

    /// <summary>
    /// Same fields, widths and order as pNetMsgUseItemRequest; only msgId differs.
    /// </summary>
    public class pNetMsgUseScrollRequest : pNetMessage {
        public int itemId;
        public short itemPos;
        public int itemQuantity;
        public pNetMsgUseScrollRequest() { msgId = 10069; }
        public override int Length() {
            return base.Length() + 4 + 2 + 4;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            BitConverter.GetBytes(itemId).CopyTo(data, n); n += 4;
            BitConverter.GetBytes(itemPos).CopyTo(data, n); n += 2;
            BitConverter.GetBytes(itemQuantity).CopyTo(data, n); n += 4;
            return data;
        }
    }

    public class pNetMsgUseScrollRespone : pNetMessage {
        public int itemId;
        public short itemPos;
        public int itemQuantity;
        public pNetMsgUseScrollRespone() { msgId = 10070; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            itemId = BitConverter.ToInt32(data, n); n += 4;
            itemPos = BitConverter.ToInt16(data, n); n += 2;
            itemQuantity = BitConverter.ToInt32(data, n); n += 4;
        }
    }

    public class pNetMsgUseBoxRequest : pNetMessage {
        public int itemId;
        public short itemPos;
        public pNetMsgUseBoxRequest() { msgId = 10071; }
        public override int Length() {
            // 6 body bytes: itemId 4, then itemPos 2.
            return base.Length() + 4 + 2;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            BitConverter.GetBytes(itemId).CopyTo(data, n); n += 4;
            BitConverter.GetBytes(itemPos).CopyTo(data, n); n += 2;
            return data;
        }
    }

    public class pNetMsgUseBoxRespone : pNetMessage {
        public int itemId;
        public short itemPos;
        /// <summary>
        /// Only appended to by FromBytes, so reusing one object for a second parse keeps the
        /// earlier entries.
        /// </summary>
        public List<ItemData> itemData = new List<ItemData>();
        public pNetMsgUseBoxRespone() { msgId = 10072; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            itemId = BitConverter.ToInt32(data, n); n += 4;
            itemPos = BitConverter.ToInt16(data, n); n += 2;
            // The count comes after the 6-byte itemId and itemPos, at startIndex + 6.
            short count_itemData = BitConverter.ToInt16(data, n); n += 2;
            for (int i = 0; i < count_itemData; i++) {
                ItemData item = new ItemData();
                // Each ItemData entry is 24 bytes: position, id, count, type, then two unsigned
                // 4-byte times. pNetMsgGetUserItemRespone reads the same layout.
                item.itemPos = BitConverter.ToInt32(data, n); n += 4;
                item.itemId = BitConverter.ToInt32(data, n); n += 4;
                item.itemCount = BitConverter.ToInt32(data, n); n += 4;
                item.itemType = BitConverter.ToInt32(data, n); n += 4;
                item.cd_time = BitConverter.ToUInt32(data, n); n += 4;
                item.itemExpireTime = BitConverter.ToUInt32(data, n); n += 4;
                itemData.Add(item);
            }
        }
    }

    public class pNetMsgSellItemRequest : pNetMessage {
        public int itemId;
        public short itemPos;
        /// <summary>
        /// Sent as a signed 4-byte value.
        /// </summary>
        public int itemDeltaCount;
        public pNetMsgSellItemRequest() { msgId = 10078; }
        public override int Length() {
            return base.Length() + 4 + 2 + 4;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            BitConverter.GetBytes(itemId).CopyTo(data, n); n += 4;
            BitConverter.GetBytes(itemPos).CopyTo(data, n); n += 2;
            BitConverter.GetBytes(itemDeltaCount).CopyTo(data, n); n += 4;
            return data;
        }
    }

    public class pNetMsgSellItemRespone : pNetMessage {
        public int itemId;
        public short itemPos;
        public int itemDeltaCount;
        public pNetMsgSellItemRespone() { msgId = 10079; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            itemId = BitConverter.ToInt32(data, n); n += 4;
            itemPos = BitConverter.ToInt16(data, n); n += 2;
            itemDeltaCount = BitConverter.ToInt32(data, n); n += 4;
        }
    }

    public class pNetMsgExchangeItemPosRequest : pNetMessage {
        /// <summary>
        /// aimPos goes before curPos, and the response reads them back in that order.
        /// </summary>
        public short aimPos;
        public short curPos;
        public pNetMsgExchangeItemPosRequest() { msgId = 10082; }
        public override int Length() {
            return base.Length() + 2 + 2;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            BitConverter.GetBytes(aimPos).CopyTo(data, n); n += 2;
            BitConverter.GetBytes(curPos).CopyTo(data, n); n += 2;
            return data;
        }
    }

    public class pNetMsgEchangeItemPosRespone : pNetMessage {
        public short aimPos;
        public short curPos;
        public pNetMsgEchangeItemPosRespone() { msgId = 10083; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            aimPos = BitConverter.ToInt16(data, n); n += 2;
            curPos = BitConverter.ToInt16(data, n); n += 2;
        }
    }

    public class pNetMsgQuickbuyZengZhiRequest : pNetMessage {
        public int shopId;
        /// <summary>
        /// One raw byte after the 4-byte shopId, making a 5-byte body.
        /// </summary>
        public byte moneyType;
        public pNetMsgQuickbuyZengZhiRequest() { msgId = 10177; }
        public override int Length() {
            return base.Length() + 4 + 1;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            BitConverter.GetBytes(shopId).CopyTo(data, n); n += 4;
            data[n++] = moneyType;
            return data;
        }
    }

    public class pNetMsgQuickbuyZengZhiRespone : pNetMessage {
        public byte moneyType;
        /// <summary>
        /// Read as a signed 4-byte int, so a negative change comes through as negative.
        /// </summary>
        public int moneyDetla;
        public pNetMsgQuickbuyZengZhiRespone() { msgId = 10178; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            moneyType = data[n++];
            moneyDetla = BitConverter.ToInt32(data, n); n += 4;
        }
    }

    public class pNetMsgDelItemOnTimeOutRequest : pNetMessage {
        public int itemID;
        public short itemPos;
        public pNetMsgDelItemOnTimeOutRequest() { msgId = 10179; }
        public override int Length() {
            return base.Length() + 4 + 2;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            BitConverter.GetBytes(itemID).CopyTo(data, n); n += 4;
            BitConverter.GetBytes(itemPos).CopyTo(data, n); n += 2;
            return data;
        }
    }

    public class pNetMsgDelItemOnTimeOutRespone : pNetMessage {
        public byte result;
        /// <summary>
        /// serverTime is read as a signed 4-byte int, whereas the item time fields elsewhere in
        /// this file are unsigned.
        /// </summary>
        public int serverTime;
        public int itemID;
        public short itemPos;
        public pNetMsgDelItemOnTimeOutRespone() { msgId = 10180; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            // Body is 11 bytes: result 1, serverTime 4, itemID 4, itemPos 2.
            result = data[n++];
            serverTime = BitConverter.ToInt32(data, n); n += 4;
            itemID = BitConverter.ToInt32(data, n); n += 4;
            itemPos = BitConverter.ToInt16(data, n); n += 2;
        }
    }

    public class pNetMsgUseItemInGameRequest : pNetMessage {
        public int item_id;
        /// <summary>
        /// 4-byte body holding only item_id.
        /// </summary>
        public pNetMsgUseItemInGameRequest() { msgId = 10357; }
        public override int Length() {
            return base.Length() + 4;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            BitConverter.GetBytes(item_id).CopyTo(data, n); n += 4;
            return data;
        }
    }

    public class pNetMsgGetUserItemRequest : pNetMessage {
        public pNetMsgGetUserItemRequest() { msgId = 13051; }
    }

    public class pNetMsgGetUserItemRespone : pNetMessage {
        public List<ItemData> item_list = new List<ItemData>();
        public pNetMsgGetUserItemRespone() { msgId = 13052; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            // The count is the first thing in the body, followed by 24-byte entries, so 3 items
            // take 2 + 72 bytes.
            short count_item_list = BitConverter.ToInt16(data, n); n += 2;
            for (int i = 0; i < count_item_list; i++) {
                ItemData item = new ItemData();
                item.itemPos = BitConverter.ToInt32(data, n); n += 4;
                item.itemId = BitConverter.ToInt32(data, n); n += 4;
                item.itemCount = BitConverter.ToInt32(data, n); n += 4;
                item.itemType = BitConverter.ToInt32(data, n); n += 4;
                item.cd_time = BitConverter.ToUInt32(data, n); n += 4;
                item.itemExpireTime = BitConverter.ToUInt32(data, n); n += 4;
                item_list.Add(item);
            }
        }
    }

    public class pNetMsgSellItemsRequest : pNetMessage {
        public int pos;
        public int num;
        public pNetMsgSellItemsRequest() { msgId = 13209; }
        public override int Length() {
            // pos and num are both 4 bytes here, unlike the 2-byte positions of the single-item
            // messages above.
            return base.Length() + 4 + 4;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            BitConverter.GetBytes(pos).CopyTo(data, n); n += 4;
            BitConverter.GetBytes(num).CopyTo(data, n); n += 4;
            return data;
        }
    }

    public class pNetMsgSellItemsRespone : pNetMessage {
        public byte result;
        public int pos;
        public int num;
        public PRODUCT_TYPE cost_type;
        public int cost_cur_value;
        public pNetMsgSellItemsRespone() { msgId = 13210; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            result = data[n++];
            pos = BitConverter.ToInt32(data, n); n += 4;
            num = BitConverter.ToInt32(data, n); n += 4;
            // cost_type takes 2 bytes and is cast to PRODUCT_TYPE. The whole body is 1 + 4 + 4 + 2
            // + 4 = 15 bytes.
            cost_type = (PRODUCT_TYPE)BitConverter.ToInt16(data, n); n += 2;
            cost_cur_value = BitConverter.ToInt32(data, n); n += 4;
        }
    }

    public class pNetMsgOpenChestRequest : pNetMessage {
        public int chest_pos;
        public int key_pos;
        public int num;
        public pNetMsgOpenChestRequest() { msgId = 13211; }
        public override int Length() {
            // 12 body bytes: chest_pos, key_pos and num, in that order.
            return base.Length() + 4 + 4 + 4;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            BitConverter.GetBytes(chest_pos).CopyTo(data, n); n += 4;
            BitConverter.GetBytes(key_pos).CopyTo(data, n); n += 4;
            BitConverter.GetBytes(num).CopyTo(data, n); n += 4;
            return data;
        }
    }

    public class pNetMsgOpenChestRespone : pNetMessage {
        public byte result;
        public int chest_pos;
        public int chest_num;
        public int key_pos;
        public int key_num;
        public List<GameRewardInfo> reward_list = new List<GameRewardInfo>();
        public pNetMsgOpenChestRespone() { msgId = 13212; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            // The five fixed fields take 17 bytes, so the reward count sits at startIndex + 17.
            result = data[n++];
            chest_pos = BitConverter.ToInt32(data, n); n += 4;
            chest_num = BitConverter.ToInt32(data, n); n += 4;
            key_pos = BitConverter.ToInt32(data, n); n += 4;
            key_num = BitConverter.ToInt32(data, n); n += 4;
            short count_reward_list = BitConverter.ToInt16(data, n); n += 2;
            for (int i = 0; i < count_reward_list; i++) {
                GameRewardInfo item = new GameRewardInfo();
                // Each reward is 22 bytes: a 2-byte type cast to PRODUCT_TYPE, then id, count,
                // position, an unsigned expiry and a type. This matches the Reward_info entries
                // read by the instance responses.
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

    public class pNetMsgChestRelationshipRequest : pNetMessage {
        public pNetMsgChestRelationshipRequest() { msgId = 13213; }
    }

    public class pNetMsgChestRelationshipRespone : pNetMessage {
        /// <summary>
        /// Appended to by FromBytes, never cleared.
        /// </summary>
        public List<ChestKeyRelationship> relationship_list = new List<ChestKeyRelationship>();
        public pNetMsgChestRelationshipRespone() { msgId = 13214; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            // Each pair is 8 bytes, chest_id then key_id. A negative 16-bit count gives an empty
            // list.
            short count_relationship_list = BitConverter.ToInt16(data, n); n += 2;
            for (int i = 0; i < count_relationship_list; i++) {
                ChestKeyRelationship item = new ChestKeyRelationship();
                item.chest_id = BitConverter.ToInt32(data, n); n += 4;
                item.key_id = BitConverter.ToInt32(data, n); n += 4;
                relationship_list.Add(item);
            }
        }
    }

    public class pNetMsgBuyStarStoneRequest : pNetMessage {
        public int index;
        public pNetMsgBuyStarStoneRequest() { msgId = 13231; }
        public override int Length() {
            // 4-byte body holding index.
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

    public class pNetMsgBuyStarStoneRespone : pNetMessage {
        public byte result;
        public int pos;
        public int stone_count;
        public int credit_value;
        public pNetMsgBuyStarStoneRespone() { msgId = 13232; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            // 13-byte body: a 1-byte result, then pos, stone_count and credit_value as 4-byte
            // ints.
            result = data[n++];
            pos = BitConverter.ToInt32(data, n); n += 4;
            stone_count = BitConverter.ToInt32(data, n); n += 4;
            credit_value = BitConverter.ToInt32(data, n); n += 4;
        }
    }
}
