namespace PNet
{
    /// <summary>
    /// One message inside the reliability layer (ReliabilityLayer): its data (a pooled stream),
    /// reliability, ordering and split fields, and the links of the resend list. A new packet
    /// takes a stream from the pool; the copy constructor copies the header fields and takes a
    /// fresh, empty stream (the caller writes the data).
    /// </summary>
    public class InternalPacket
    {
        public pNetStream m_dataStream;
        public uint m_dataLength;
        public ushort m_headerLength;
        public long m_creationTime;
        public long m_nextActionTime;
        public uint m_reliableMessageNumber;
        public bool m_messageNumberAssigned;
        public uint m_messageInternalOrder;
        public pNetPacketPriority m_priority;
        public pNetPacketReliability m_reliability;
        public byte m_orderingChannel;
        public uint m_orderingIndex;
        public uint m_splitPacketCount;
        public ushort m_splitPacketId;
        public uint m_splitPacketIndex;
        public byte m_timesSent;
        public InternalPacket m_Next;
        public InternalPacket m_Prev;

        public InternalPacket()
        {
            m_dataStream = pNetStreamPool.Instance.AllocateStream();
        }

        public InternalPacket(InternalPacket other) : this()
        {
            m_dataLength = other.m_dataLength;
            m_headerLength = other.m_headerLength;
            m_creationTime = other.m_creationTime;
            m_nextActionTime = other.m_nextActionTime;
            m_reliableMessageNumber = other.m_reliableMessageNumber;
            m_messageNumberAssigned = other.m_messageNumberAssigned;
            m_messageInternalOrder = other.m_messageInternalOrder;
            m_priority = other.m_priority;
            m_reliability = other.m_reliability;
            m_orderingChannel = other.m_orderingChannel;
            m_orderingIndex = other.m_orderingIndex;
            m_splitPacketCount = other.m_splitPacketCount;
            m_splitPacketId = other.m_splitPacketId;
            m_splitPacketIndex = other.m_splitPacketIndex;
            m_timesSent = other.m_timesSent;
        }
    }
}
