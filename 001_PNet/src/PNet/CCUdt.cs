/*
 * Paces the reliability layer's traffic. It estimates round-trip time and its variance from ACK
 * samples and turns them into a clamped retransmission timeout. It also keeps a congestion window
 * in bytes that ACKs grow and NAKs halve. The sender asks GetNewTransmissionBandwidth how many new
 * bytes fit and numbers each datagram with GetNextDatagramSequenceNumber. The receiver passes each
 * datagram to OnGotPacket, polls ShouldSendACKs, and calls OnSendAck once the ACK is out, which
 * clears the pending-ACK timer. Init must run first, since it sets the payload size every window
 * step uses.
 */
using System;

namespace PNet
{
    /// <summary>
    /// Congestion control of the reliability layer, as a sliding window: the window (bytes in
    /// flight) grows by one datagram per ACK in slow start, then by one datagram per window, and
    /// halves on a NAK. Times are in microseconds (pNetTime.GetTicks). It also numbers the
    /// outgoing datagrams, counts the gaps of the incoming ones and says when ACKs are due.
    /// </summary>
    public class CCUdt
    {
        /// <summary>
        /// 10 ms in microseconds: how long a pending ACK may wait, and a margin added to every
        /// retransmission timeout.
        /// </summary>
        const long SYN = 10000;
        /// <summary>
        /// Together with MAX_RTO, keeps RTOForRetransmission between 0.1 s and 2 s.
        /// </summary>
        const double MIN_RTO = 100000.0;
        const double MAX_RTO = 2000000.0;

        uint m_maxDatagramPayload;
        double m_cwnd;
        double m_ssThresh;
        /// <summary>
        /// -1 means no sample yet: RTT reports 0 and the timeout stays at MAX_RTO until the first
        /// OnAck.
        /// </summary>
        double m_rtt = -1.0;
        double m_rttVar;
        uint m_nextDatagramSequenceNumber;
        uint m_expectedNextSequenceNumber;
        /// <summary>
        /// Arrival time of the first datagram not yet acknowledged, or 0 when no ACK is owed.
        /// </summary>
        long m_oldestUnsentAck;
        /// <summary>
        /// Init does not reset this, so the count runs on across Init calls.
        /// </summary>
        ulong m_totalBytesSent;

        public void Init(long curTime, uint maxDatagramPayload)
        {
            m_maxDatagramPayload = maxDatagramPayload;
            m_cwnd = maxDatagramPayload;
            m_ssThresh = 0.0;
            m_rtt = -1.0;
            m_rttVar = 0.0;
            m_nextDatagramSequenceNumber = 0;
            m_expectedNextSequenceNumber = 0;
            m_oldestUnsentAck = 0;
        }

        public uint MaxDatagramPayload
        {
            get { return m_maxDatagramPayload; }
        }

        public double RTT
        {
            get { return m_rtt < 0 ? 0.0 : m_rtt; }
        }

        public long RTOForRetransmission
        {
            get
            {
                if (m_rtt < 0) return (long)MAX_RTO;
                // Example: rtt 200000 with rttVar 100000 gives 200000 + 400000 + 10000 = 610000
                // µs; rtt 50000 with rttVar 5000 gives 80000, which is raised to 100000.
                return (long)Math.Min(MAX_RTO, Math.Max(MIN_RTO, m_rtt + 4.0 * m_rttVar + SYN));
            }
        }

        bool IsInSlowStart
        {
            // ssThresh stays 0 until the first NAK, so the window grows in slow start until then;
            // right after a NAK, cwnd equals ssThresh, so the next ACK still takes the full
            // slow-start step.
            get { return m_ssThresh == 0.0 || m_cwnd <= m_ssThresh; }
        }

        public uint GetNextDatagramSequenceNumber()
        {
            return m_nextDatagramSequenceNumber++;
        }

        public void Update(long curTime, bool hasDataToSendOrResend)
        {
        }

        public void OnSendBytes(long curTime, uint numBytes)
        {
            m_totalBytesSent += numBytes;
        }

        public uint GetRetransmissionBandwidth(long curTime, long timeSinceLastTick)
        {
            return (uint)m_cwnd;
        }

        public uint GetNewTransmissionBandwidth(long curTime, long timeSinceLastTick, long timeSinceContinualSend, uint unacknowledgedBytes)
        {
            // Window room left for new data: cwnd 4000 with 2500 bytes unacknowledged gives 1500;
            // anything at or above the window gives 0.
            return unacknowledgedBytes <= m_cwnd ? (uint)(m_cwnd - unacknowledgedBytes) : 0u;
        }

        public void OnAck(long curTime, long rtt, bool hasBAndAS, float B, float AS, double totalUserDataBytesAcked)
        {
            if (m_rtt < 0)
            {
                m_rtt = rtt;
                m_rttVar = rtt / 2.0;
            }
            else
            {
                // Smoothed with gains 1/4 for the variance and 1/8 for the mean; the variance uses
                // the old mean, so it must be updated first.
                m_rttVar = 0.75 * m_rttVar + 0.25 * Math.Abs(m_rtt - rtt);
                m_rtt = 0.875 * m_rtt + 0.125 * rtt;
            }
            // Slow start adds one payload per ACK; afterwards payload²/cwnd is added, e.g. payload
            // 1000 and cwnd 10000 add 100, so a full window of ACKs adds about one datagram.
            if (IsInSlowStart)
                m_cwnd += m_maxDatagramPayload;
            else
                m_cwnd += (double)m_maxDatagramPayload * m_maxDatagramPayload / m_cwnd;
        }

        public void OnNAK(long curTime, uint nakSequenceNumber)
        {
            // Halves the window but never below one datagram: cwnd 10000 becomes 5000, and cwnd
            // 1200 with payload 1000 becomes 1000.
            m_ssThresh = Math.Max(m_cwnd / 2.0, m_maxDatagramPayload);
            m_cwnd = m_ssThresh;
        }

        /// <summary>
        /// Counts the datagrams skipped before this one (they get NAKed) and remembers that an
        /// ACK is owed.
        /// </summary>
        public bool OnGotPacket(uint datagramSequenceNumber, bool isContinuousSend, long curTime, uint sizeInBytes, ref uint skippedMessageCount)
        {
            if (m_oldestUnsentAck == 0)
            {
                m_oldestUnsentAck = curTime;
            }
            if (datagramSequenceNumber == m_expectedNextSequenceNumber)
            {
                skippedMessageCount = 0;
                m_expectedNextSequenceNumber = datagramSequenceNumber + 1;
            }
            else if ((int)(datagramSequenceNumber - m_expectedNextSequenceNumber) > 0)
            {
                // The int cast makes the comparison wrap-aware: expected 5 and received 8 skips 3,
                // and expected 0xFFFFFFFE and received 1 also skips 3. A late or repeated number
                // gives a negative difference, skips nothing and leaves the expectation unchanged.
                skippedMessageCount = datagramSequenceNumber - m_expectedNextSequenceNumber;
                m_expectedNextSequenceNumber = datagramSequenceNumber + 1;
            }
            else
            {
                skippedMessageCount = 0;
            }
            return true;
        }

        public void OnGotPacketPair(uint datagramSequenceNumber, uint sizeInBytes, long curTime)
        {
        }

        public bool ShouldSendACKs(long curTime, long estimatedTimeToNextTick)
        {
            return m_oldestUnsentAck != 0 && curTime - m_oldestUnsentAck >= SYN;
        }

        public void OnSendAckGetBAndAS(long curTime, ref bool hasBAndAS, ref double B, ref double AS)
        {
            hasBAndAS = false;
        }

        public void OnSendAck(long curTime, uint numBytes)
        {
            m_oldestUnsentAck = 0;
        }
    }
}
