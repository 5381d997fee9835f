/*
 * Serializes a login log record: the pNetMessage header followed by user id, a hero level byte and
 * the score, with the ints in BitConverter's machine byte order.
 */
using System;

namespace PNet {
    /// <summary>Login log record (id 8002).</summary>
    public class pNetMsgLogLogin : pNetMessage {
        public int userId;
        public byte heroLevel;
        public int userScore;
        public pNetMsgLogLogin() { msgId = 8002; }
        public override int Length() {
            // Nine bytes past the header, the exact span ToBytes fills.
            return base.Length() + 4 + 1 + 4;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            BitConverter.GetBytes(userId).CopyTo(data, n); n += 4;
            data[n++] = heroLevel;
            BitConverter.GetBytes(userScore).CopyTo(data, n); n += 4;
            return data;
        }
    }
}
