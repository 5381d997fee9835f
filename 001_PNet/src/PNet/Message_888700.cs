/*
 * Declares the binary layouts of client–server messages, one class per message, each fixing its
 * numeric msgId in the constructor. Outgoing requests override Length and ToBytes: they copy the
 * base header from base.ToBytes() first, then write their fields at a running offset. For that
 * reason Length must count exactly the bytes ToBytes writes. Incoming responses override FromBytes
 * and read fields in wire order from startIndex, advancing the offset by each field's size. All
 * multi-byte values go through BitConverter, so they use the host's byte order.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;

namespace PNet {
    /// <summary>
    /// The purchase reply is a 22-byte fixed part (2+4+2+4+4+4+2) followed by reward_count reward
    /// records of 22 bytes each (2+4+4+4+4+4). With two rewards, 66 bytes are read after
    /// startIndex.
    /// </summary>
    public class pNetMsgMallItemBuyRespone : pNetMessage {
        public short result;
        public int shop_id;
        public short money_type;
        public int money_value_current;
        public int limit_type;
        /// <summary>
        /// The -1 default only holds until FromBytes runs, because decoding always overwrites
        /// limit_value.
        /// </summary>
        public int limit_value = -1;
        public short reward_count;
        /// <summary>
        /// FromBytes appends to this list and never clears it, so decoding twice into one instance
        /// gives the rewards of both messages.
        /// </summary>
        public List<Reward_info> m_reward_list = new List<Reward_info>();
        public pNetMsgMallItemBuyRespone() { msgId = 10354; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            result = System.BitConverter.ToInt16(data, n); n += 2;
            shop_id = System.BitConverter.ToInt32(data, n); n += 4;
            money_type = System.BitConverter.ToInt16(data, n); n += 2;
            money_value_current = System.BitConverter.ToInt32(data, n); n += 4;
            limit_type = System.BitConverter.ToInt32(data, n); n += 4;
            limit_value = System.BitConverter.ToInt32(data, n); n += 4;
            reward_count = System.BitConverter.ToInt16(data, n); n += 2;
            // A zero or negative reward_count skips the loop, which leaves the list as it was.
            for (int i = 0; i < reward_count; i++) {
                Reward_info m_Reward_info = new Reward_info();
                // The 16-bit value is cast straight to the enum without checking it against the
                // defined members.
                m_Reward_info.obj_type = (PRODUCT_TYPE)System.BitConverter.ToInt16(data, n); n += 2;
                m_Reward_info.Obj_id = System.BitConverter.ToInt32(data, n); n += 4;
                m_Reward_info.obj_value = System.BitConverter.ToInt32(data, n); n += 4;
                m_Reward_info.Position = System.BitConverter.ToInt32(data, n); n += 4;
                // Expire_time is the only unsigned field in the record; it still takes 4 bytes
                // like the signed ones.
                m_Reward_info.Expire_time = System.BitConverter.ToUInt32(data, n); n += 4;
                m_Reward_info.Item_type = System.BitConverter.ToInt32(data, n); n += 4;
                m_reward_list.Add(m_Reward_info);
            }
        }
    }
    /// <summary>
    /// Has no body, so it goes on the wire as the base message alone.
    /// </summary>
    public class pNetMsgUserItemRequest : pNetMessage {
        public pNetMsgUserItemRequest() { msgId = 10355; }
    }
    /// <summary>
    /// The reply is a 16-bit count followed by that many 8-byte (id, count) pairs.
    /// </summary>
    public class pNetMsgUserItemRespone : pNetMessage {
        public short count;
        public Dictionary<int, ItemData> item_dict = new Dictionary<int, ItemData>();
        public pNetMsgUserItemRespone() { msgId = 10356; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            count = System.BitConverter.ToInt16(data, n); n += 2;
            for (int i = 0; i < count; i++) {
                ItemData m = new ItemData();
                m.itemId = System.BitConverter.ToInt32(data, n); n += 4;
                m.itemCount = System.BitConverter.ToInt32(data, n); n += 4;
                // Dictionary.Add throws ArgumentException on a repeated itemId, whether the repeat
                // is inside one message or comes from an earlier decode into the same instance.
                item_dict.Add(m.itemId, m);
            }
        }
    }

	/// <summary>
	/// The reply is 10 bytes: a one-byte result, a one-byte money type, then two 4-byte integers.
	/// </summary>
	public class pNetMsgRMBBuyRespone : pNetMessage
	{
		public byte result;
		/// <summary>
		/// The default of 1 only lasts until FromBytes overwrites it from the data.
		/// </summary>
		public byte moneyType = 1;
		public int moneyDelta;
		public int moneyValue;
		public pNetMsgRMBBuyRespone()
		{
			msgId = 10901;
		}

		public override void FromBytes(byte[] data, int startIndex)
		{
        	int index = startIndex;
            result = data[index++];
            moneyType = data[index++];
            moneyDelta = System.BitConverter.ToInt32(data, index); index += 4;
            moneyValue = System.BitConverter.ToInt32(data, index); index += 4;
		}
	}
    /// <summary>
    /// The body is the match type alone, written as 2 bytes, which is why Length adds 2.
    /// </summary>
    public class pNetMsgMatchRequest : pNetMessage {
        public PVP_MATCH_TYPE match_type;
        public pNetMsgMatchRequest() { msgId = 16003; }
        public override int Length() {
            return base.Length() + 2;
        }
        public override byte[] ToBytes() {
            int sindex = 0;
            byte[] result = new byte[Length()];
            base.ToBytes().CopyTo(result, sindex); sindex += base.Length();
            // The enum is narrowed to short, so the 2 bytes written here are the ones the +2 in
            // Length reserves.
            System.BitConverter.GetBytes((short)match_type).CopyTo(result, sindex); sindex += 2;
            return result;
        }
    }
    /// <summary>
    /// Adds no fields, so Length and ToBytes give exactly the base header.
    /// </summary>
    public class pNetMsgGetPlayerListRequest : pNetMessage {
        public pNetMsgGetPlayerListRequest() { msgId = 16013; }
        public override int Length() {
            return base.Length();
        }
        public override byte[] ToBytes() {
            int sindex = 0;
            byte[] result = new byte[Length()];
            base.ToBytes().CopyTo(result, sindex); sindex += base.Length();
            return result;
        }
    }
    /// <summary>
    /// The reply is 17 bytes: a one-byte result widened to int, then four 4-byte times.
    /// </summary>
    public class pNetMsgMatchRespone : pNetMessage {
        public int result;
        public int[] start_time_elite_match = new int[2];
        public int[] end_time_elite_match = new int[2];
        public pNetMsgMatchRespone() { msgId = 16004; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            result = data[n++];
            // On the wire, the start and end of the first slot come first, then the start and end
            // of the second, so the reads alternate between the two arrays.
            start_time_elite_match[0] = System.BitConverter.ToInt32(data, n); n += 4;
            end_time_elite_match[0] = System.BitConverter.ToInt32(data, n); n += 4;
            start_time_elite_match[1] = System.BitConverter.ToInt32(data, n); n += 4;
            end_time_elite_match[1] = System.BitConverter.ToInt32(data, n); n += 4;
        }
    }

    /// <summary>
    /// The reply is a 16-bit player count, then 34-byte records (4+2+20+2+4+2). For two players
    /// that is 2+68 = 70 bytes.
    /// </summary>
    public class pNetMsgGetPlayerListRespone : pNetMessage {
        public short player_num = 0;
        public List<PVPPlayer> player_list = new List<PVPPlayer>();
        public pNetMsgGetPlayerListRespone() { msgId = 16014; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            player_num = System.BitConverter.ToInt16(data, n); n += 2;
            for (int i = 0; i < player_num; i++) {
                PVPPlayer pvpplayer = new PVPPlayer();
                pvpplayer.user_id = System.BitConverter.ToInt32(data, n); n += 4;
                pvpplayer.user_level = System.BitConverter.ToInt16(data, n); n += 2;
                // The nickname takes a fixed 20-byte slot, and the offset moves 20 whatever string
                // ParseString returns.
                pvpplayer.nick_name = Tools.ParseString(data, n, 20); n += 20;
                pvpplayer.head_pic_id = System.BitConverter.ToInt16(data, n); n += 2;
                pvpplayer.honor = System.BitConverter.ToInt32(data, n); n += 4;
                pvpplayer.vip_level = System.BitConverter.ToInt16(data, n); n += 2;
                player_list.Add(pvpplayer);
            }
        }
    }
    public class pNetMsgMatchCancelRequest : pNetMessage {
        public pNetMsgMatchCancelRequest() { msgId = 16011; }
    }
    /// <summary>
    /// The body is a single result byte, widened to int.
    /// </summary>
    public class pNetMsgMatchResultNotify : pNetMessage {
        public int result;
        public pNetMsgMatchResultNotify() { msgId = 16005; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            result = data[n++];
        }
    }

    /// <summary>
    /// The body is the one confirm byte, which fits the +1 in Length.
    /// </summary>
    public class pNetMsgMatchResultCommit : pNetMessage {
        public byte confirm;
        public pNetMsgMatchResultCommit() { msgId = 16006; }
        public override int Length() {
            return base.Length() + 1;
        }
        public override byte[] ToBytes() {
            int sindex = 0;
            byte[] result = new byte[Length()];
            base.ToBytes().CopyTo(result, sindex); sindex += base.Length();
            result[sindex] = confirm; sindex += 1;
            return result;
        }
    }
    /// <summary>
    /// The body is 12 bytes: result, match type, rank and time spent.
    /// </summary>
    public class pNetMsgPvpResultCommit : pNetMessage {
        public PVP_RESULT_TYPE result = PVP_RESULT_TYPE.UNKNOWN;
        public PVP_MATCH_TYPE match_type;
        public int rank;
        public int spend_time;
        public pNetMsgPvpResultCommit() { msgId = 10451; }
        public override int Length() {
            return base.Length() + 2+2+4+4;
        }
        public override byte[] ToBytes() {
            int sindex = 0;
            byte[] result = new byte[Length()];
            base.ToBytes().CopyTo(result, sindex); sindex += base.Length();
            // Only the low eight bits of the enum value reach the wire, zero-extended to 16 bits.
            // A value of 3 is written as bytes 03 00 on a little-endian host.
            byte bResult = (byte)(this.result);
            UInt16 iResult = (UInt16)bResult;
            System.BitConverter.GetBytes((Int16)iResult).CopyTo(result, sindex); sindex += 2;
            System.BitConverter.GetBytes((short)match_type).CopyTo(result, sindex); sindex += 2;
            System.BitConverter.GetBytes(rank).CopyTo(result, sindex); sindex += 4;
            System.BitConverter.GetBytes(spend_time).CopyTo(result, sindex); sindex += 4;
            return result;
        }
    }
    /// <summary>
    /// Has the same layout as the match request: the base header plus a 2-byte match type.
    /// </summary>
    public class pNetMsgPvpMatchRobot : pNetMessage {
        public PVP_MATCH_TYPE match_type;
        public pNetMsgPvpMatchRobot() { msgId = 13074; }
        public override int Length() {
            return base.Length() + 2;
        }
        public override byte[] ToBytes() {
            int sindex = 0;
            byte[] result = new byte[Length()];
            base.ToBytes().CopyTo(result, sindex); sindex += base.Length();
            System.BitConverter.GetBytes((short)match_type).CopyTo(result, sindex); sindex += 2;
            return result;
        }
    }

    /// <summary>
    /// The reply is a 40-byte robot profile (20-byte nick, 2+2+4, three 4-byte magic ids), then a
    /// 16-bit soldier count, then 30-byte soldier records, then 8 bytes of cost and strength.
    /// </summary>
    public class pNetMsgPvpRobotRespone : pNetMessage
    {  
        public Robot_Player_Info robot_player_info;
        public PRODUCT_TYPE cost_type;
        public int cost_value;
        public short cur_strength;
        public pNetMsgPvpRobotRespone() { msgId = 10610; }
        public override void FromBytes(byte[] data, int startIndex)
        {
            int n = startIndex;
            robot_player_info.nick = Tools.ParseString(data, n, 20); n += 20;
            robot_player_info.level = System.BitConverter.ToInt16(data, n); n += 2;
            robot_player_info.head_icon = System.BitConverter.ToInt16(data, n); n += 2;
            robot_player_info.rank = System.BitConverter.ToInt32(data, n); n += 4;
            robot_player_info.magic_id_1 = System.BitConverter.ToInt32(data, n); n += 4;
            robot_player_info.magic_id_2 = System.BitConverter.ToInt32(data, n); n += 4;
            robot_player_info.magic_id_3 = System.BitConverter.ToInt32(data, n); n += 4;
            // The count comes from the data, but the array below holds only five soldiers.
            int num = (int)System.BitConverter.ToInt16(data, n); n += 2;
            // Records past index 4 are still read so the offset stays aligned for the trailing
            // fields, but they are not stored. Slots for which no record arrives keep their
            // default value.
            robot_player_info.soldier_base_info_conf_array = new SoldierBaseInfo[5];
            for (int i = 0; i < num; i++)
            {
                SoldierBaseInfo soldierBaseInfoConf = new SoldierBaseInfo();
                // user_soldier_id is the record's position in the message, not a value read from
                // the data.
                soldierBaseInfoConf.user_soldier_id = (int)i;
                soldierBaseInfoConf.soldier_id = System.BitConverter.ToInt32(data, n); n += 4;
                soldierBaseInfoConf.SoldierLevel = System.BitConverter.ToInt16(data, n); n += 2;
                soldierBaseInfoConf.skill1_lv = System.BitConverter.ToInt32(data, n); n += 4;
                soldierBaseInfoConf.skill2_lv = System.BitConverter.ToInt32(data, n); n += 4;
                soldierBaseInfoConf.soldier_stone_1 = System.BitConverter.ToInt32(data, n); n += 4;
                soldierBaseInfoConf.soldier_stone_2 = System.BitConverter.ToInt32(data, n); n += 4;
                soldierBaseInfoConf.soldier_stone_3 = System.BitConverter.ToInt32(data, n); n += 4;
                soldierBaseInfoConf.soldier_stone_4 = System.BitConverter.ToInt32(data, n); n += 4;
                if (i < robot_player_info.soldier_base_info_conf_array.Length)
                {
                    robot_player_info.soldier_base_info_conf_array[i] = soldierBaseInfoConf;
                }
            }
            // Where the trailing fields sit depends on the soldier count. With num = 3, cost_type
            // starts at 40+2+3×30 = 132 bytes past startIndex.
            cost_type = (PRODUCT_TYPE)System.BitConverter.ToInt16(data, n); n += 2;
            cost_value = System.BitConverter.ToInt32(data, n); n += 4;
            cur_strength = System.BitConverter.ToInt16(data, n); n += 2;
        }
    }

    /// <summary>
    /// The body is a 16-bit UTF-8 byte count followed by that many bytes of text.
    /// </summary>
    public class pNetMsgSendChatStringRequest : pNetMessage {
        /// <summary>
        /// This is set only inside ToBytes, so a Length call made before ToBytes uses the previous
        /// value, which is 0 on a new instance.
        /// </summary>
        short msg_length;
        public string msg_string;
        public pNetMsgSendChatStringRequest() { msgId = 30003; }
        public override int Length() {
            return base.Length() + 2 + msg_length;
        }
        public override byte[] ToBytes() {
            // The encoded length has to be stored before Length() sizes the buffer below. It
            // counts bytes, not characters: "héllo" has 5 characters but encodes to 6 bytes.
            byte[] chatMsgBuf = System.Text.Encoding.UTF8.GetBytes(msg_string);
            msg_length = (short)chatMsgBuf.Length;
            int sindex = 0;
            byte[] result = new byte[Length()];
            base.ToBytes().CopyTo(result, sindex); sindex += base.Length();
            System.BitConverter.GetBytes(msg_length).CopyTo(result, sindex); sindex += 2;
            Array.Copy(chatMsgBuf, 0, result, sindex, msg_length); sindex += msg_length;
            return result;
        }
    }

    /// <summary>
    /// Has the same layout as the chat request, a 16-bit UTF-8 length and then the bytes, but a
    /// different msgId.
    /// </summary>
    public class pNetMsgSendDeviceTokenRequest : pNetMessage
    {
        short msg_length;
        public string msg_string;
        public pNetMsgSendDeviceTokenRequest() { msgId = 13195; }
        public override int Length()
        {
            return base.Length() + 2 + msg_length;
        }
        public override byte[] ToBytes()
        {
            byte[] chatMsgBuf = System.Text.Encoding.UTF8.GetBytes(msg_string);
            msg_length = (short)chatMsgBuf.Length;
            int sindex = 0;
            byte[] result = new byte[Length()];
            base.ToBytes().CopyTo(result, sindex); sindex += base.Length();
            System.BitConverter.GetBytes(msg_length).CopyTo(result, sindex); sindex += 2;
            Array.Copy(chatMsgBuf, 0, result, sindex, msg_length); sindex += msg_length;
            return result;
        }
    }

    /// <summary>
    /// The reply is a result byte, a 4-byte time, a 20-byte nickname slot, a 16-bit message length
    /// and the message bytes.
    /// </summary>
    public class pNetMsgChatBroadcastResponse : pNetMessage {
        public byte result;
        public Chat_Message_Info chat_message_info = new Chat_Message_Info();

        public pNetMsgChatBroadcastResponse() { msgId = 30004; }

        public override void FromBytes(byte[] data, int startIndex)
        {
            int n = startIndex;
            result = data[n++];
            chat_message_info.time = System.BitConverter.ToInt32(data, n); n += 4;

            string nick = Tools.ParseString(data, n, 20);
            n += 20;

            // The nickname is cut at its first NUL. IndexOf returns -1 when there is none, and
            // then the whole 20-byte string is kept.
            int index = nick.IndexOf('\0');
            if (index < nick.Length && index >= 0)
            {
                nick = nick.Substring(0, index);
            }

            chat_message_info.player_nick = nick;


            // This length is in bytes, and the offset advances by it after the text is parsed.
            short message_length = System.BitConverter.ToInt16(data, n); n += 2;

            string chat_msg = Tools.ParseString(data, n, message_length);
            n += message_length;

            chat_message_info.chat_msg = chat_msg;
            // The chat type is not on the wire; every decoded broadcast is marked as a normal
            // chat.
            chat_message_info.chat_type = ChatType.eNormalChat;
        }
    }

    /// <summary>
    /// Has no body beyond the base message.
    /// </summary>
    public class pNetMsgSaveTimeOutRequest : pNetMessage {
        public pNetMsgSaveTimeOutRequest() { msgId = 13072; }
    }

    /// <summary>
    /// The reply is 5 bytes: a result byte, then the remaining time as a 4-byte integer.
    /// </summary>
    public class pNetMsgSaveTimeOutRespone : pNetMessage
    {
        public byte result;

        public Int32 remainTime;

        public pNetMsgSaveTimeOutRespone() { msgId = 13073; }

        public override void FromBytes(byte[] data, int startIndex)
        {
            int n = startIndex;
            result = data[n++];

            remainTime = System.BitConverter.ToInt32(data, n); n += 4;
        }
    }
    /// <summary>
    /// Has no body beyond the base message.
    /// </summary>
    public class pNetMsgPowerRefreshRequest : pNetMessage {
        public pNetMsgPowerRefreshRequest() { msgId = 13015; }
    }

    /// <summary>
    /// The reply is two 4-byte integers: power left first, then the refresh time.
    /// </summary>
    public class pNetMsgPowerRefreshRespone : pNetMessage
    {
        public int power_left;
        public int power_refresh_time;
        public pNetMsgPowerRefreshRespone() { msgId = 13016; }

        public override void FromBytes(byte[] data, int startIndex)
        {
            int n = startIndex;
            power_left = System.BitConverter.ToInt32(data, n); n += 4;
            power_refresh_time = System.BitConverter.ToInt32(data, n); n += 4;
        }
    }
    public class pNetMsgPowerSpringLevelupRequest : pNetMessage {
        public pNetMsgPowerSpringLevelupRequest() { msgId = 13063; }
    }

    /// <summary>
    /// The reply is 20 bytes: result 1, level 2, refresh time 4, power left 4, money type 1, money
    /// 4, protection 4.
    /// </summary>
    public class pNetMsgPowerSpringLevelupRespone : pNetMessage
    {
        public int result;
        public int new_level;
        public int power_left;
        public int power_refresh_time;
        public PRODUCT_TYPE money_type = PRODUCT_TYPE.UNKNOWN;
        public int money_value;
        public int protect_money;
        public pNetMsgPowerSpringLevelupRespone() { msgId = 13064; }
        public override void FromBytes(byte[] data, int startIndex)
        {
            int n = startIndex;
            result = data[n++];
            // The level is 16 bits on the wire, widened to int.
            new_level = System.BitConverter.ToInt16(data, n); n += 2;
            // The refresh time comes before power left here, the reverse of the declaration order
            // and of the power refresh reply.
            power_refresh_time = System.BitConverter.ToInt32(data, n); n += 4;
            power_left = System.BitConverter.ToInt32(data, n); n += 4;
            // The money type is a single byte here, while other messages carry their product types
            // as 16 bits.
            money_type = (PRODUCT_TYPE)data[n++];
            money_value = System.BitConverter.ToInt32(data, n); n += 4;
            protect_money = (int)System.BitConverter.ToInt32(data, n); n += 4;
        }
    }

    /// <summary>
    /// The notice is five 4-byte integers, 20 bytes in all.
    /// </summary>
    public class pNetMsgPowerRobNotice : pNetMessage
    {
        public int power_left;
        public int power_lose;

        public int protectTime;
        public int money_lose;
        public int money_left;

        public pNetMsgPowerRobNotice() { msgId = 13071; }
        public override void FromBytes(byte[] data, int startIndex)
        {
            int n = startIndex;
            // The amount lost is read before the amount left, the reverse of their declaration
            // order.
            power_lose = (int)System.BitConverter.ToInt32(data, n); n += 4;
            power_left = (int)System.BitConverter.ToInt32(data, n); n += 4;
            protectTime = (int)System.BitConverter.ToInt32(data, n); n += 4;
            money_lose = (int)System.BitConverter.ToInt32(data, n); n += 4;
            money_left = (int)System.BitConverter.ToInt32(data, n); n += 4;
        }
    }

    /// <summary>
    /// The body is 75 fixed bytes (4+32+4+1+32+2) plus the UTF-8 content. The sender name and title
    /// each take a fixed 32-byte slot.
    /// </summary>
    public class pNetMsgSendMailRequest : pNetMessage
    {
        public int toID;
        public String senderName;
        public int senderID;
        public byte mailType;
        public String title;
        public Int16 contentLength;
        public String content;

        public pNetMsgSendMailRequest() { msgId = 10181; }
        public override int Length()
        {
            return base.Length() + 4 + 32 + 4 + 1 + 32 + 2 + contentLength;
        }
        public override byte[] ToBytes()
        {
            int index = 0;
            byte[] contentBuff = System.Text.Encoding.UTF8.GetBytes(content);
            // contentLength has to be set before Length() runs, or the buffer is sized from the
            // old value.
            contentLength = (Int16)contentBuff.Length;

            byte[] bytes = new byte[Length()];
            base.ToBytes().CopyTo(bytes, index); index += base.Length();

            NetLog.Log("[rechild log]: toID " + toID);
            System.BitConverter.GetBytes(toID).CopyTo(bytes, index); index += 4;

            NetLog.Log("[rechild log]: senderName " + senderName);
            byte[] senderNameBuff = System.Text.Encoding.UTF8.GetBytes(senderName);
            // A name longer than 32 encoded bytes is cut to 32. A shorter one leaves the rest of
            // its slot at zero, since the new array starts zero-filled.
            int senderNameLength = Math.Min(senderNameBuff.Length, 32);
            Array.Copy(senderNameBuff, 0, bytes, index, senderNameLength);
            index += 32;

            NetLog.Log("[rechild log]: senderID " + senderID);
            System.BitConverter.GetBytes(senderID).CopyTo(bytes, index); index += 4;

            NetLog.Log("[rechild log]: mailType " + mailType);
            bytes[index] = mailType;
            index += 1;

            NetLog.Log("[rechild log]: title " + title);
            byte[] titleBuff = System.Text.Encoding.UTF8.GetBytes(title);
            int titleLength = Math.Min(titleBuff.Length, 32);
            Array.Copy(titleBuff, 0, bytes, index, titleLength);
            index += 32;

            NetLog.Log("[rechild log]: contentLength " + contentLength);
            System.BitConverter.GetBytes(contentLength).CopyTo(bytes, index);
            index += 2;

            // Empty content writes no bytes after the zero length, and nothing else follows it.
            if (contentLength > 0)
            {
                contentBuff.CopyTo(bytes, index);
                index += contentBuff.Length;
            }

            NetLog.Log("[rechild log]: end ");
            return bytes;
        }
    }

    /// <summary>
    /// The reply is 5 bytes: a result byte, then the gold used as a 4-byte integer.
    /// </summary>
    public class pNetMsgSendMailRespone : pNetMessage
    {
        public byte Result;
        public int goldused;

        public pNetMsgSendMailRespone() { msgId = 10182; }

        public override void FromBytes(byte[] data, int startIndex)
        {
            int index = startIndex;
            Result = data[index];
            index += 1;

            goldused = System.BitConverter.ToInt32(data, index);
            index += 4;
        }
    }

    /// <summary>
    /// The body is 38 bytes: a 4-byte user id, the mail type byte, a 32-byte hash slot and the
    /// action byte.
    /// </summary>
    public class pNetMsgProcessMailRequest : pNetMessage
    {
        public int userid;
        public byte mailType;
        public string mailHash;
        public byte process;

        public pNetMsgProcessMailRequest() { msgId = 10183; }
        public override int Length()
        {
            return base.Length() + 4 + 1 + 32 + 1;
        }
        public override byte[] ToBytes()
        {
            int index = 0;
            byte[] bytes = new byte[Length()];
            base.ToBytes().CopyTo(bytes, index); index += base.Length();

            System.BitConverter.GetBytes(userid).CopyTo(bytes, index); index += 4;

            bytes[index] = mailType;
            index += 1;

            // The hash is encoded as UTF-8, cut to 32 bytes, and zero-padded when shorter.
            byte[] hashBuff = System.Text.Encoding.UTF8.GetBytes(mailHash);
            int hashLength = Math.Min(hashBuff.Length, 32);
            Array.Copy(hashBuff, 0, bytes, index, hashLength);
            index += 32;

            bytes[index] = process;
            index += 1;

            return bytes;
        }

    }

    /// <summary>
    /// The reply is a result byte, an action byte, a 16-bit content length and that many content
    /// bytes.
    /// </summary>
    public class pNetMsgProcessMailRespone : pNetMessage
    {
        public byte Result;
        public byte doType;
        public Int16 mailContentLength = 0;
        public String mailContent = string.Empty;

        public pNetMsgProcessMailRespone() { msgId = 10184; }

        public override void FromBytes(byte[] data, int startIndex)
        {
            int index = startIndex;
            Result = data[index];
            index += 1;
            NetLog.Log("[rechild log]: Result " + Result);

            doType = data[index];
            index += 1;
            Int16 contentLeng = System.BitConverter.ToInt16(data, index); index += 2;

            // When the length is zero or negative, nothing more is read, and mailContent keeps the
            // empty string it was created with.
            if (contentLeng > 0)
            {
                mailContent = Tools.ParseString(data, index, contentLeng);
                index += contentLeng;
            }
            NetLog.Log("[rechild log]: mailContent " + mailContent);
        }
    }
}
