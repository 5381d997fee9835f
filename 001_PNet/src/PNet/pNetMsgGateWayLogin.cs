/*
 * Builds the gateway login request (id 10001) as one flat buffer. It holds the base header, the
 * user id, account strings, an 8-byte key, device and platform fields and version strings, then a
 * 2-byte length and the variable-length content. Most strings go into fixed slots, encoded as
 * UTF-8, cut by byte count and zero-padded by the fresh buffer. ToBytes sets len_content before
 * sizing the buffer, so Length depends on that call.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace PNet
{
    public class pNetMsgGateWayLogin : pNetMessage
    {
        public pNetMsgGateWayLogin()
        {
            msgId = 10001;
        }
        
        public int		user_id;
        public string	userName;
        public string userPasswd;
        /// <summary>
        /// The layout reserves 8 bytes for userKey, but CopyTo writes the whole array, so a longer
        /// key runs into the session slot.
        /// </summary>
        public byte[] userKey;
        public byte from_id;
        public string session;
        public string mac_local;
        public string mac_wifi;
		public PHONE_TYPE phoneType;
        public byte user_from;
        public byte system;
        public string system_number;
        public string game_version;
        public string game;
        public string session_key;

        /// <summary>
        /// This is set only inside ToBytes, so Length() called before ToBytes reflects the previous
        /// content, or zero.
        /// </summary>
        private short len_content = 0; 
        public string content;

        


        public override int Length()
        {
            // The fixed slots here sum to 294 bytes, and content adds its UTF-8 byte count. For
            // example, 10 content bytes gives the header plus 304.
            return base.Length() + 4 + 64 + 1 + 16 + 8 + 32 + 17 + 17 +
                1 + 1 + 1 + 32 + 32 + 20 + 32 +16
                + len_content;
        }

        public override byte[] ToBytes()
        {
            // Encoding content first fixes len_content, which Length() below needs to size the
            // buffer. Content over 32767 bytes does not fit the short.
            byte[] out_bytes = System.Text.Encoding.UTF8.GetBytes(content);
            len_content = (short)out_bytes.Length;

			// Every string field and userKey must be non-null here, since Encoding.UTF8.GetBytes
			// and CopyTo throw on null.
			byte[] data = new byte[Length()];
            int dataIndex = 0;

            base.ToBytes().CopyTo(data, dataIndex);
            dataIndex += base.Length();

            BitConverter.GetBytes(user_id).CopyTo(data, dataIndex);
            dataIndex += 4;

            out_bytes = System.Text.Encoding.UTF8.GetBytes(userName);
            int cpBytesLen = Math.Min(64, out_bytes.Length);
            Array.Copy(out_bytes, 0, data, dataIndex, cpBytesLen);
            dataIndex += 64;

            data[dataIndex++] = from_id;

            out_bytes = System.Text.Encoding.UTF8.GetBytes(userPasswd);
            cpBytesLen = Math.Min(16, out_bytes.Length);
            Array.Copy(out_bytes, 0, data, dataIndex, cpBytesLen);
            dataIndex += 16;

            userKey.CopyTo(data, dataIndex);
            dataIndex += 8;

            out_bytes = System.Text.Encoding.UTF8.GetBytes(session);
            cpBytesLen = Math.Min(32, out_bytes.Length);
            Array.Copy(out_bytes, 0, data, dataIndex, cpBytesLen);
            dataIndex += 32;

            out_bytes = System.Text.Encoding.UTF8.GetBytes(mac_local);
            cpBytesLen = Math.Min(17, out_bytes.Length);
            Array.Copy(out_bytes, 0, data, dataIndex, cpBytesLen);
            dataIndex += 17;

            out_bytes = System.Text.Encoding.UTF8.GetBytes(mac_wifi);
            cpBytesLen = Math.Min(17, out_bytes.Length);
            Array.Copy(out_bytes, 0, data, dataIndex, cpBytesLen);
            dataIndex += 17;

			// Only the low byte of phoneType is written.
			data[dataIndex++] = (byte)phoneType;
            data[dataIndex++] = user_from;
            data[dataIndex++] = system;

            out_bytes = System.Text.Encoding.UTF8.GetBytes(system_number);
            cpBytesLen = Math.Min(32, out_bytes.Length);
            Array.Copy(out_bytes, 0, data, dataIndex, cpBytesLen);
            dataIndex += 32;

            out_bytes = System.Text.Encoding.UTF8.GetBytes(game_version);
            cpBytesLen = Math.Min(32, out_bytes.Length);
            Array.Copy(out_bytes, 0, data, dataIndex, cpBytesLen);
            dataIndex += 32;

            out_bytes = System.Text.Encoding.UTF8.GetBytes(game);
            cpBytesLen = Math.Min(20, out_bytes.Length);
            Array.Copy(out_bytes, 0, data, dataIndex, cpBytesLen);
            dataIndex += 20;

            out_bytes = System.Text.Encoding.UTF8.GetBytes(session_key);
            cpBytesLen = Math.Min(32, out_bytes.Length);
            Array.Copy(out_bytes, 0, data, dataIndex, cpBytesLen);
            dataIndex += 32;

            BitConverter.GetBytes(len_content).CopyTo(data, dataIndex);
            dataIndex += 2;

            out_bytes = System.Text.Encoding.UTF8.GetBytes(content);
            // Copies exactly len_content bytes; the 2-byte length written just before it gives the
            // content size.
            Array.Copy(out_bytes, 0, data, dataIndex, len_content);
            dataIndex += len_content;

            out_bytes = null;

			return data;
		}
		
	}
}
