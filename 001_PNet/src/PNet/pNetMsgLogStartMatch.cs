/*
 * Serializes a match-start log record: the pNetMessage header, then a 4-byte user id, a type byte
 * and a 2-byte team id, in BitConverter's machine byte order.
 */
using System;

namespace PNet {
    /// <summary>Match-start log record (id 8003).</summary>
    public class pNetMsgLogStartMatch : pNetMessage {
        public int userId;
        public byte type;
        public short teamId;
        public pNetMsgLogStartMatch() { msgId = 8003; }
        public override int Length() {
            // Seven bytes past the header, laid out like the room-creation record.
            return base.Length() + 4 + 1 + 2;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            BitConverter.GetBytes(userId).CopyTo(data, n); n += 4;
            data[n++] = type;
            BitConverter.GetBytes(teamId).CopyTo(data, n); n += 2;
            return data;
        }
    }
}
