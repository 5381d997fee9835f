// Messages: store receipt checks.
// Each body follows the order of the class's fields: little-endian numbers, fixed-width zero-padded
// UTF-8 strings, other strings and lists after a 16-bit count (or after the count field named before them).
using System;
using System.Text;

namespace PNet {
    /// <summary>
    /// Request carrying one receipt string, sent as a 16-bit byte count followed by its UTF-8
    /// bytes. The caller fills receipt_data, and ToBytes works out length itself.
    /// </summary>
    public class pNetMsgAppStoreVerifyRequest : pNetMessage {
        public short length;
        public string receipt_data;
        public pNetMsgAppStoreVerifyRequest() { msgId = 13151; }
        /// <summary>
        /// Size of the whole message: the base header, plus 2 for the count, plus the UTF-8 byte
        /// count (not the char count). For receipt_data "aé" this gives base + 2 + 3, since é takes
        /// two bytes. receipt_data must be set, because GetByteCount throws on null.
        /// </summary>
        public override int Length() {
            return base.Length() + 2 + Encoding.UTF8.GetByteCount(receipt_data);
        }
        public override byte[] ToBytes() {
            int n = 0;
            // The buffer is sized by Length(), so the header, the count and the string bytes
            // written below fill it exactly.
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            // Any value a caller placed in length is overwritten here, so the written prefix
            // always matches the bytes that follow it.
            length = (short)Encoding.UTF8.GetByteCount(receipt_data);
            BitConverter.GetBytes(length).CopyTo(data, n); n += 2;
            byte[] b_receipt_data = Encoding.UTF8.GetBytes(receipt_data);
            Array.Copy(b_receipt_data, 0, data, n, b_receipt_data.Length); n += b_receipt_data.Length;
            return data;
        }
    }

    /// <summary>
    /// Reply decoded from a received buffer. FromBytes fills the fields in place and returns
    /// nothing.
    /// </summary>
    public class pNetMsgAppStoreVerifyRespone : pNetMessage {
        public byte result;
        public int credit_delta;
        public string transaction_id;
        public pNetMsgAppStoreVerifyRespone() { msgId = 13152; }
        /// <summary>
        /// Reads from startIndex: result at +0, credit_delta at +1 to +4, the id's byte count at +5
        /// and +6, then the id itself from +7. For example, a count of 10 means the body spans 17
        /// bytes.
        /// </summary>
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            result = data[n++];
            credit_delta = BitConverter.ToInt32(data, n); n += 4;
            short len_transaction_id = BitConverter.ToInt16(data, n); n += 2;
            // Tools.ParseString is handed the offset just past the count and the count that was
            // read from the buffer.
            transaction_id = Tools.ParseString(data, n, len_transaction_id); n += len_transaction_id;
        }
    }

    /// <summary>
    /// Same body layout as pNetMsgAppStoreVerifyRequest, differing only in message id 13191. The
    /// two share no code, so a format change must be made in both.
    /// </summary>
    public class pNetMsgAppStoreAsynVerifyRequest : pNetMessage {
        public short length;
        public string receipt_data;
        public pNetMsgAppStoreAsynVerifyRequest() { msgId = 13191; }
        public override int Length() {
            return base.Length() + 2 + Encoding.UTF8.GetByteCount(receipt_data);
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            length = (short)Encoding.UTF8.GetByteCount(receipt_data);
            BitConverter.GetBytes(length).CopyTo(data, n); n += 2;
            byte[] b_receipt_data = Encoding.UTF8.GetBytes(receipt_data);
            Array.Copy(b_receipt_data, 0, data, n, b_receipt_data.Length); n += b_receipt_data.Length;
            return data;
        }
    }

    /// <summary>
    /// Body layout matches pNetMsgAppStoreVerifyRespone, and only the id 13192 tells them apart.
    /// </summary>
    public class pNetMsgAppStoreAsynVerifyRespone : pNetMessage {
        public byte result;
        public int credit_delta;
        public string transaction_id;
        public pNetMsgAppStoreAsynVerifyRespone() { msgId = 13192; }
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            result = data[n++];
            credit_delta = BitConverter.ToInt32(data, n); n += 4;
            short len_transaction_id = BitConverter.ToInt16(data, n); n += 2;
            transaction_id = Tools.ParseString(data, n, len_transaction_id); n += len_transaction_id;
        }
    }

    /// <summary>
    /// Body is shop_id as four bytes, then three count-prefixed UTF-8 strings in the order
    /// receipt_data, purchase_data, signature.
    /// </summary>
    public class pNetMsgGooglePlayAsynVerifyRequest : pNetMessage {
        public int shop_id;
        public short length;
        public string receipt_data;
        public short purchase_data_len;
        public string purchase_data;
        public short signature_len;
        public string signature;
        public pNetMsgGooglePlayAsynVerifyRequest() { msgId = 13193; }
        public override int Length() {
            // Example: receipt_data "ab", purchase_data "xyz" and signature "" give base + 4 +
            // (2+2) + (2+3) + (2+0) = base + 15. None of the three strings may be null.
            return base.Length() + 4 + 2 + Encoding.UTF8.GetByteCount(receipt_data) + 2 + Encoding.UTF8.GetByteCount(purchase_data) + 2 + Encoding.UTF8.GetByteCount(signature);
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            // All three counts are computed before any body bytes are written, and each one
            // overwrites the public field of the same name.
            length = (short)Encoding.UTF8.GetByteCount(receipt_data);
            purchase_data_len = (short)Encoding.UTF8.GetByteCount(purchase_data);
            signature_len = (short)Encoding.UTF8.GetByteCount(signature);
            // shop_id is written first, ahead of the first count, matching the order used in
            // Length().
            BitConverter.GetBytes(shop_id).CopyTo(data, n); n += 4;
            BitConverter.GetBytes(length).CopyTo(data, n); n += 2;
            byte[] b_receipt_data = Encoding.UTF8.GetBytes(receipt_data);
            Array.Copy(b_receipt_data, 0, data, n, b_receipt_data.Length); n += b_receipt_data.Length;
            BitConverter.GetBytes(purchase_data_len).CopyTo(data, n); n += 2;
            byte[] b_purchase_data = Encoding.UTF8.GetBytes(purchase_data);
            Array.Copy(b_purchase_data, 0, data, n, b_purchase_data.Length); n += b_purchase_data.Length;
            BitConverter.GetBytes(signature_len).CopyTo(data, n); n += 2;
            byte[] b_signature = Encoding.UTF8.GetBytes(signature);
            Array.Copy(b_signature, 0, data, n, b_signature.Length); n += b_signature.Length;
            return data;
        }
    }

    /// <summary>
    /// Same reply layout as the App Store replies, under id 13194.
    /// </summary>
    public class pNetMsgGooglePlayAsynVerifyRespone : pNetMessage {
        public byte result;
        public int credit_delta;
        public string transaction_id;
        public pNetMsgGooglePlayAsynVerifyRespone() { msgId = 13194; }
        /// <summary>
        /// The offsets are the same as in the App Store reply: one byte, four bytes, a two-byte
        /// count, then the id.
        /// </summary>
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            result = data[n++];
            credit_delta = BitConverter.ToInt32(data, n); n += 4;
            short len_transaction_id = BitConverter.ToInt16(data, n); n += 2;
            transaction_id = Tools.ParseString(data, n, len_transaction_id); n += len_transaction_id;
        }
    }

    /// <summary>
    /// Three count-prefixed strings in the order tran_id, appId, signature. The len_ fields are
    /// filled by ToBytes from the strings, so values set beforehand are replaced.
    /// </summary>
    public class pNetMsgTstoreVerifyRequest : pNetMessage {
        public short len_tran_id;
        public string tran_id;
        public short len_appId;
        public string appId;
        public short len_signature;
        public string signature;
        public pNetMsgTstoreVerifyRequest() { msgId = 13249; }
        public override int Length() {
            return base.Length() + 2 + Encoding.UTF8.GetByteCount(tran_id) + 2 + Encoding.UTF8.GetByteCount(appId) + 2 + Encoding.UTF8.GetByteCount(signature);
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            // The counts are taken from UTF-8 byte counts, the same measure Length() used, so the
            // buffer size and the prefixes agree.
            len_tran_id = (short)Encoding.UTF8.GetByteCount(tran_id);
            len_appId = (short)Encoding.UTF8.GetByteCount(appId);
            len_signature = (short)Encoding.UTF8.GetByteCount(signature);
            // Each count goes directly before its string, so a reader takes two bytes, then that
            // many bytes, three times in a row.
            BitConverter.GetBytes(len_tran_id).CopyTo(data, n); n += 2;
            byte[] b_tran_id = Encoding.UTF8.GetBytes(tran_id);
            Array.Copy(b_tran_id, 0, data, n, b_tran_id.Length); n += b_tran_id.Length;
            BitConverter.GetBytes(len_appId).CopyTo(data, n); n += 2;
            byte[] b_appId = Encoding.UTF8.GetBytes(appId);
            Array.Copy(b_appId, 0, data, n, b_appId.Length); n += b_appId.Length;
            BitConverter.GetBytes(len_signature).CopyTo(data, n); n += 2;
            byte[] b_signature = Encoding.UTF8.GetBytes(signature);
            Array.Copy(b_signature, 0, data, n, b_signature.Length); n += b_signature.Length;
            return data;
        }
    }

    /// <summary>
    /// Reply with no transaction id: the body is exactly five bytes, result followed by
    /// credit_delta.
    /// </summary>
    public class pNetMsgTstoreVerifyRespone : pNetMessage {
        public byte result;
        public int credit_delta;
        public pNetMsgTstoreVerifyRespone() { msgId = 13250; }
        /// <summary>
        /// Reads only startIndex through startIndex + 4. Any further bytes in data are ignored.
        /// </summary>
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            result = data[n++];
            credit_delta = BitConverter.ToInt32(data, n); n += 4;
        }
    }

    /// <summary>
    /// Same layout as the Tstore request, but the middle slot holds sign_data, whose count field is
    /// named len_sign. Message id 13251.
    /// </summary>
    public class pNetMsgNaverVerifyRequest : pNetMessage {
        public short len_tran_id;
        public string tran_id;
        public short len_sign;
        public string sign_data;
        public short len_signature;
        public string signature;
        public pNetMsgNaverVerifyRequest() { msgId = 13251; }
        public override int Length() {
            return base.Length() + 2 + Encoding.UTF8.GetByteCount(tran_id) + 2 + Encoding.UTF8.GetByteCount(sign_data) + 2 + Encoding.UTF8.GetByteCount(signature);
        }
        public override byte[] ToBytes() {
            int n = 0;
            byte[] data = new byte[Length()];
            base.ToBytes().CopyTo(data, n); n += base.Length();
            // len_sign is paired with sign_data, not with signature, which uses len_signature.
            len_tran_id = (short)Encoding.UTF8.GetByteCount(tran_id);
            len_sign = (short)Encoding.UTF8.GetByteCount(sign_data);
            len_signature = (short)Encoding.UTF8.GetByteCount(signature);
            BitConverter.GetBytes(len_tran_id).CopyTo(data, n); n += 2;
            byte[] b_tran_id = Encoding.UTF8.GetBytes(tran_id);
            Array.Copy(b_tran_id, 0, data, n, b_tran_id.Length); n += b_tran_id.Length;
            // The sign_data count sits between the tran_id bytes and the sign_data bytes, matching
            // the middle term of Length().
            BitConverter.GetBytes(len_sign).CopyTo(data, n); n += 2;
            byte[] b_sign_data = Encoding.UTF8.GetBytes(sign_data);
            Array.Copy(b_sign_data, 0, data, n, b_sign_data.Length); n += b_sign_data.Length;
            BitConverter.GetBytes(len_signature).CopyTo(data, n); n += 2;
            byte[] b_signature = Encoding.UTF8.GetBytes(signature);
            Array.Copy(b_signature, 0, data, n, b_signature.Length); n += b_signature.Length;
            return data;
        }
    }

    /// <summary>
    /// Five-byte reply like the Tstore one, under id 13252.
    /// </summary>
    public class pNetMsgNaverVerifyRespone : pNetMessage {
        public byte result;
        public int credit_delta;
        public pNetMsgNaverVerifyRespone() { msgId = 13252; }
        /// <summary>
        /// result is read from startIndex, then credit_delta from the next four bytes; no string
        /// follows.
        /// </summary>
        public override void FromBytes(byte[] data, int startIndex) {
            int n = startIndex;
            result = data[n++];
            credit_delta = BitConverter.ToInt32(data, n); n += 4;
        }
    }
}
