namespace PNet
{
    /// <summary>
    /// Header of a reliability-layer datagram: a flag byte (valid, ACK, NAK, packet pair,
    /// continuous send, B and AS present), then for an ACK the echoed send time (low 32 bits) and
    /// optionally B and AS; for data the sequence number and the send time (low 32 bits); a NAK
    /// has the flag byte only.
    /// </summary>
    public struct DatagramHeader
    {
        public bool isValid;
        public bool isACK;
        public bool isNAK;
        public bool isPacketPair;
        public bool isContinuesSend;
        public bool hasBAndAS;
        public float B;
        public float AS;
        public uint datagramSequenceNumber;
        public long sourceSystemTime;

        public static uint GetDatagramHeaderSize()
        {
            return 1 + 4 + 4 + 4 + 4;
        }

        public void Serialize(pNetStream stream)
        {
            byte flags = 1;
            if (isACK) flags |= 2;
            if (isNAK) flags |= 4;
            if (isPacketPair) flags |= 8;
            if (isContinuesSend) flags |= 16;
            if (isACK && hasBAndAS) flags |= 32;
            stream.Write(flags);
            if (isACK)
            {
                stream.Write((uint)sourceSystemTime);
                if (hasBAndAS)
                {
                    stream.Write(B);
                    stream.Write(AS);
                }
            }
            else if (!isNAK)
            {
                stream.Write(datagramSequenceNumber);
                stream.Write((uint)sourceSystemTime);
            }
        }

        public void Deserialize(pNetStream stream)
        {
            byte flags = 0;
            stream.Read(ref flags);
            isValid = (flags & 1) != 0;
            isACK = (flags & 2) != 0;
            isNAK = (flags & 4) != 0;
            isPacketPair = (flags & 8) != 0;
            isContinuesSend = (flags & 16) != 0;
            hasBAndAS = (flags & 32) != 0;
            uint time = 0;
            if (isACK)
            {
                stream.Read(ref time);
                if (hasBAndAS)
                {
                    stream.Read(ref B);
                    stream.Read(ref AS);
                }
            }
            else if (!isNAK)
            {
                stream.Read(ref datagramSequenceNumber);
                stream.Read(ref time);
            }
            sourceSystemTime = time;
        }
    }
}
