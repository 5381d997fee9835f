// Messages: qualifying matches.
// Each body follows the order of the class's fields: little-endian numbers, fixed-width zero-padded
// UTF-8 strings, other strings and lists after a 16-bit count (or after the count field named before them).
using System;
using System.Collections.Generic;

namespace PNet {
    /// <summary>
    /// Asks the server for the top-ranked qualifying players. It has no fields of its own, so only
    /// what the base class produces is sent. The reply uses id 13134, one above the request's id,
    /// as with every request/reply pair in this file.
    /// </summary>
    public class pNetMsgQualifyingTopTenRequest : pNetMessage {
        public pNetMsgQualifyingTopTenRequest() { msgId = 13133; }
    }

    /// <summary>
    /// Reply to 13133: a 16-bit player count, then that many player records laid out as the loop
    /// below reads them.
    /// </summary>
    public class pNetMsgQualifyingTopTenRespone : pNetMessage {
        /// <summary>
        /// FromBytes fills this list in wire order. Entries are appended and the list is never
        /// cleared, so decoding twice into one instance leaves both sets of players in it.
        /// </summary>
        public List<QualifyingPlayerInfo> top_ten = new List<QualifyingPlayerInfo>();
        public pNetMsgQualifyingTopTenRespone() { msgId = 13134; }
        public override void FromBytes(byte[] data, int startIndex) {
            // n is the running read offset, and each read advances it by exactly the bytes it
            // consumed. A single wrong width therefore shifts every later field.
            int n = startIndex;
            // A count of zero or less skips the loop and leaves the list empty.
            short count_top_ten = BitConverter.ToInt16(data, n); n += 2;
            for (int i = 0; i < count_top_ten; i++) {
                QualifyingPlayerInfo item = new QualifyingPlayerInfo();
                // Player record: a 1-byte robot flag (any nonzero byte means true), rank, user id
                // and a 20-byte name. Then come head id, level and VIP level as 16-bit values, 35
                // bytes in all before the soldier count.
                item.isRobot = data[n++] != 0;
                // The name always takes 20 bytes on the wire, whatever its length, so n moves by
                // 20 whatever string the parser returns.
                item.iRank = BitConverter.ToInt32(data, n); n += 4;
                item.iUserID = BitConverter.ToInt32(data, n); n += 4;
                item.strUserName = Tools.ParseString(data, n, 20); n += 20;
                item.iPlayerHeadID = BitConverter.ToInt16(data, n); n += 2;
                item.iPlayerLevel = BitConverter.ToInt16(data, n); n += 2;
                item.iVipLevel = BitConverter.ToInt16(data, n); n += 2;
                // Soldier count, then that many 56-byte soldier records. Each is 4+4+2 for two ids
                // and level, 4+4 for two skill levels, 16 for four stones, 4 for Exp, 1 for state,
                // 4 for train position, 1 for flag and 4+4+4 for three equipment ids. A negative
                // count makes the array allocation throw an OverflowException.
                short count_arrSoldierBaseInfo = BitConverter.ToInt16(data, n); n += 2;
                item.arrSoldierBaseInfo = new SoldierBaseInfo[count_arrSoldierBaseInfo];
                for (int j = 0; j < count_arrSoldierBaseInfo; j++) {
                    SoldierBaseInfo sub = new SoldierBaseInfo();
                    sub.user_soldier_id = BitConverter.ToInt32(data, n); n += 4;
                    sub.soldier_id = BitConverter.ToInt32(data, n); n += 4;
                    sub.SoldierLevel = BitConverter.ToInt16(data, n); n += 2;
                    sub.skill1_lv = BitConverter.ToInt32(data, n); n += 4;
                    sub.skill2_lv = BitConverter.ToInt32(data, n); n += 4;
                    sub.soldier_stone_1 = BitConverter.ToInt32(data, n); n += 4;
                    sub.soldier_stone_2 = BitConverter.ToInt32(data, n); n += 4;
                    sub.soldier_stone_3 = BitConverter.ToInt32(data, n); n += 4;
                    sub.soldier_stone_4 = BitConverter.ToInt32(data, n); n += 4;
                    sub.Exp = BitConverter.ToInt32(data, n); n += 4;
                    // One byte is cast straight to SOLDIER_STATE. The cast does not check the
                    // value, so a byte with no matching enum member is kept as it is.
                    sub.soldier_state = (SOLDIER_STATE)data[n++];
                    sub.train_position = BitConverter.ToInt32(data, n); n += 4;
                    // soldier_flag stays a raw byte, unlike isRobot, which is turned into a bool.
                    sub.soldier_flag = data[n++];
                    sub.weaponuId = BitConverter.ToInt32(data, n); n += 4;
                    sub.armoruId = BitConverter.ToInt32(data, n); n += 4;
                    sub.ornamentuId = BitConverter.ToInt32(data, n); n += 4;
                    item.arrSoldierBaseInfo[j] = sub;
                }
                // Magic ids follow the soldiers: a 16-bit count, then 4 bytes each. For example, 3
                // soldiers and 2 magic ids make a record of 35 + 2 + 3*56 + 2 + 2*4 = 215 bytes.
                short count_MagicIds = BitConverter.ToInt16(data, n); n += 2;
                item.MagicIds = new int[count_MagicIds];
                for (int j = 0; j < count_MagicIds; j++) {
                    item.MagicIds[j] = BitConverter.ToInt32(data, n); n += 4;
                }
                // The player is added only after all its nested arrays are read. If the buffer
                // ends early, a read throws, this player is not added, and players decoded before
                // it stay in the list.
                top_ten.Add(item);
            }
        }
    }

    /// <summary>
    /// Asks for the opponents the player may challenge. It has no body fields, and the reply is
    /// 13136.
    /// </summary>
    public class pNetMsgQualifyingCanChallengeRequest : pNetMessage {
        public pNetMsgQualifyingCanChallengeRequest() { msgId = 13135; }
    }

    /// <summary>
    /// Same layout as the top-ten reply: a 16-bit count, then player records read field by field in
    /// the same way. The player layout is decoded in five places in this file, so a change to it
    /// must be made in each of them.
    /// </summary>
    public class pNetMsgQualifyingCanChallengeRespone : pNetMessage {
        public List<QualifyingPlayerInfo> challenger_list = new List<QualifyingPlayerInfo>();
        public pNetMsgQualifyingCanChallengeRespone() { msgId = 13136; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            // A zero count leaves challenger_list empty.
            short count_challenger_list = BitConverter.ToInt16(data, n); n += 2;
            for (int i = 0; i < count_challenger_list; i++) {
                QualifyingPlayerInfo item = new QualifyingPlayerInfo();
                item.isRobot = data[n++] != 0;
                item.iRank = BitConverter.ToInt32(data, n); n += 4;
                item.iUserID = BitConverter.ToInt32(data, n); n += 4;
                item.strUserName = Tools.ParseString(data, n, 20); n += 20;
                item.iPlayerHeadID = BitConverter.ToInt16(data, n); n += 2;
                item.iPlayerLevel = BitConverter.ToInt16(data, n); n += 2;
                item.iVipLevel = BitConverter.ToInt16(data, n); n += 2;
                short count_arrSoldierBaseInfo = BitConverter.ToInt16(data, n); n += 2;
                item.arrSoldierBaseInfo = new SoldierBaseInfo[count_arrSoldierBaseInfo];
                for (int j = 0; j < count_arrSoldierBaseInfo; j++) {
                    SoldierBaseInfo sub = new SoldierBaseInfo();
                    sub.user_soldier_id = BitConverter.ToInt32(data, n); n += 4;
                    sub.soldier_id = BitConverter.ToInt32(data, n); n += 4;
                    sub.SoldierLevel = BitConverter.ToInt16(data, n); n += 2;
                    sub.skill1_lv = BitConverter.ToInt32(data, n); n += 4;
                    sub.skill2_lv = BitConverter.ToInt32(data, n); n += 4;
                    sub.soldier_stone_1 = BitConverter.ToInt32(data, n); n += 4;
                    sub.soldier_stone_2 = BitConverter.ToInt32(data, n); n += 4;
                    sub.soldier_stone_3 = BitConverter.ToInt32(data, n); n += 4;
                    sub.soldier_stone_4 = BitConverter.ToInt32(data, n); n += 4;
                    sub.Exp = BitConverter.ToInt32(data, n); n += 4;
                    sub.soldier_state = (SOLDIER_STATE)data[n++];
                    sub.train_position = BitConverter.ToInt32(data, n); n += 4;
                    sub.soldier_flag = data[n++];
                    sub.weaponuId = BitConverter.ToInt32(data, n); n += 4;
                    sub.armoruId = BitConverter.ToInt32(data, n); n += 4;
                    sub.ornamentuId = BitConverter.ToInt32(data, n); n += 4;
                    item.arrSoldierBaseInfo[j] = sub;
                }
                short count_MagicIds = BitConverter.ToInt16(data, n); n += 2;
                item.MagicIds = new int[count_MagicIds];
                for (int j = 0; j < count_MagicIds; j++) {
                    item.MagicIds[j] = BitConverter.ToInt32(data, n); n += 4;
                }
                challenger_list.Add(item);
            }
        }
    }

    /// <summary>
    /// Starts a challenge against one opponent. The body is 9 bytes after the base part: robot
    /// flag, target rank and target user id.
    /// </summary>
    public class pNetMsgQualifyingChallengeRequest : pNetMessage {
        /// <summary>
        /// Written as given. The replies treat any nonzero byte as a robot.
        /// </summary>
        public byte isRobot;
        public int targetRanking;
        public int targetUserID;
        public pNetMsgQualifyingChallengeRequest() { msgId = 13137; }
        /// <summary>
        /// Must equal the bytes ToBytes writes: base length plus 1 + 4 + 4. If a field is added
        /// here but not in ToBytes, or the reverse, the buffer is either too short for the writes
        /// or ends in unwritten zero bytes.
        /// </summary>
        public override int Length() {
            return base.Length() + 1 + 4 + 4;
        }
        /// <summary>
        /// Allocates Length() bytes, copies the base bytes to the front, then writes each field in
        /// declaration order.
        /// </summary>
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            // base.ToBytes() and base.Length() are called separately, so the offset assumes the
            // base array is exactly base.Length() bytes long.
            base.ToBytes().CopyTo(data, n); n += base.Length();
            data[n++] = isRobot;
            BitConverter.GetBytes(targetRanking).CopyTo(data, n); n += 4;
            BitConverter.GetBytes(targetUserID).CopyTo(data, n); n += 4;
            return data;
        }
    }

    /// <summary>
    /// Reply to 13137: a 1-byte result followed by one player record for the opponent.
    /// </summary>
    public class pNetMsgQualifyingChallengeRespone : pNetMessage {
        /// <summary>
        /// Only one byte wide here, whereas several other replies in this file read a 4-byte
        /// result.
        /// </summary>
        public byte result;
        public QualifyingPlayerInfo challenger = new QualifyingPlayerInfo();
        public pNetMsgQualifyingChallengeRespone() { msgId = 13138; }
        /// <summary>
        /// The challenger object already exists from construction, so FromBytes overwrites its
        /// fields. Its soldier and magic arrays are replaced with new ones on each call.
        /// </summary>
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            // This byte comes before the player record, so the record starts at startIndex + 1.
            result = data[n++];
            challenger.isRobot = data[n++] != 0;
            challenger.iRank = BitConverter.ToInt32(data, n); n += 4;
            challenger.iUserID = BitConverter.ToInt32(data, n); n += 4;
            challenger.strUserName = Tools.ParseString(data, n, 20); n += 20;
            challenger.iPlayerHeadID = BitConverter.ToInt16(data, n); n += 2;
            challenger.iPlayerLevel = BitConverter.ToInt16(data, n); n += 2;
            challenger.iVipLevel = BitConverter.ToInt16(data, n); n += 2;
            short count_arrSoldierBaseInfo = BitConverter.ToInt16(data, n); n += 2;
            challenger.arrSoldierBaseInfo = new SoldierBaseInfo[count_arrSoldierBaseInfo];
            for (int i = 0; i < count_arrSoldierBaseInfo; i++) {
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
                item.soldier_state = (SOLDIER_STATE)data[n++];
                item.train_position = BitConverter.ToInt32(data, n); n += 4;
                item.soldier_flag = data[n++];
                item.weaponuId = BitConverter.ToInt32(data, n); n += 4;
                item.armoruId = BitConverter.ToInt32(data, n); n += 4;
                item.ornamentuId = BitConverter.ToInt32(data, n); n += 4;
                challenger.arrSoldierBaseInfo[i] = item;
            }
            short count_MagicIds = BitConverter.ToInt16(data, n); n += 2;
            challenger.MagicIds = new int[count_MagicIds];
            for (int i = 0; i < count_MagicIds; i++) {
                challenger.MagicIds[i] = BitConverter.ToInt32(data, n); n += 4;
            }
        }
    }

    /// <summary>
    /// Reports a finished challenge: robot flag, target rank, target user id and an outcome byte,
    /// 10 bytes after the base part.
    /// </summary>
    public class pNetMsgQualifyingChallengeResultRequest : pNetMessage {
        public byte bIsRobot;
        public int targetRanking;
        public int targetUserID;
        /// <summary>
        /// Written last, after the two ints; its place in ToBytes and its byte in Length must stay
        /// in step.
        /// </summary>
        public byte bResult;
        public pNetMsgQualifyingChallengeResultRequest() { msgId = 13139; }
        public override int Length() {
            return base.Length() + 1 + 4 + 4 + 1;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            data[n++] = bIsRobot;
            BitConverter.GetBytes(targetRanking).CopyTo(data, n); n += 4;
            BitConverter.GetBytes(targetUserID).CopyTo(data, n); n += 4;
            data[n++] = bResult;
            return data;
        }
    }

    /// <summary>
    /// Reply to 13139: result, current ranking and the count of challenges made today, 4 + 4 + 2 =
    /// 10 bytes.
    /// </summary>
    public class pNetMsgQualifyingChallengeResultRespone : pNetMessage {
        public int result;
        public int cur_ranking;
        public short challenge_times;       // the challenges made today
        public pNetMsgQualifyingChallengeResultRespone() { msgId = 13140; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            result = BitConverter.ToInt32(data, n); n += 4;
            cur_ranking = BitConverter.ToInt32(data, n); n += 4;
            challenge_times = BitConverter.ToInt16(data, n); n += 2;
        }
    }

    /// <summary>
    /// Asks for the player's own qualifying status; the reply is 13142.
    /// </summary>
    public class pNetMsgQualifyingInfoRequest : pNetMessage {
        public pNetMsgQualifyingInfoRequest() { msgId = 13141; }
    }

    /// <summary>
    /// An eight-byte body: ranking (4), reward flag (1), challenges made today (2) and the daily
    /// allowance (1).
    /// </summary>
    public class pNetMsgQualifyingInfoRespone : pNetMessage {
        public int cur_ranking;
        public bool can_get_reward;
        public short challenge_times;       // the challenges made today
        public byte daily_challenge_count;  // the challenges of a day
        public pNetMsgQualifyingInfoRespone() { msgId = 13142; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            cur_ranking = BitConverter.ToInt32(data, n); n += 4;
            // Any nonzero byte means a reward can be claimed.
            can_get_reward = data[n++] != 0;
            challenge_times = BitConverter.ToInt16(data, n); n += 2;
            daily_challenge_count = data[n++];
        }
    }

    /// <summary>
    /// Asks to claim the ranking reward; the reply is 13144.
    /// </summary>
    public class pNetMsgQualifyingRewardRequest : pNetMessage {
        public pNetMsgQualifyingRewardRequest() { msgId = 13143; }
    }

    /// <summary>
    /// Reply: a 4-byte result followed by one 22-byte Reward_info, 26 bytes in all.
    /// </summary>
    public class pNetMsgQualifyingRewardRespone : pNetMessage {
        public int result;
        public Reward_info reward = new Reward_info();
        public pNetMsgQualifyingRewardRespone() { msgId = 13144; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            result = BitConverter.ToInt32(data, n); n += 4;
            // The product type is read as a 16-bit value and cast to PRODUCT_TYPE without checking
            // that the value is a defined member.
            reward.obj_type = (PRODUCT_TYPE)BitConverter.ToInt16(data, n); n += 2;
            reward.Obj_id = BitConverter.ToInt32(data, n); n += 4;
            reward.obj_value = BitConverter.ToInt32(data, n); n += 4;
            reward.Position = BitConverter.ToInt32(data, n); n += 4;
            // The only unsigned read in this file, so values of 2^31 and above stay positive here.
            reward.Expire_time = BitConverter.ToUInt32(data, n); n += 4;
            reward.Item_type = BitConverter.ToInt32(data, n); n += 4;
        }
    }

    /// <summary>
    /// Asks to buy more challenges; the reply is pNetMsgQualifyingTimesBuyRespone with id 13146.
    /// </summary>
    public class pNetMsgQualifyingTimsBuyRequest : pNetMessage {
        public pNetMsgQualifyingTimsBuyRequest() { msgId = 13145; }
    }

    /// <summary>
    /// A seven-byte body: 1-byte result, 4-byte cost and the 2-byte updated count of challenges
    /// made today.
    /// </summary>
    public class pNetMsgQualifyingTimesBuyRespone : pNetMessage {
        public byte result;
        public int cost;
        public short challenge_times;       // the challenges made today
        public pNetMsgQualifyingTimesBuyRespone() { msgId = 13146; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            result = data[n++];
            cost = BitConverter.ToInt32(data, n); n += 4;
            challenge_times = BitConverter.ToInt16(data, n); n += 2;
        }
    }

    /// <summary>
    /// Asks for a new opponent list. Its ids, 13207 and 13208, lie outside the 13133–13146 run used
    /// above.
    /// </summary>
    public class pNetMsgQualifyingRefreshCanChallengeRequest : pNetMessage {
        public pNetMsgQualifyingRefreshCanChallengeRequest() { msgId = 13207; }
    }

    /// <summary>
    /// Reply: a 4-byte result and a 4-byte refresh cost, then a counted list of player records in
    /// the common layout.
    /// </summary>
    public class pNetMsgQualifyingRefreshCanChallengeRespone : pNetMessage {
        public int result;
        public int refresh_cost;
        public List<QualifyingPlayerInfo> challenger_list = new List<QualifyingPlayerInfo>();
        public pNetMsgQualifyingRefreshCanChallengeRespone() { msgId = 13208; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            result = BitConverter.ToInt32(data, n); n += 4;
            refresh_cost = BitConverter.ToInt32(data, n); n += 4;
            // The list count starts 8 bytes after startIndex, after result and refresh_cost. With
            // a count of 1 and a player with no soldiers and no magic ids, the body is 8 + 2 + (35
            // + 2 + 2) = 49 bytes.
            short count_challenger_list = BitConverter.ToInt16(data, n); n += 2;
            for (int i = 0; i < count_challenger_list; i++) {
                QualifyingPlayerInfo item = new QualifyingPlayerInfo();
                item.isRobot = data[n++] != 0;
                item.iRank = BitConverter.ToInt32(data, n); n += 4;
                item.iUserID = BitConverter.ToInt32(data, n); n += 4;
                item.strUserName = Tools.ParseString(data, n, 20); n += 20;
                item.iPlayerHeadID = BitConverter.ToInt16(data, n); n += 2;
                item.iPlayerLevel = BitConverter.ToInt16(data, n); n += 2;
                item.iVipLevel = BitConverter.ToInt16(data, n); n += 2;
                short count_arrSoldierBaseInfo = BitConverter.ToInt16(data, n); n += 2;
                item.arrSoldierBaseInfo = new SoldierBaseInfo[count_arrSoldierBaseInfo];
                for (int j = 0; j < count_arrSoldierBaseInfo; j++) {
                    SoldierBaseInfo sub = new SoldierBaseInfo();
                    sub.user_soldier_id = BitConverter.ToInt32(data, n); n += 4;
                    sub.soldier_id = BitConverter.ToInt32(data, n); n += 4;
                    sub.SoldierLevel = BitConverter.ToInt16(data, n); n += 2;
                    sub.skill1_lv = BitConverter.ToInt32(data, n); n += 4;
                    sub.skill2_lv = BitConverter.ToInt32(data, n); n += 4;
                    sub.soldier_stone_1 = BitConverter.ToInt32(data, n); n += 4;
                    sub.soldier_stone_2 = BitConverter.ToInt32(data, n); n += 4;
                    sub.soldier_stone_3 = BitConverter.ToInt32(data, n); n += 4;
                    sub.soldier_stone_4 = BitConverter.ToInt32(data, n); n += 4;
                    sub.Exp = BitConverter.ToInt32(data, n); n += 4;
                    sub.soldier_state = (SOLDIER_STATE)data[n++];
                    sub.train_position = BitConverter.ToInt32(data, n); n += 4;
                    sub.soldier_flag = data[n++];
                    sub.weaponuId = BitConverter.ToInt32(data, n); n += 4;
                    sub.armoruId = BitConverter.ToInt32(data, n); n += 4;
                    sub.ornamentuId = BitConverter.ToInt32(data, n); n += 4;
                    item.arrSoldierBaseInfo[j] = sub;
                }
                short count_MagicIds = BitConverter.ToInt16(data, n); n += 2;
                item.MagicIds = new int[count_MagicIds];
                for (int j = 0; j < count_MagicIds; j++) {
                    item.MagicIds[j] = BitConverter.ToInt32(data, n); n += 4;
                }
                challenger_list.Add(item);
            }
        }
    }

    /// <summary>
    /// Asks for one player's ranking details by user id; the body is the 4-byte id after the base
    /// part.
    /// </summary>
    public class pNetMsgRankPlayerInfoRequest : pNetMessage {
        public int user_id;
        public pNetMsgRankPlayerInfoRequest() { msgId = 13247; }
        /// <summary>
        /// Adds 4 bytes for user_id, matching the single write in ToBytes.
        /// </summary>
        public override int Length() {
            return base.Length() + 4;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            BitConverter.GetBytes(user_id).CopyTo(data, n); n += 4;
            return data;
        }
    }

    /// <summary>
    /// Reply to 13247: a single player record with no leading count or result.
    /// </summary>
    public class pNetMsgRankPlayerInfoRespone : pNetMessage {
        public QualifyingPlayerInfo player_info = new QualifyingPlayerInfo();
        public pNetMsgRankPlayerInfoRespone() { msgId = 13248; }
        /// <summary>
        /// Reads from startIndex straight into the existing player_info object, overwriting its
        /// scalar fields and replacing its arrays.
        /// </summary>
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            player_info.isRobot = data[n++] != 0;
            player_info.iRank = BitConverter.ToInt32(data, n); n += 4;
            player_info.iUserID = BitConverter.ToInt32(data, n); n += 4;
            player_info.strUserName = Tools.ParseString(data, n, 20); n += 20;
            player_info.iPlayerHeadID = BitConverter.ToInt16(data, n); n += 2;
            player_info.iPlayerLevel = BitConverter.ToInt16(data, n); n += 2;
            player_info.iVipLevel = BitConverter.ToInt16(data, n); n += 2;
            // The soldier and magic blocks use the same 56-byte and 4-byte entries as the list
            // replies.
            short count_arrSoldierBaseInfo = BitConverter.ToInt16(data, n); n += 2;
            player_info.arrSoldierBaseInfo = new SoldierBaseInfo[count_arrSoldierBaseInfo];
            for (int i = 0; i < count_arrSoldierBaseInfo; i++) {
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
                item.soldier_state = (SOLDIER_STATE)data[n++];
                item.train_position = BitConverter.ToInt32(data, n); n += 4;
                item.soldier_flag = data[n++];
                item.weaponuId = BitConverter.ToInt32(data, n); n += 4;
                item.armoruId = BitConverter.ToInt32(data, n); n += 4;
                item.ornamentuId = BitConverter.ToInt32(data, n); n += 4;
                player_info.arrSoldierBaseInfo[i] = item;
            }
            short count_MagicIds = BitConverter.ToInt16(data, n); n += 2;
            player_info.MagicIds = new int[count_MagicIds];
            for (int i = 0; i < count_MagicIds; i++) {
                player_info.MagicIds[i] = BitConverter.ToInt32(data, n); n += 4;
            }
        }
    }
}
