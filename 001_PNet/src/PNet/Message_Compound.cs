// Messages: recipes and compounding.
// Each body follows the order of the class's fields: little-endian numbers, fixed-width zero-padded
// UTF-8 strings, other strings and lists after a 16-bit count (or after the count field named before them).
using System;
using System.Collections.Generic;

namespace PNet {
    /// <summary>
    /// Request 13053 with a body of two 4-byte ints, item_id then item_pos; its reply class below
    /// uses msgId 13054.
    /// </summary>
    public class pNetMsgUpdateCompoundCDRequest : pNetMessage {
        public int item_id;
        public int item_pos;
        public pNetMsgUpdateCompoundCDRequest() { msgId = 13053; }
        /// <summary>
        /// Must add exactly the bytes ToBytes writes, because ToBytes sizes its buffer from this
        /// value. A field written there but not counted here makes CopyTo throw for lack of room,
        /// and a field counted but not written leaves trailing zeros.
        /// </summary>
        public override int Length() {
            return base.Length() + 4 + 4;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            // base.ToBytes() goes to offset 0 and n then skips base.Length() bytes, so item_id
            // lands at base.Length() and item_pos at base.Length() + 4.
            base.ToBytes().CopyTo(data, n); n += base.Length();
            // BitConverter uses the host's byte order, so the little-endian layout holds only when
            // the code runs on a little-endian machine.
            BitConverter.GetBytes(item_id).CopyTo(data, n); n += 4;
            BitConverter.GetBytes(item_pos).CopyTo(data, n); n += 4;
            return data;
        }
    }

    /// <summary>
    /// Reply 13054, read from startIndex in this order: a 1-byte result, a 24-byte ItemData record,
    /// then delete_item_id and delete_pos, 33 bytes in all. It defines no ToBytes of its own.
    /// </summary>
    public class pNetMsgUpdateCompoundCDRespone : pNetMessage {
        public byte result;
        public ItemData item_data = new ItemData();
        public int delete_item_id;
        public int delete_pos;
        public pNetMsgUpdateCompoundCDRespone() { msgId = 13054; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            result = data[n++];
            // ItemData is read in the order itemPos, itemId, itemCount, itemType, cd_time,
            // itemExpireTime. The last two are unsigned, so raw values of 2^31 and above stay
            // positive.
            item_data.itemPos = BitConverter.ToInt32(data, n); n += 4;
            item_data.itemId = BitConverter.ToInt32(data, n); n += 4;
            item_data.itemCount = BitConverter.ToInt32(data, n); n += 4;
            item_data.itemType = BitConverter.ToInt32(data, n); n += 4;
            item_data.cd_time = BitConverter.ToUInt32(data, n); n += 4;
            item_data.itemExpireTime = BitConverter.ToUInt32(data, n); n += 4;
            // Nothing checks the remaining length: if data ends before the 33 bytes, BitConverter
            // throws, and the fields already read keep their new values.
            delete_item_id = BitConverter.ToInt32(data, n); n += 4;
            delete_pos = BitConverter.ToInt32(data, n); n += 4;
        }
    }

    /// <summary>
    /// Request 13057 carrying two int lists, each written as a 16-bit count followed by 4 bytes per
    /// entry, with the item ids first.
    /// </summary>
    public class pNetMsgSubmitRecipeRequest : pNetMessage {
        public List<int> lstItem_id = new List<int>();
        public List<int> lstRecipe_id = new List<int>();
        public pNetMsgSubmitRecipeRequest() { msgId = 13057; }
        /// <summary>
        /// Example: 3 item ids and 2 recipe ids give base.Length() + 2 + 12 + 2 + 8 = base.Length()
        /// + 24. Two empty lists still add 4 bytes for the two zero counts.
        /// </summary>
        public override int Length() {
            return base.Length() + 2 + lstItem_id.Count * 4 + 2 + lstRecipe_id.Count * 4;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            // The count is cast to short, so the 2-byte field equals the list size only up to
            // 32767 entries, while Length counts every entry regardless.
            BitConverter.GetBytes((short)lstItem_id.Count).CopyTo(data, n); n += 2;
            for (int i = 0; i < lstItem_id.Count; i++) {
                BitConverter.GetBytes(lstItem_id[i]).CopyTo(data, n); n += 4;
            }
            // The recipe count follows the last item id, so a reader can find it only after
            // stepping over all item entries; with 3 item ids it sits 14 bytes into the body.
            BitConverter.GetBytes((short)lstRecipe_id.Count).CopyTo(data, n); n += 2;
            for (int i = 0; i < lstRecipe_id.Count; i++) {
                BitConverter.GetBytes(lstRecipe_id[i]).CopyTo(data, n); n += 4;
            }
            return data;
        }
    }

    /// <summary>
    /// Reply 13058: a 16-bit count, then that many 4-byte recipe ids.
    /// </summary>
    public class pNetMsgSubmitRecipeRespone : pNetMessage {
        public List<int> recipe_ids = new List<int>();
        public pNetMsgSubmitRecipeRespone() { msgId = 13058; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            // A count of zero, or one that reads as negative, skips the loop and leaves recipe_ids
            // as it was.
            short count_recipe_ids = BitConverter.ToInt16(data, n); n += 2;
            for (int i = 0; i < count_recipe_ids; i++) {
                // Ids are appended to the list created with the object, so calling FromBytes twice
                // on one instance keeps the first call's ids ahead of the second's.
                recipe_ids.Add(BitConverter.ToInt32(data, n)); n += 4;
            }
        }
    }

    /// <summary>
    /// Request 13059: result_item_id, then three material_info lists, each a 16-bit count plus 12
    /// bytes per entry.
    /// </summary>
    public class pNetMsgStartCompoundRequest : pNetMessage {
        public int result_item_id;
        public List<material_info> lst_material_info = new List<material_info>();
        public List<material_info> lst_exist_daoju_info = new List<material_info>();
        public List<material_info> lst_buy_daoju_info = new List<material_info>();
        public pNetMsgStartCompoundRequest() { msgId = 13059; }
        public override int Length() {
            // Example: 2 materials, no existing daoju entries and 1 bought one give base.Length()
            // + 4 + (2 + 24) + (2 + 0) + (2 + 12) = base.Length() + 46.
            return base.Length() + 4 + 2 + lst_material_info.Count * 12 + 2 + lst_exist_daoju_info.Count * 12 + 2 + lst_buy_daoju_info.Count * 12;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            BitConverter.GetBytes(result_item_id).CopyTo(data, n); n += 4;
            BitConverter.GetBytes((short)lst_material_info.Count).CopyTo(data, n); n += 2;
            for (int i = 0; i < lst_material_info.Count; i++) {
                // Each entry writes item_postion, item_id and item_count in that order, the 12
                // bytes that Length counts per entry. The two loops below repeat this layout for
                // the other lists.
                BitConverter.GetBytes(lst_material_info[i].item_postion).CopyTo(data, n); n += 4;
                BitConverter.GetBytes(lst_material_info[i].item_id).CopyTo(data, n); n += 4;
                BitConverter.GetBytes(lst_material_info[i].item_count).CopyTo(data, n); n += 4;
            }
            BitConverter.GetBytes((short)lst_exist_daoju_info.Count).CopyTo(data, n); n += 2;
            for (int i = 0; i < lst_exist_daoju_info.Count; i++) {
                BitConverter.GetBytes(lst_exist_daoju_info[i].item_postion).CopyTo(data, n); n += 4;
                BitConverter.GetBytes(lst_exist_daoju_info[i].item_id).CopyTo(data, n); n += 4;
                BitConverter.GetBytes(lst_exist_daoju_info[i].item_count).CopyTo(data, n); n += 4;
            }
            BitConverter.GetBytes((short)lst_buy_daoju_info.Count).CopyTo(data, n); n += 2;
            for (int i = 0; i < lst_buy_daoju_info.Count; i++) {
                BitConverter.GetBytes(lst_buy_daoju_info[i].item_postion).CopyTo(data, n); n += 4;
                BitConverter.GetBytes(lst_buy_daoju_info[i].item_id).CopyTo(data, n); n += 4;
                BitConverter.GetBytes(lst_buy_daoju_info[i].item_count).CopyTo(data, n); n += 4;
            }
            return data;
        }
    }

    /// <summary>
    /// Reply 13060: a result byte, five ints (gold, credit, energy, recipe_id, compound_count), a
    /// 24-byte ItemData, then two counted material_info arrays. With both arrays empty it spans 1 +
    /// 20 + 24 + 2 + 2 = 49 bytes.
    /// </summary>
    public class pNetMsgStartCompoundRespone : pNetMessage {
        public byte result;
        public int gold;
        public int credit;
        public int energy;
        public int recipe_id;
        public int compound_count;
        public ItemData item_data = new ItemData();
        /// <summary>
        /// Starts as an empty array rather than null, so code that reads it before FromBytes runs
        /// finds zero entries.
        /// </summary>
        public material_info[] arr_material_info = new material_info[0];
        public material_info[] arr_daoju_info = new material_info[0];
        public pNetMsgStartCompoundRespone() { msgId = 13060; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            result = data[n++];
            gold = BitConverter.ToInt32(data, n); n += 4;
            credit = BitConverter.ToInt32(data, n); n += 4;
            energy = BitConverter.ToInt32(data, n); n += 4;
            recipe_id = BitConverter.ToInt32(data, n); n += 4;
            compound_count = BitConverter.ToInt32(data, n); n += 4;
            item_data.itemPos = BitConverter.ToInt32(data, n); n += 4;
            item_data.itemId = BitConverter.ToInt32(data, n); n += 4;
            item_data.itemCount = BitConverter.ToInt32(data, n); n += 4;
            item_data.itemType = BitConverter.ToInt32(data, n); n += 4;
            item_data.cd_time = BitConverter.ToUInt32(data, n); n += 4;
            item_data.itemExpireTime = BitConverter.ToUInt32(data, n); n += 4;
            // The first count is read at startIndex + 45, after the result, the five ints and the
            // ItemData record.
            short count_arr_material_info = BitConverter.ToInt16(data, n); n += 2;
            // The array is replaced rather than appended to, so unlike the List fields a second
            // FromBytes call drops the earlier entries; a count of 0 leaves an empty array.
            arr_material_info = new material_info[count_arr_material_info];
            for (int i = 0; i < count_arr_material_info; i++) {
                material_info item = new material_info();
                item.item_postion = BitConverter.ToInt32(data, n); n += 4;
                item.item_id = BitConverter.ToInt32(data, n); n += 4;
                item.item_count = BitConverter.ToInt32(data, n); n += 4;
                arr_material_info[i] = item;
            }
            // This count follows the last material entry: with 3 materials it is read at
            // startIndex + 45 + 2 + 36 = startIndex + 83.
            short count_arr_daoju_info = BitConverter.ToInt16(data, n); n += 2;
            arr_daoju_info = new material_info[count_arr_daoju_info];
            for (int i = 0; i < count_arr_daoju_info; i++) {
                material_info item = new material_info();
                item.item_postion = BitConverter.ToInt32(data, n); n += 4;
                item.item_id = BitConverter.ToInt32(data, n); n += 4;
                item.item_count = BitConverter.ToInt32(data, n); n += 4;
                arr_daoju_info[i] = item;
            }
        }
    }

    /// <summary>
    /// Request 13065 with no body: it overrides neither Length nor ToBytes, so only the inherited
    /// base part is sent.
    /// </summary>
    public class pNetMsgGetUserRecipeRequest : pNetMessage {
        public pNetMsgGetUserRecipeRequest() { msgId = 13065; }
    }

    /// <summary>
    /// Reply 13066: a 16-bit count, then recipe_id and compound_times as 4-byte ints, 8 bytes per
    /// entry.
    /// </summary>
    public class pNetMsgGetUserRecipeRespone : pNetMessage {
        public List<RecipeData> recipe_list = new List<RecipeData>();
        public pNetMsgGetUserRecipeRespone() { msgId = 13066; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            short count_recipe_list = BitConverter.ToInt16(data, n); n += 2;
            for (int i = 0; i < count_recipe_list; i++) {
                RecipeData item = new RecipeData();
                item.recipe_id = BitConverter.ToInt32(data, n); n += 4;
                item.compound_times = BitConverter.ToInt32(data, n); n += 4;
                // Appended like recipe_ids above, so a reused instance accumulates entries across
                // calls.
                recipe_list.Add(item);
            }
        }
    }

    /// <summary>
    /// Request 13205, laid out like pNetMsgStartCompoundRequest, except that item_id and item_count
    /// (8 bytes) replace result_item_id (4 bytes) before the three counted lists.
    /// </summary>
    public class pNetMsgStartMultyCompoundRequest : pNetMessage {
        public int item_id;
        public int item_count;
        public List<material_info> lst_material_info = new List<material_info>();
        public List<material_info> lst_exist_daoju_info = new List<material_info>();
        public List<material_info> lst_buy_daoju_info = new List<material_info>();
        public pNetMsgStartMultyCompoundRequest() { msgId = 13205; }
        public override int Length() {
            // Example: one entry in each list gives base.Length() + 8 + 3 × (2 + 12) =
            // base.Length() + 50.
            return base.Length() + 4 + 4 + 2 + lst_material_info.Count * 12 + 2 + lst_exist_daoju_info.Count * 12 + 2 + lst_buy_daoju_info.Count * 12;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            BitConverter.GetBytes(item_id).CopyTo(data, n); n += 4;
            BitConverter.GetBytes(item_count).CopyTo(data, n); n += 4;
            // As in the single request, each count is cast to short and each entry is 12 bytes in
            // item_postion, item_id, item_count order.
            BitConverter.GetBytes((short)lst_material_info.Count).CopyTo(data, n); n += 2;
            for (int i = 0; i < lst_material_info.Count; i++) {
                BitConverter.GetBytes(lst_material_info[i].item_postion).CopyTo(data, n); n += 4;
                BitConverter.GetBytes(lst_material_info[i].item_id).CopyTo(data, n); n += 4;
                BitConverter.GetBytes(lst_material_info[i].item_count).CopyTo(data, n); n += 4;
            }
            BitConverter.GetBytes((short)lst_exist_daoju_info.Count).CopyTo(data, n); n += 2;
            for (int i = 0; i < lst_exist_daoju_info.Count; i++) {
                BitConverter.GetBytes(lst_exist_daoju_info[i].item_postion).CopyTo(data, n); n += 4;
                BitConverter.GetBytes(lst_exist_daoju_info[i].item_id).CopyTo(data, n); n += 4;
                BitConverter.GetBytes(lst_exist_daoju_info[i].item_count).CopyTo(data, n); n += 4;
            }
            BitConverter.GetBytes((short)lst_buy_daoju_info.Count).CopyTo(data, n); n += 2;
            for (int i = 0; i < lst_buy_daoju_info.Count; i++) {
                BitConverter.GetBytes(lst_buy_daoju_info[i].item_postion).CopyTo(data, n); n += 4;
                BitConverter.GetBytes(lst_buy_daoju_info[i].item_id).CopyTo(data, n); n += 4;
                BitConverter.GetBytes(lst_buy_daoju_info[i].item_count).CopyTo(data, n); n += 4;
            }
            return data;
        }
    }

    /// <summary>
    /// Reply 13206 matches pNetMsgStartCompoundRespone up to compound_count. It then holds a
    /// counted list of 24-byte ItemData records, instead of a single record, before the two
    /// material_info arrays.
    /// </summary>
    public class pNetMsgStartMultyCompoundRespone : pNetMessage {
        public byte result;
        public int gold;
        public int credit;
        public int energy;
        public int recipe_id;
        public int compound_count;
        public List<ItemData> item_list = new List<ItemData>();
        public material_info[] arr_material_info = new material_info[0];
        public material_info[] arr_daoju_info = new material_info[0];
        public pNetMsgStartMultyCompoundRespone() { msgId = 13206; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            result = data[n++];
            gold = BitConverter.ToInt32(data, n); n += 4;
            credit = BitConverter.ToInt32(data, n); n += 4;
            energy = BitConverter.ToInt32(data, n); n += 4;
            recipe_id = BitConverter.ToInt32(data, n); n += 4;
            compound_count = BitConverter.ToInt32(data, n); n += 4;
            // The material count is read at startIndex + 21 + 2 + 24 × count_item_list, so with 2
            // items it sits at startIndex + 71.
            short count_item_list = BitConverter.ToInt16(data, n); n += 2;
            for (int i = 0; i < count_item_list; i++) {
                ItemData item = new ItemData();
                item.itemPos = BitConverter.ToInt32(data, n); n += 4;
                item.itemId = BitConverter.ToInt32(data, n); n += 4;
                item.itemCount = BitConverter.ToInt32(data, n); n += 4;
                item.itemType = BitConverter.ToInt32(data, n); n += 4;
                item.cd_time = BitConverter.ToUInt32(data, n); n += 4;
                item.itemExpireTime = BitConverter.ToUInt32(data, n); n += 4;
                // item_list is appended to while the two arrays below are replaced, so a reused
                // instance keeps old items but not old material entries.
                item_list.Add(item);
            }
            short count_arr_material_info = BitConverter.ToInt16(data, n); n += 2;
            arr_material_info = new material_info[count_arr_material_info];
            for (int i = 0; i < count_arr_material_info; i++) {
                material_info item = new material_info();
                item.item_postion = BitConverter.ToInt32(data, n); n += 4;
                item.item_id = BitConverter.ToInt32(data, n); n += 4;
                item.item_count = BitConverter.ToInt32(data, n); n += 4;
                arr_material_info[i] = item;
            }
            short count_arr_daoju_info = BitConverter.ToInt16(data, n); n += 2;
            arr_daoju_info = new material_info[count_arr_daoju_info];
            for (int i = 0; i < count_arr_daoju_info; i++) {
                material_info item = new material_info();
                item.item_postion = BitConverter.ToInt32(data, n); n += 4;
                item.item_id = BitConverter.ToInt32(data, n); n += 4;
                item.item_count = BitConverter.ToInt32(data, n); n += 4;
                arr_daoju_info[i] = item;
            }
        }
    }
}
