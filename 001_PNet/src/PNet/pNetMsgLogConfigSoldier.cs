/*
 * Serializes a battle-configuration log record after the pNetMessage header: user id, level byte,
 * five soldier ids, three skill ids and five grade bytes, each int written by BitConverter in the
 * machine's byte order.
 */
using System;

namespace PNet {
    /// <summary>Battle-configuration log record (id 8005): five soldiers, three skills and five grades.</summary>
    public class pNetMsgLogConfigSoldier : pNetMessage {
        public int userId;
        public byte userLevel;
        public int[] soldiers = new int[5];
        public int[] jnIds = new int[3];
        public byte[] soldiersDangci = new byte[5];
        public pNetMsgLogConfigSoldier() { msgId = 8005; }
        public override int Length() {
            // The size is 4 + 1 + 20 (5 soldiers × 4) + 12 (3 skills × 4) + 5 grade bytes, so the
            // arrays must keep at least 5, 3 and 5 entries.
            return base.Length() + 4 + 1 + 20 + 12 + 5;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            BitConverter.GetBytes(userId).CopyTo(data, n); n += 4;
            data[n++] = userLevel;
            for (int i = 0; i < 5; i++) {
                BitConverter.GetBytes(soldiers[i]).CopyTo(data, n); n += 4;
            }
            for (int i = 0; i < 3; i++) {
                BitConverter.GetBytes(jnIds[i]).CopyTo(data, n); n += 4;
            }
            for (int i = 0; i < 5; i++) {
                data[n++] = soldiersDangci[i];
            }
            return data;
        }
    }
}
