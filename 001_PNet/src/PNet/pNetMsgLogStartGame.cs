/*
 * Serializes a game-start log record: the pNetMessage header, then room id, mode byte, user id, a
 * 2-byte level and the score, in BitConverter's machine byte order.
 */
using System;

namespace PNet {
    /// <summary>Game-start log record (id 8006).</summary>
    public class pNetMsgLogStartGame : pNetMessage {
        public short roomId;
        public byte gameMode;
        public int useid;
        public short userLevel;
        public int userScore;
        public pNetMsgLogStartGame() { msgId = 8006; }
        public override int Length() {
            // Thirteen bytes past the header; userLevel is a short here, so it takes 2 bytes,
            // unlike the level byte of the login record.
            return base.Length() + 2 + 1 + 4 + 2 + 4;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            BitConverter.GetBytes(roomId).CopyTo(data, n); n += 2;
            data[n++] = gameMode;
            BitConverter.GetBytes(useid).CopyTo(data, n); n += 4;
            BitConverter.GetBytes(userLevel).CopyTo(data, n); n += 2;
            BitConverter.GetBytes(userScore).CopyTo(data, n); n += 4;
            return data;
        }
    }
}
