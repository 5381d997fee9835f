/*
 * Serializes a room-creation log record: the pNetMessage header, then a 4-byte user id, a type
 * byte and a 2-byte room id, written by BitConverter in machine byte order.
 */
using System;

namespace PNet {
    /// <summary>Room-creation log record (id 8004).</summary>
    public class pNetMsgLogCreateRoom : pNetMessage {
        public int userId;
        public byte type;
        public short roomId;
        public pNetMsgLogCreateRoom() { msgId = 8004; }
        public override int Length() {
            // Seven bytes past the header, the exact span ToBytes fills.
            return base.Length() + 4 + 1 + 2;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            BitConverter.GetBytes(userId).CopyTo(data, n); n += 4;
            data[n++] = type;
            BitConverter.GetBytes(roomId).CopyTo(data, n); n += 2;
            return data;
        }
    }
}
