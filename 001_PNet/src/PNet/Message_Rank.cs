// Messages: billboards and rank lists.
// Each body follows the order of the class's fields: little-endian numbers, fixed-width zero-padded
// UTF-8 strings, other strings and lists after a 16-bit count (or after the count field named before them).
using System;
using System.Collections.Generic;

namespace PNet {
    /// <summary>
    /// Adds no body fields of its own; only the msgId 10703 set here distinguishes it.
    /// </summary>
    public class pNetMsgBillboardListRequest : pNetMessage {
        public pNetMsgBillboardListRequest() { msgId = 10703; }
    }

    public class pNetMsgPVEBillboardResponse : pNetMessage {
        public int user_rank;
        public int user_value;
        public List<PVERankInfo> rank_list = new List<PVERankInfo>();
        public pNetMsgPVEBillboardResponse() { msgId = 10704; }
        /// <summary>
        /// Reads from startIndex a 4-byte user_rank, a 4-byte user_value and a 16-bit count, then
        /// 34 bytes per entry (4 + 4 + 2 + 20 + 4). Three entries take 10 + 102 = 112 bytes.
        /// Entries are appended to rank_list, so reading twice into the same instance keeps the
        /// first call's entries.
        /// </summary>
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            user_rank = BitConverter.ToInt32(data, n); n += 4;
            user_value = BitConverter.ToInt32(data, n); n += 4;
            // A count whose high bit is set reads as negative, and the loop then adds no entries.
            // A body shorter than the count implies makes BitConverter throw partway, leaving the
            // entries read so far in rank_list.
            short count_rank_list = BitConverter.ToInt16(data, n); n += 2;
            for (int i = 0; i < count_rank_list; i++) {
                PVERankInfo item = new PVERankInfo();
                item.player_id = BitConverter.ToInt32(data, n); n += 4;
                item.player_rank = BitConverter.ToInt32(data, n); n += 4;
                item.player_level = BitConverter.ToInt16(data, n); n += 2;
                // n always moves the full 20 bytes whatever the name's text length, which keeps
                // pve_level and the next entry aligned.
                item.player_name = Tools.ParseString(data, n, 20); n += 20;
                item.pve_level = BitConverter.ToInt32(data, n); n += 4;
                rank_list.Add(item);
            }
        }
    }

    public class pNetMsgScoreBillboardResponse : pNetMessage {
        public int user_rank;
        public int user_value;
        public List<ScoreRankInfo> rank_list = new List<ScoreRankInfo>();
        public pNetMsgScoreBillboardResponse() { msgId = 10705; }
        /// <summary>
        /// Uses the same 34-byte entry layout as the PVE billboard, except that the last 4-byte
        /// field fills user_score instead of pve_level.
        /// </summary>
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            user_rank = BitConverter.ToInt32(data, n); n += 4;
            user_value = BitConverter.ToInt32(data, n); n += 4;
            short count_rank_list = BitConverter.ToInt16(data, n); n += 2;
            for (int i = 0; i < count_rank_list; i++) {
                ScoreRankInfo item = new ScoreRankInfo();
                item.player_id = BitConverter.ToInt32(data, n); n += 4;
                item.player_rank = BitConverter.ToInt32(data, n); n += 4;
                item.player_level = BitConverter.ToInt16(data, n); n += 2;
                item.player_name = Tools.ParseString(data, n, 20); n += 20;
                item.user_score = BitConverter.ToInt32(data, n); n += 4;
                rank_list.Add(item);
            }
        }
    }

    public class pNetMsgGetRankRequest : pNetMessage {
        public short type;
        public byte page;
        public pNetMsgGetRankRequest() { msgId = 10141; }
        /// <summary>
        /// The body is 3 bytes: a 16-bit type and one page byte, matching what ToBytes writes after
        /// the base bytes.
        /// </summary>
        public override int Length() {
            return base.Length() + 2 + 1;
        }
        /// <summary>
        /// Puts base.ToBytes() at the front and assumes it is exactly base.Length() bytes long,
        /// since the fields start at that offset. If Length() counted fewer bytes than are written,
        /// CopyTo would throw.
        /// </summary>
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            BitConverter.GetBytes(type).CopyTo(data, n); n += 2;
            data[n++] = page;
            return data;
        }
    }

    public class pNetMsgMatchRankResponse : pNetMessage {
        public pNetMsgMatchRankResponse() { msgId = 10142; }
    }

    public class pNetMsgPVERankResponse : pNetMessage {
        public pNetMsgPVERankResponse() { msgId = 10143; }
    }

    public class pNetMsgTQRankResponse : pNetMessage {
        public pNetMsgTQRankResponse() { msgId = 10144; }
    }

    public class pNetMsgGetRankListRequest : pNetMessage {
        public RANK_TYPE rank_type;
        public short startRank;
        public short rankNum;
        public pNetMsgGetRankListRequest() { msgId = 13101; }
        /// <summary>
        /// The body is 6 bytes: rank type, start rank and rank count, 16 bits each.
        /// </summary>
        public override int Length() {
            return base.Length() + 2 + 2 + 2;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            // The enum is narrowed to short, matching the 16-bit read of rank_type in
            // pNetMsgGetRankListRespone.
            BitConverter.GetBytes((short)rank_type).CopyTo(data, n); n += 2;
            BitConverter.GetBytes(startRank).CopyTo(data, n); n += 2;
            BitConverter.GetBytes(rankNum).CopyTo(data, n); n += 2;
            return data;
        }
    }

    public class pNetMsgGetRankListRespone : pNetMessage {
        public RANK_TYPE rank_type;
        public List<RankListUserInfo> rankList_userInfo = new List<RankListUserInfo>();
        public pNetMsgGetRankListRespone() { msgId = 13102; }
        /// <summary>
        /// Each user entry is 45 fixed bytes plus a 16-bit soldier count and 6 bytes per soldier,
        /// so an entry with 2 soldiers is 45 + 2 + 12 = 59 bytes. Entries vary in length, so every
        /// field must advance n by its exact width or all later entries shift.
        /// </summary>
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            rank_type = (RANK_TYPE)BitConverter.ToInt16(data, n); n += 2;
            short count_rankList_userInfo = BitConverter.ToInt16(data, n); n += 2;
            for (int i = 0; i < count_rankList_userInfo; i++) {
                RankListUserInfo item = new RankListUserInfo();
                // ranking is 16 bits in this list, while pNetMsgGetUserRankPosRespone reads its
                // ranking as 32 bits.
                item.ranking = BitConverter.ToInt16(data, n); n += 2;
                item.userID = BitConverter.ToInt32(data, n); n += 4;
                item.userName = Tools.ParseString(data, n, 20); n += 20;
                item.head_pic = BitConverter.ToInt16(data, n); n += 2;
                item.userLevel = BitConverter.ToInt16(data, n); n += 2;
                item.vip_level = BitConverter.ToInt16(data, n); n += 2;
                item.camp = data[n++];
                item.honor_value = BitConverter.ToInt32(data, n); n += 4;
                item.user_value = BitConverter.ToInt32(data, n); n += 4;
                item.increment = BitConverter.ToInt32(data, n); n += 4;
                // A fresh list for each entry keeps each user's soldiers apart; the inner loop
                // uses j so that i keeps counting users.
                item.soldierInfos = new List<soldier_struct>();
                short count_soldierInfos = BitConverter.ToInt16(data, n); n += 2;
                for (int j = 0; j < count_soldierInfos; j++) {
                    soldier_struct sub = new soldier_struct();
                    sub.soldier_id = BitConverter.ToInt32(data, n); n += 4;
                    sub.soldier_level = BitConverter.ToInt16(data, n); n += 2;
                    item.soldierInfos.Add(sub);
                }
                rankList_userInfo.Add(item);
            }
        }
    }

    public class pNetMsgGetUserRankPosRequest : pNetMessage {
        public pNetMsgGetUserRankPosRequest() { msgId = 13103; }
    }

    public class pNetMsgGetUserRankPosRespone : pNetMessage {
        public List<UserRankInfo> userRankInfoList = new List<UserRankInfo>();
        public pNetMsgGetUserRankPosRespone() { msgId = 13104; }
        /// <summary>
        /// Each entry is 10 bytes: a 16-bit rank type, a 32-bit ranking and a 32-bit current value.
        /// Two entries read 2 + 20 = 22 bytes.
        /// </summary>
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            short count_userRankInfoList = BitConverter.ToInt16(data, n); n += 2;
            for (int i = 0; i < count_userRankInfoList; i++) {
                UserRankInfo item = new UserRankInfo();
                item.rank_type = (RANK_TYPE)BitConverter.ToInt16(data, n); n += 2;
                item.ranking = BitConverter.ToInt32(data, n); n += 4;
                item.current_value = BitConverter.ToInt32(data, n); n += 4;
                userRankInfoList.Add(item);
            }
        }
    }

    public class pNetMsgGetRankListUnlockMoudleRequest : pNetMessage {
        public pNetMsgGetRankListUnlockMoudleRequest() { msgId = 13107; }
    }

    public class pNetMsgGetRankListUnlockMoudleRespone : pNetMessage {
        public List<RankListUnlockMoudleInfo> RankMoudleInfoList = new List<RankListUnlockMoudleInfo>();
        public pNetMsgGetRankListUnlockMoudleRespone() { msgId = 13108; }
        /// <summary>
        /// Each module entry is 3 bytes: a 16-bit RANK_TYPE and one unlock byte.
        /// </summary>
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            short count_RankMoudleInfoList = BitConverter.ToInt16(data, n); n += 2;
            for (int i = 0; i < count_RankMoudleInfoList; i++) {
                RankListUnlockMoudleInfo item = new RankListUnlockMoudleInfo();
                item.MoudleType = (RANK_TYPE)BitConverter.ToInt16(data, n); n += 2;
                // Any nonzero byte counts as unlocked, not only 1.
                item.isUnlock = data[n++] != 0;
                RankMoudleInfoList.Add(item);
            }
        }
    }
}
