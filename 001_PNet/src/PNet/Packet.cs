/*
 * Describes one network packet: header fields (ID, length, flag, sequence, address, guid) around a
 * pNetStream body, plus decoding of the flag bits and conversion to a pNetMessage. Every
 * constructor takes the next value from a shared sequence counter guarded by pNetLock. Setting
 * PacketFlag also fills Broadcast and the three security properties, so those reflect the flag
 * only after it has been set.
 */
using System;
using System.IO;

namespace PNet
{
    public class Packet
    {
        /// <summary>
        /// Bit masks tested against PacketFlag; the low 8 bits of the flag hold the broadcast type
        /// instead.
        /// </summary>
        public static ushort SCURITY_PACKET = 0x8000;
        public static ushort SCURITY_RSA = 0x0800;
        public static ushort SCURITY_DES = 0x0400;
        public Packet()
        {
            m_uSeq = GetPacketSeq();
        }

        public Packet(pNetStream stream, uint length)
        {
            m_Stream = stream;
            // Reset empties the supplied stream and moves it to position 0; the length argument is
            // stored apart from the stream's own length.
            m_Stream.Reset();
            m_uLength = length;
            m_uSeq = GetPacketSeq();
        }

        pNetAddress m_netAddress;
        pNetGuid m_guid;
        public static uint PACKET_SEQ = 1;
        ushort m_uPackFlag;
        uint m_uLength;
        BroadcastType m_BroadcastType;
        ushort m_uPackId;
        pNetStream m_Stream;

        uint m_uSeq = 0;

        public pNetAddress NetAddress
        {
            get
            {
                return m_netAddress;
            }
            set
            {
                m_netAddress = value;
            }
        }

        public pNetGuid Guid
        {
            get
            {
                return m_guid;
            }
            set
            {
                m_guid = value;
            }
        }

        public uint Length
        {
            get
            {
                return m_uLength;
            }
            set
            {
                m_uLength = value;
            }
        }

        public ushort ID
        {
            get
            {
                return m_uPackId;
            }
            set
            {
                m_uPackId = value;
            }
        }

        public byte[] Data
        {
            get
            {
                // GetBuffer hands back the stream's whole internal array, which can be longer than
                // the bytes actually written.
                return m_Stream.GetBuffer();
            }
        }
        public pNetStream Stream
        {
            get
            {
                return m_Stream;
            }
            set
            {
                m_Stream = value;
            }
        }
        public BroadcastType Broadcast
        {
            get
            {
                return m_BroadcastType;
            }
            set
            {
                m_BroadcastType = value;
            }
        }

        public bool IsSecurityPacket
        {
            set;
            get;
        }

        public bool IsRSA
        {
            set;
            get;
        }
        public bool IsDES
        {
            set;
            get;
        }

        public bool IsLogPack
        {
            set;
            get;
        }

        public uint PacketSeq
        {
            set
            {
                m_uSeq = value;
            }
            get
            {
                return m_uSeq;
            }
        }

        public ushort PacketFlag
        {
            get
            {
                return m_uPackFlag;
            }
            set
            {
                m_uPackFlag = value;
                // Example: 0x8803 gives Broadcast 3, IsSecurityPacket and IsRSA true, IsDES false.
                m_BroadcastType = (BroadcastType)(ushort)(255 & value);
                IsSecurityPacket = ((ushort)SCURITY_PACKET & value) > 0 ? true : false;
                IsRSA = ((ushort)SCURITY_RSA & value) > 0 ? true : false;
                IsDES = ((ushort)SCURITY_DES & value) > 0 ? true : false;
            }
        }
        public static pNetMessage GetMessage(Packet pack)
        {
            pNetMessage msg = pNetMessage.GetFromMsgId(pack.ID);
            msg.bodyLength = (int)pack.Length;
            // Body bytes are read from offset PACKAGE_HEADER_LENGTH + 2, which is 12 with the
            // value set in pNetDefine.
            msg.FromBytes(pack.Data, pNetDefine.PACKAGE_HEADER_LENGTH + 2);
            return msg;
        }
        private static pNetLock g_SeqLock = null;
        static public uint GetPacketSeq()
        {
            if (g_SeqLock == null)
            {
                g_SeqLock = new pNetLock();
            }
            g_SeqLock.Lock();
            // Post-increment under the lock: the first call returns 1 and each later call one
            // more; the uint wraps to 0 after its maximum.
            uint seq = PACKET_SEQ++;
            g_SeqLock.Unlock();
            return seq;
        }
    }
}
