/*
 * Serializes a registration log record as the pNetMessage header followed by two 4-byte ints, user
 * id then time, in BitConverter's machine byte order.
 */
using System;

namespace PNet {
    /// <summary>Registration log record (id 8001).</summary>
    public class pNetMsgLogRegister : pNetMessage {
        public int userId;
        public int time;
        public pNetMsgLogRegister() { msgId = 8001; }
        public override int Length() {
            // Eight bytes past the header, which ToBytes fills exactly.
            return base.Length() + 4 + 4;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            BitConverter.GetBytes(userId).CopyTo(data, n); n += 4;
            BitConverter.GetBytes(time).CopyTo(data, n); n += 4;
            return data;
        }
    }
}
