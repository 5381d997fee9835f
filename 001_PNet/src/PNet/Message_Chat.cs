// Messages: chat server and loudspeaker.
// Each body follows the order of the class's fields: little-endian numbers, fixed-width zero-padded
// UTF-8 strings, other strings and lists after a 16-bit count (or after the count field named before them).
using System;
using System.Text;

namespace PNet {
    /// <summary>
    /// Neither chat message has a body: the request sends only the header, and the reply defines no
    /// FromBytes of its own.
    /// </summary>
    public class pNetMsgChatRequest : pNetMessage {
        public pNetMsgChatRequest() { msgId = 30005; }
    }

    public class pNetMsgChatRespone : pNetMessage {
        public pNetMsgChatRespone() { msgId = 30006; }
    }

    public class pNetSendEventRequest : pNetMessage {
        public byte eventType;
        public int relativeID;
        public int relativeValue;
        public pNetSendEventRequest() { msgId = 30007; }
        /// <summary>
        /// 9 body bytes: one for eventType, then four each for relativeID and relativeValue, in the
        /// order ToBytes writes them.
        /// </summary>
        public override int Length() {
            return base.Length() + 1 + 4 + 4;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            data[n++] = eventType;
            BitConverter.GetBytes(relativeID).CopyTo(data, n); n += 4;
            BitConverter.GetBytes(relativeValue).CopyTo(data, n); n += 4;
            return data;
        }
    }

    public class pNetMsgSubmitEventRespone : pNetMessage {
        public byte result;
        public pNetMsgSubmitEventRespone() { msgId = 30008; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            // The reply body is the single result byte.
            result = data[n++];
        }
    }

    public class pNetMsgEventNoticeRespone : pNetMessage {
        public Notice_Message_Info notice = new Notice_Message_Info();
        public pNetMsgEventNoticeRespone() { msgId = 30009; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            // Fixed 33-byte body: time, a 20-byte nickname field, a type byte, then two ints. n
            // moves past all 20 nickname bytes whatever the name's length.
            notice.time = BitConverter.ToInt32(data, n); n += 4;
            notice.player_nick = Tools.ParseString(data, n, 20); n += 20;
            // Any byte casts to NoticeType, whether the enum names it or not.
            notice.type = (NoticeType)data[n++];
            notice.relativeID = BitConverter.ToInt32(data, n); n += 4;
            notice.relativeValue = BitConverter.ToInt32(data, n); n += 4;
        }
    }

    public class pNetMsgBroadcastChatMsgReponse : pNetMessage {
        public Chat_Message_Info chat_info = new Chat_Message_Info();
        public pNetMsgBroadcastChatMsgReponse() { msgId = 30013; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            chat_info.player_id = BitConverter.ToInt32(data, n); n += 4;
            chat_info.player_nick = Tools.ParseString(data, n, 20); n += 20;
            chat_info.player_level = BitConverter.ToInt32(data, n); n += 4;
            chat_info.time = BitConverter.ToInt32(data, n); n += 4;
            // The fixed part is 34 bytes (id, 20-byte nickname, level, time, length). The text
            // follows in chat_length bytes, so a length of 10 makes a 44-byte body.
            chat_info.chat_length = BitConverter.ToInt16(data, n); n += 2;
            chat_info.chat_msg = Tools.ParseString(data, n, chat_info.chat_length); n += chat_info.chat_length;
            // a player's message, as the send's own reply (pNetMsgChatBroadcastResponse) tags it
            chat_info.chat_type = ChatType.eNormalChat;
        }
    }

    public class pNetMsgChangeChatStateRequest : pNetMessage {
        /// <summary>
        /// A single 16-bit value, which the reply returns in the same form.
        /// </summary>
        public short states;
        public pNetMsgChangeChatStateRequest() { msgId = 30014; }
        public override int Length() {
            return base.Length() + 2;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            BitConverter.GetBytes(states).CopyTo(data, n); n += 2;
            return data;
        }
    }

    public class pNetMsgChangeChatStateResponse : pNetMessage {
        public short states;
        public pNetMsgChangeChatStateResponse() { msgId = 30015; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            states = BitConverter.ToInt16(data, n); n += 2;
        }
    }

    public class pNetMsgUseDalabaRequest : pNetMessage {
        public int itemID;
        public short itemPos;
        public string msg;
        public pNetMsgUseDalabaRequest() { msgId = 10139; }
        public override int Length() {
            // The length prefix counts UTF-8 bytes, not characters: "hi" plus one CJK character is
            // 2 + 3 = 5 bytes, giving 4 + 2 + 2 + 5 = 13 body bytes. msg must not be null, since
            // GetByteCount throws on null.
            return base.Length() + 4 + 2 + 2 + Encoding.UTF8.GetByteCount(msg);
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            BitConverter.GetBytes(itemID).CopyTo(data, n); n += 4;
            BitConverter.GetBytes(itemPos).CopyTo(data, n); n += 2;
            // Encoding msg again yields the same byte count Length used, so the buffer is filled
            // exactly.
            byte[] b_msg = Encoding.UTF8.GetBytes(msg);
            BitConverter.GetBytes((short)b_msg.Length).CopyTo(data, n); n += 2;
            Array.Copy(b_msg, 0, data, n, b_msg.Length); n += b_msg.Length;
            return data;
        }
    }

    public class pNetMsgUseDalabaResponse : pNetMessage {
        public byte result;
        public int itemID;
        public short itemPos;
        public pNetMsgUseDalabaResponse() { msgId = 10140; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            // 7-byte body: the result, then itemID and itemPos in the widths the request used (4
            // and 2 bytes).
            result = data[n++];
            itemID = BitConverter.ToInt32(data, n); n += 4;
            itemPos = BitConverter.ToInt16(data, n); n += 2;
        }
    }
}
