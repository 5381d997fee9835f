namespace PNet
{
    /// <summary>
    /// The parts received so far of one split message, kept in the order of their split index,
    /// with the time of the last part and the first part (index 0) once it came.
    /// </summary>
    public class SplitPacketChannel
    {
        public long m_lastUpdateTime;
        public InternalPacket m_firstPacket;
        public OrderedList<uint, InternalPacket> m_splitPacketList = new OrderedList<uint, InternalPacket>(new OrderedList<uint, InternalPacket>.SplitPacketChannelComp(OrderedList<uint, InternalPacket>.channel_comp));
    }
}
