// Messages: global login, account, version, notices.
// Each body follows the order of the class's fields: little-endian numbers, fixed-width zero-padded
// UTF-8 strings, other strings and lists after a 16-bit count (or after the count field named before them).
using System;
using System.Collections.Generic;
using System.Text;

namespace PNet {
    public class pNetMsgGlobalLoginRequest : pNetMessage {
        public string userName;
        public string device_id;
        public byte from_id;
        public short try_times;
        public pNetMsgGlobalLoginRequest() { msgId = 12001; }
        public override int Length() {
            // ToBytes sizes its buffer from this value and writes by offset, so a field added to
            // ToBytes must be counted here too: 64 + 64 + 1 + 2 = 131 bytes past the base length.
            return base.Length() + 64 + 64 + 1 + 2;
        }
        public override byte[] ToBytes() {
            int n = 0;
            // The new array starts zero-filled, which gives the zero padding after any string
            // shorter than its fixed width.
            byte[] data = new byte[Length()];
            // The pNetMessage part goes first, and the cursor n then starts the body at offset
            // base.Length().
            base.ToBytes().CopyTo(data, n); n += base.Length();
            // userName must not be null, since Encoding.UTF8.GetBytes throws ArgumentNullException
            // on a null string. A 10-byte name fills 10 bytes and leaves 54 zeros, and a name over
            // 64 bytes is cut at byte 64. Either way the cursor moves the full 64.
            byte[] b_userName = Encoding.UTF8.GetBytes(userName);
            Array.Copy(b_userName, 0, data, n, Math.Min(64, b_userName.Length)); n += 64;
            byte[] b_device_id = Encoding.UTF8.GetBytes(device_id);
            Array.Copy(b_device_id, 0, data, n, Math.Min(64, b_device_id.Length)); n += 64;
            // from_id takes one byte and try_times the next two, in BitConverter's byte order.
            data[n++] = from_id;
            BitConverter.GetBytes(try_times).CopyTo(data, n); n += 2;
            return data;
        }
    }

    /// <summary>
    /// The response is read in wire order: a fixed head, a counted list of accounts, then three
    /// server domains, each a 16-bit byte count and its bytes, each followed by its port.
    /// </summary>
    public class pNetMsgGlobalLoginRespone : pNetMessage {
        public int result;
        public short try_times;
        public int later_seconds;
        public byte from_id;
        public string account;
        public string session;
        public short account_len;
        public List<AccountInfo> infos = new List<AccountInfo>();
        public int gateway_server_id;
        public string gateway_server_domain;
        public ushort gateway_server_port;
        public string global_server_domain;
        public ushort global_server_port;
        public string global_chat_server_domain;
        public ushort global_chat_server_port;
        public pNetMsgGlobalLoginRespone() { msgId = 12002; }
        public override void FromBytes(byte[] data, int startIndex) {
            // Offsets from startIndex are result 0–3, try_times 4–5, later_seconds 6–9, from_id
            // 10, account 11–74, session 75–106 and account_len 107–108, then the account entries.
            int n = startIndex;
            result = BitConverter.ToInt32(data, n); n += 4;
            try_times = BitConverter.ToInt16(data, n); n += 2;
            later_seconds = BitConverter.ToInt32(data, n); n += 4;
            from_id = data[n++];
            // Each fixed-width string moves the cursor by its whole width (64, then 32), whatever
            // the length of the text, so the fields after it keep fixed offsets.
            account = Tools.ParseString(data, n, 64); n += 64;
            session = Tools.ParseString(data, n, 32); n += 32;
            // account_len comes from the data and bounds the loop, so zero or a negative value
            // reads no entries. Each entry takes 24 bytes: a 4-byte user_id and a 20-byte
            // nick_name. infos is not cleared first, so a second FromBytes on the same object adds
            // to the first call's entries.
            account_len = BitConverter.ToInt16(data, n); n += 2;
            for (int i = 0; i < account_len; i++) {
                AccountInfo item = new AccountInfo();
                item.user_id = BitConverter.ToInt32(data, n); n += 4;
                item.nick_name = Tools.ParseString(data, n, 20); n += 20;
                infos.Add(item);
            }
            // With account_len 2 the loop uses 48 bytes, so gateway_server_id starts at startIndex
            // + 109 + 48 = startIndex + 157.
            gateway_server_id = BitConverter.ToInt32(data, n); n += 4;
            // The 16-bit prefix is a byte count, so a 15-byte domain moves the cursor 2 + 15 = 17
            // before its port. The port is read unsigned and so covers 0 to 65535.
            short len_gateway_server_domain = BitConverter.ToInt16(data, n); n += 2;
            gateway_server_domain = Tools.ParseString(data, n, len_gateway_server_domain); n += len_gateway_server_domain;
            gateway_server_port = BitConverter.ToUInt16(data, n); n += 2;
            short len_global_server_domain = BitConverter.ToInt16(data, n); n += 2;
            global_server_domain = Tools.ParseString(data, n, len_global_server_domain); n += len_global_server_domain;
            global_server_port = BitConverter.ToUInt16(data, n); n += 2;
            short len_global_chat_server_domain = BitConverter.ToInt16(data, n); n += 2;
            global_chat_server_domain = Tools.ParseString(data, n, len_global_chat_server_domain); n += len_global_chat_server_domain;
            global_chat_server_port = BitConverter.ToUInt16(data, n); n += 2;
        }
    }

    /// <summary>
    /// The body is 73 bytes: account in a 64-byte fixed field, then from_id, then user_id and
    /// server_id as 4-byte integers.
    /// </summary>
    public class pNetMsgAccountBindRequest : pNetMessage {
        public string account;
        public byte from_id;
        public int user_id;
        public int server_id;
        public pNetMsgAccountBindRequest() { msgId = 12003; }
        public override int Length() {
            return base.Length() + 64 + 1 + 4 + 4;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            // account must not be null. Past 64 UTF-8 bytes it is cut, and a shorter value is
            // followed by zeros from the fresh array.
            byte[] b_account = Encoding.UTF8.GetBytes(account);
            Array.Copy(b_account, 0, data, n, Math.Min(64, b_account.Length)); n += 64;
            data[n++] = from_id;
            BitConverter.GetBytes(user_id).CopyTo(data, n); n += 4;
            BitConverter.GetBytes(server_id).CopyTo(data, n); n += 4;
            return data;
        }
    }

    public class pNetMsgAccountBindRespone : pNetMessage {
        public int result;
        public byte from_id;
        public pNetMsgAccountBindRespone() { msgId = 12004; }
        /// <summary>
        /// Only two fields: a 4-byte result, then from_id at offset 4 from startIndex.
        /// </summary>
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            result = BitConverter.ToInt32(data, n); n += 4;
            from_id = data[n++];
        }
    }

    public class pNetMsgVersionCheckRequest : pNetMessage {
        public FROM_TYPE from_id;
        public pNetMsgVersionCheckRequest() { msgId = 12011; }
        public override int Length() {
            return base.Length() + 1;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            // from_id is a FROM_TYPE, and the byte cast keeps only the low 8 bits of its value,
            // which fits the single byte that Length() reserves.
            data[n++] = (byte)from_id;
            return data;
        }
    }

    public class pNetMsgVersionCheckRespone : pNetMessage {
        public int result;
        public string current_app_version;
        public string current_resource_version;
        public string resource_path;
        public pNetMsgVersionCheckRespone() { msgId = 12012; }
        public override void FromBytes(byte[] data, int startIndex) {
            // current_app_version takes offsets 4–35 and current_resource_version 36–67, and the
            // length prefix of resource_path follows at 68.
            int n = startIndex;
            result = BitConverter.ToInt32(data, n); n += 4;
            current_app_version = Tools.ParseString(data, n, 32); n += 32;
            current_resource_version = Tools.ParseString(data, n, 32); n += 32;
            short len_resource_path = BitConverter.ToInt16(data, n); n += 2;
            resource_path = Tools.ParseString(data, n, len_resource_path); n += len_resource_path;
        }
    }

    /// <summary>
    /// With no fields and no overrides, this request is sent just as pNetMessage's own Length and
    /// ToBytes produce it, with msgId 12007.
    /// </summary>
    public class pNetMsgGetAnnnouceListRequest : pNetMessage {
        public pNetMsgGetAnnnouceListRequest() { msgId = 12007; }
    }

    public class pNetMsgGetAnnounceListRespone : pNetMessage {
        public List<AnnounceInfo> AnnounceInfoList = new List<AnnounceInfo>();
        public pNetMsgGetAnnounceListRespone() { msgId = 12008; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            // Each notice takes 4 + 4 + 2 + title + 2 + content bytes, so a 12-byte title and
            // 100-byte content use 124 bytes. The byte lengths are kept on the item beside the
            // strings they measure.
            short count_AnnounceInfoList = BitConverter.ToInt16(data, n); n += 2;
            for (int i = 0; i < count_AnnounceInfoList; i++) {
                AnnounceInfo item = new AnnounceInfo();
                item.notice_id = BitConverter.ToInt32(data, n); n += 4;
                item.notice_order = BitConverter.ToInt32(data, n); n += 4;
                item.notice_title_length = BitConverter.ToInt16(data, n); n += 2;
                item.notice_title_string = Tools.ParseString(data, n, item.notice_title_length); n += item.notice_title_length;
                item.notice_content_legth = BitConverter.ToInt16(data, n); n += 2;
                item.notice_content_string = Tools.ParseString(data, n, item.notice_content_legth); n += item.notice_content_legth;
                AnnounceInfoList.Add(item);
            }
        }
    }

    /// <summary>
    /// Like the notify class below, it adds nothing to pNetMessage beyond its msgId.
    /// </summary>
    public class pNetMsgServerConfigRequest : pNetMessage {
        public pNetMsgServerConfigRequest() { msgId = 13125; }
    }

    public class pNetMsgLoginOtherPlaceNotify : pNetMessage {
        public pNetMsgLoginOtherPlaceNotify() { msgId = 13105; }
    }

    public class pNetModuleStateChangeRespone : pNetMessage {
        public List<ModuleInfo> module_infos = new List<ModuleInfo>();
        public pNetModuleStateChangeRespone() { msgId = 13158; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            // Each module entry is two single bytes, id then state, so a count of 3 reads 6 bytes
            // after the 2-byte prefix.
            short count_module_infos = BitConverter.ToInt16(data, n); n += 2;
            for (int i = 0; i < count_module_infos; i++) {
                ModuleInfo item = new ModuleInfo();
                item.module_id = data[n++];
                item.module_state = data[n++];
                module_infos.Add(item);
            }
        }
    }

    public class pNetMsgLogExceptionRequest : pNetMessage {
        public int user_id;
        public short logStrLen;
        public string logStr;
        public pNetMsgLogExceptionRequest() { msgId = 13155; }
        public override int Length() {
            // This counts UTF-8 bytes, not characters: "héllo" is 5 characters but 6 bytes, so the
            // body is 4 + 2 + 6 = 12. logStr must not be null, or GetByteCount throws.
            return base.Length() + 4 + 2 + Encoding.UTF8.GetByteCount(logStr);
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            // logStrLen is worked out again from logStr here, so any value set on it before is
            // replaced. It agrees with Length() because both measure the same string.
            logStrLen = (short)Encoding.UTF8.GetByteCount(logStr);
            BitConverter.GetBytes(user_id).CopyTo(data, n); n += 4;
            BitConverter.GetBytes(logStrLen).CopyTo(data, n); n += 2;
            byte[] b_logStr = Encoding.UTF8.GetBytes(logStr);
            // The whole string is copied with no width cap, unlike the fixed fields of the login
            // and bind requests.
            Array.Copy(b_logStr, 0, data, n, b_logStr.Length); n += b_logStr.Length;
            return data;
        }
    }

    public class pNetMsgLogExceptionRespone : pNetMessage {
        public byte result;
        public pNetMsgLogExceptionRespone() { msgId = 13156; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            // result is a single byte here, unlike the 4-byte result of the login and bind
            // responses.
            result = data[n++];
        }
    }

    public class pNetMsgURLRequest : pNetMessage {
        public byte type;
        public pNetMsgURLRequest() { msgId = 13239; }
        public override int Length() {
            return base.Length() + 1;
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            // type is the whole one-byte body.
            data[n++] = type;
            return data;
        }
    }

    public class pNetMsgURLRespones : pNetMessage {
        public short count;
        public List<UrlInfo> Urls = new List<UrlInfo>();
        public pNetMsgURLRespones() { msgId = 13240; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            // count stays on the object as well as bounding the loop. Each URL entry is 1 + 2 +
            // the url's bytes, so a 30-byte url takes 33.
            count = BitConverter.ToInt16(data, n); n += 2;
            for (int i = 0; i < count; i++) {
                UrlInfo item = new UrlInfo();
                item.type = data[n++];
                short len_url = BitConverter.ToInt16(data, n); n += 2;
                item.url = Tools.ParseString(data, n, len_url); n += len_url;
                Urls.Add(item);
            }
        }
    }

    public class pNetMsgNotifyUpdate : pNetMessage {
        public short update_type;
        public pNetMsgNotifyUpdate() { msgId = 10711; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            // update_type is the whole body: one 16-bit value at startIndex.
            update_type = BitConverter.ToInt16(data, n); n += 2;
        }
    }

    public class pNetMsgSystemNotifyFromOSSRespone : pNetMessage {
        public string notice_msg;
        public pNetMsgSystemNotifyFromOSSRespone() { msgId = 30010; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            // The notice text is one string: a 16-bit byte count, then that many bytes.
            short len_notice_msg = BitConverter.ToInt16(data, n); n += 2;
            notice_msg = Tools.ParseString(data, n, len_notice_msg); n += len_notice_msg;
        }
    }

    /// <summary>
    /// No fields and no overrides, so this class carries only msgId 19999 on top of pNetMessage,
    /// and the same holds for the next class with 29999.
    /// </summary>
    public class pNetMsgSystemNotifyDropMsg : pNetMessage {
        public pNetMsgSystemNotifyDropMsg() { msgId = 19999; }
    }

    public class pNetMsgTestTimeOutRequest : pNetMessage {
        public pNetMsgTestTimeOutRequest() { msgId = 29999; }
    }
}
