/*
 * Adds reliability, ordering, splitting and congestion-paced sending on top of raw UDP datagrams
 * for one remote peer. On the send side, Send queues messages by priority, and Update packs them
 * into datagrams, paces them through the CCUdt manager, keeps reliable messages in a resend buffer
 * and list, and sends ACK and NAK datagrams. On the receive side, HandleDataRecieveFromPlayer
 * parses incoming datagrams, drops duplicate reliable messages, reassembles split messages,
 * restores per-channel ordering and queues finished messages for Recieve. Reliable entries leave
 * the resend state only when an ACK names the datagram that carried them. Payloads live in pooled
 * pNetStream objects, which are returned to pNetStreamPool when a packet is delivered, dropped or
 * acknowledged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using UnityEngine;

namespace PNet
{
	/// <summary>
	/// Holds every piece of per-connection reliability state; the fields are shared by the send
	/// path (Send, Update) and the receive path (HandleDataRecieveFromPlayer, Recieve), which must
	/// not run at the same time.
	/// </summary>
	internal class ReliabilityLayer
	{
		/// <summary>
		/// Slot count for mapping datagram sequence numbers to the message numbers they carried; a
		/// number is reduced to a slot with the mask below.
		/// </summary>
		public const int DATAGRAM_MESSAGE_ID_ARRAY_LENGTH = 512;

		/// <summary>
		/// Equals the length minus one, so "number &amp; 511" is the number modulo 512; for example
		/// datagram 515 maps to slot 3.
		/// </summary>
		public const int DATAGRAM_MESSAGE_ID_ARRAY_MASK = 511;

		/// <summary>
		/// Slot count of the resend buffer, which is indexed by reliable message number modulo this
		/// size.
		/// </summary>
		public const int RESEND_BUFFER_ARRAY_LENGTH = 512;

		/// <summary>
		/// Mask for the resend buffer index; message numbers 512 apart share a slot.
		/// </summary>
		public const int RESEND_BUFFER_ARRAY_MASK = 511;

		/// <summary>
		/// Ordering channels run from 0 to 31; incoming messages with a larger channel are dropped,
		/// and the per-channel index arrays have this many entries.
		/// </summary>
		public const int NUMBER_OF_ORDERED_STREAMS = 32;

		public const int RESEND_TREE_ORDER = 32;

		public const int DEFAULT_HAS_RECEIVED_PACKET_QUEUE_SIZE = 512;

		public const long MAX_TIME_BETWEEN_PACKETS = 350000L;

		public const long STARTING_TIME_BETWEEN_PACKETS = 350000L;

		/// <summary>
		/// Besides its name, this also serves as the upper bound for a plausible ACK ping; larger
		/// values are replaced by the congestion manager's RTT.
		/// </summary>
		public const long HISTOGRAM_RESTART_CYCLE = 10000000L;

		public const double TIME_BETWEEN_PACKETS_INCREASE_MULTIPLIER_DEFAULT = 0.02;

		public const double TIME_BETWEEN_PACKETS_DECREASE_MULTIPLIER_DEFAULT = 0.1111111111111111;

		/// <summary>
		/// One list per ordering channel, holding RELIABLE_ORDERED messages that arrived before the
		/// one the channel is waiting for; AddToOrderingList creates entries lazily.
		/// </summary>
		private List<LinkedList<InternalPacket>> m_orderingList = new List<LinkedList<InternalPacket>>();

		/// <summary>
		/// Messages ready for the application, in delivery order; Recieve takes them one at a time.
		/// </summary>
		private Queue<InternalPacket> m_outputQueue = new Queue<InternalPacket>();

		/// <summary>
		/// For each datagram slot, the reliable message numbers written into the last datagram sent
		/// with that sequence number; ACK and NAK handling use it to find the affected resend
		/// entries.
		/// </summary>
		private List<uint>[] m_datagramMessageIDArray = new List<uint>[512];

		/// <summary>
		/// Unacknowledged reliable messages, indexed by message number &amp; 511; a non-null slot
		/// blocks new reliable sends through ResendBufferOverflow.
		/// </summary>
		private InternalPacket[] m_resendBuffer = new InternalPacket[512];

		private int m_splitMessageProgressInterval;

		private long m_unreliableTimeout;

		/// <summary>
		/// Head of a circular doubly linked list threaded through m_Next/m_Prev; the head's m_Prev
		/// is the tail, and null means no reliable message awaits resend.
		/// </summary>
		private InternalPacket m_resendListHeader;

		/// <summary>
		/// Count of non-null entries in m_resendBuffer; Update checks for an ACK timeout only while
		/// it is above zero.
		/// </summary>
		private uint m_numPacketOnResendBuffer;

		/// <summary>
		/// Time when the resend list last went from empty to non-empty, or 0 while it is empty;
		/// AckTimeout measures from this value.
		/// </summary>
		private long m_timeResendQueueNonEmpty;

		/// <summary>
		/// One send queue per priority value 0 to 3; Update drains index 0 first.
		/// </summary>
		private Queue<InternalPacket>[] m_sendPacketSet = new Queue<InternalPacket>[4];

		/// <summary>
		/// Reused scratch stream for every outgoing ACK, NAK and data datagram; it is reset before
		/// each one is built.
		/// </summary>
		private pNetStream m_updateStream = pNetStreamPool.Instance.AllocateStream();

		/// <summary>
		/// Next ordering index to stamp on outgoing RELIABLE_ORDERED messages, per channel.
		/// </summary>
		private uint[] m_waitingForOrderedPacketWriteIndex = new uint[32];

		/// <summary>
		/// Next ordering index to stamp on outgoing sequenced messages, per channel.
		/// </summary>
		private uint[] m_waitingForSequencedPacketWriteIndex = new uint[32];

		/// <summary>
		/// Ordering index each channel must receive next before RELIABLE_ORDERED delivery can
		/// continue.
		/// </summary>
		private uint[] m_waitingForOrderedPacketReadIndex = new uint[32];

		/// <summary>
		/// Lowest sequenced ordering index still accepted per channel; anything older is dropped.
		/// </summary>
		private uint[] m_waitingForSequencedPacketReadIndex = new uint[32];

		/// <summary>
		/// Partially received split messages, keyed by split id.
		/// </summary>
		private OrderedList<ushort, SplitPacketChannel> m_splitPacketChannelList;

		/// <summary>
		/// Next reliable message number; it is assigned when Update takes a message off a send
		/// queue, not in Send.
		/// </summary>
		private uint m_sendReliableMessageNumberIndex;

		/// <summary>
		/// Monotonic counter stamped into m_messageInternalOrder for every message and every extra
		/// split part.
		/// </summary>
		private uint m_internalOrderIndex;

		private bool m_deadConnection;

		private bool m_cheater;

		private ushort m_splitPacketId;

		/// <summary>
		/// Connection timeout value; AckTimeout and DeleteOldUnreliableSplitPackets compare it
		/// multiplied by 1000 against clock differences.
		/// </summary>
		private long m_timeoutTime;

		private pNetStatisitcs m_statistics;

		/// <summary>
		/// Reliable message number that corresponds to index 0 of m_hasRecievedPacketQueue.
		/// </summary>
		private uint m_receivedPacketsBaseIndex;

		private bool m_resetReceivedPackets;

		/// <summary>
		/// Time of the previous Update, used to compute the elapsed time passed to the congestion
		/// manager.
		/// </summary>
		private long m_lastUpdateTime;

		/// <summary>
		/// Last ping computed from an ACK.
		/// </summary>
		private long m_ackPing;

		/// <summary>
		/// True when any send queue still held messages after the last send pass; the next datagram
		/// header copies it into isContinuesSend.
		/// </summary>
		private bool m_bankwidthExceededStatistics;

		private uint m_recievePacketCount;

		/// <summary>
		/// Source system time from the most recent incoming data datagram, echoed back in ACK
		/// headers so the peer can compute ping.
		/// </summary>
		private long m_nextAckTimeToSend;

		private CCUdt m_congestionManager;

		/// <summary>
		/// Header plus data bytes of reliable messages sent for the first time and not yet
		/// acknowledged, passed to GetNewTransmissionBandwidth.
		/// </summary>
		private uint m_unacknowledgedBytes;

		/// <summary>
		/// When the byte counters below next roll over; Update moves the "this" counts into the
		/// "last" counts every 100000 clock units.
		/// </summary>
		private long m_resetHistogramTime;

		private uint m_bytesRecievedThisHistogram;

		private uint m_bytesSentThisHistogram;

		private uint m_bytesRecievedLastHistogram;

		private uint m_bytesSentLastHistogram;

		/// <summary>
		/// Bytes of header and data placed in the datagram currently being assembled by PushPacket.
		/// </summary>
		private uint m_datagramSizeSoFar;

		/// <summary>
		/// Bytes pushed in the current phase of Update, compared with its bandwidth budget.
		/// </summary>
		private uint m_allDatagramSizesSoFar;

		/// <summary>
		/// Running total of header plus data bytes acknowledged, passed to the congestion manager
		/// on each ACK.
		/// </summary>
		private double m_totalUserDataBytesAcked;

		/// <summary>
		/// Time of the last datagram sent while the queues were still non-empty, or 0; it drives
		/// the time-since-continual-send argument.
		/// </summary>
		private long m_timeOfLastContinualSend;

		/// <summary>
		/// Datagrams left before the next pair of datagrams is tagged as a packet pair;
		/// PushDatagram sets it to 15 after tagging.
		/// </summary>
		private int m_countdownToNextPacketPair;

		/// <summary>
		/// Receive window for reliable numbers: entry i stands for m_receivedPacketsBaseIndex + i,
		/// and true means that number is still missing while false means it has arrived.
		/// </summary>
		private List<bool> m_hasRecievedPacketQueue = new List<bool>();

		/// <summary>
		/// Messages chosen in the current Update, in send order; the four lists below run parallel
		/// to it or to its datagram grouping.
		/// </summary>
		private List<InternalPacket> m_packetsToSendThisUpdate = new List<InternalPacket>();

		/// <summary>
		/// Parallel to m_packetsToSendThisUpdate; true marks unreliable messages whose streams are
		/// released after sending.
		/// </summary>
		private List<bool> m_packetsToDeallocThisUpdate = new List<bool>();

		/// <summary>
		/// Exclusive end index into m_packetsToSendThisUpdate for each datagram built in this
		/// Update.
		/// </summary>
		private List<uint> m_packetsToSendThisUpdateDatagramBoundaries = new List<uint>();

		/// <summary>
		/// Per datagram of this Update, whether it is one half of a packet pair.
		/// </summary>
		private List<bool> m_datagramsToSendThisUpdateIsPair = new List<bool>();

		/// <summary>
		/// Per datagram of this Update, its payload size in bytes when it was closed.
		/// </summary>
		private List<uint> m_datagramSizesInBytes = new List<uint>();

		/// <summary>
		/// Received datagram sequence numbers waiting to be acknowledged by SendACKs.
		/// </summary>
		private RangeList m_acknowlegements = new RangeList();

		/// <summary>
		/// Datagram sequence numbers detected as skipped, sent as a NAK datagram on the next
		/// Update.
		/// </summary>
		private RangeList m_NAKs = new RangeList();

		public long TimeoutTime
		{
			get
			{
				return this.m_timeoutTime;
			}
			set
			{
				this.m_timeoutTime = value;
			}
		}

		/// <summary>
		/// Set by Update once reliable data has gone unacknowledged past the timeout; after that
		/// Update returns early without sending.
		/// </summary>
		public bool DeadConnection
		{
			get
			{
				return this.m_deadConnection;
			}
		}

		public bool IsCheater
		{
			get
			{
				return this.m_cheater;
			}
		}

		/// <summary>
		/// InitializeVariables replaces m_congestionManager with a new instance, so Init must come
		/// after it; the payload size given is the MTU minus 28 bytes minus the datagram header
		/// size.
		/// </summary>
		public ReliabilityLayer()
		{
			this.InitializeVariables(pNetDefine.DEFAULT_MTU_SIZE);
			this.m_congestionManager.Init(pNetTime.GetTicks(), (uint)((long)pNetDefine.DEFAULT_MTU_SIZE - 28L - (long)DatagramHeader.GetDatagramHeaderSize()));
		}

		~ReliabilityLayer()
		{
		}

		/// <summary>
		/// FreeVariables returns every held stream to the pool and empties all queues; with
		/// resetVariables false nothing is reinitialised, and the existing congestion manager and
		/// counters stay as they are.
		/// </summary>
		public void Reset(bool resetVariables, int MTUSize)
		{
			this.FreeVariables();
			if (resetVariables)
			{
				this.InitializeVariables(MTUSize);
				this.m_congestionManager.Init(pNetTime.GetTicks(), (uint)((long)MTUSize - 28L - (long)DatagramHeader.GetDatagramHeaderSize()));
			}
		}

		/// <summary>
		/// Parses one received datagram and returns false when it is rejected. ACK datagrams clear
		/// resend entries, NAK datagrams make listed messages due now, and data datagrams are
		/// acknowledged, NAK gaps recorded, then every message inside is deduplicated, reassembled
		/// and ordered into m_outputQueue. netAddress and sock are needed because completing a
		/// split message flushes ACKs at once.
		/// </summary>
		public bool HandleDataRecieveFromPlayer(byte[] data, int length, pNetAddress netAddress, int MTUSize, long timeRead, Socket sock)
		{
			// Datagrams of 6 bytes or less are rejected before any statistics change.
			if (length <= 6 || data == null)
			{
				return false;
			}
			this.m_bytesRecievedThisHistogram += (uint)length;
			bool foundInOrder = false;
			int checkedCount = 0;
			int listCount = 0;
			uint holeCount = 0u;
			this.m_statistics.bitsReceived += (ulong)((long)length * 8L);
			this.m_statistics.packetsReceived += 1u;
			// The raw bytes are copied into a pooled stream and rewound so the header and messages
			// can be read sequentially; every return path releases it.
			pNetStream stream = pNetStreamPool.Instance.AllocateStream();
			stream.Write(data, 0, length);
			stream.Seek(0L, SeekOrigin.Begin);
			if (this.m_timeResendQueueNonEmpty != 0L)
			{
				this.m_timeResendQueueNonEmpty = timeRead;
			}
			DatagramHeader datagramHeader = default(DatagramHeader);
			datagramHeader.Deserialize(stream);
			if (!datagramHeader.isValid)
			{
				pNetStreamPool.Instance.ReleaseStream(stream);
				stream = null;
				return false;
			}
			if (datagramHeader.isACK)
			{
				// Only the low 32 bits of the local time are compared with the echoed source time;
				// for example timeRead 0x1_0000_0500 with sourceSystemTime 0x400 gives ping 0x100.
				long timeLow = timeRead & 4294967295L;
				long ping = timeLow - datagramHeader.sourceSystemTime;
				// A difference above HISTOGRAM_RESTART_CYCLE, such as one caused by wraparound of
				// the low 32 bits, is treated as bogus and replaced by the current RTT.
				if (ping > HISTOGRAM_RESTART_CYCLE)
				{
					ping = (long)this.m_congestionManager.RTT;
				}
				this.m_ackPing = ping;
				Console.WriteLine("Hello timeMSLow is " + timeLow);
				Console.WriteLine("Hello sourceTime is " + datagramHeader.sourceSystemTime);
				Console.WriteLine("Hello ping is " + this.m_ackPing.ToString());
				this.m_congestionManager.OnAck(timeRead, ping, datagramHeader.hasBAndAS, datagramHeader.B, datagramHeader.AS, this.m_totalUserDataBytesAcked);
				RangeList rangeList = new RangeList();
				// A zero result from Deserialize is treated as a malformed range list and the
				// whole datagram is dropped.
				if (rangeList.Deserialize(stream) == 0u)
				{
					pNetStreamPool.Instance.ReleaseStream(stream);
					stream = null;
					return false;
				}
				// Each acknowledged datagram number is mapped through its slot to the reliable
				// messages it carried, and each of those is removed from the resend state.
				for (int i = 0; i < rangeList.Count; i++)
				{
					List<uint> messageIds = this.m_datagramMessageIDArray[rangeList[i] & 511u];
					for (int j = 0; j < messageIds.Count; j++)
					{
						this.RemovePacketFromResendListAndDeleteOlderReliableSequenced(messageIds[j], timeRead, netAddress);
					}
				}
			}
			else if (datagramHeader.isNAK)
			{
				uint datagramNumber = 0u;
				RangeList nakList = new RangeList();
				if (nakList.Deserialize(stream) == 0u)
				{
					pNetStreamPool.Instance.ReleaseStream(stream);
					stream = null;
					return false;
				}
				// Each NAKed datagram is reported to the congestion manager, and its
				// still-buffered messages get m_nextActionTime = timeRead so the next Update
				// resends them first; entries whose time is 0 are left untouched.
				for (int k = 0; k < nakList.Count; k++)
				{
					datagramNumber = nakList[k];
					this.m_congestionManager.OnNAK(timeRead, datagramNumber);
					List<uint> messageIds = this.m_datagramMessageIDArray[datagramNumber & 511u];
					for (int l = 0; l < messageIds.Count; l++)
					{
						InternalPacket internalPacket = this.m_resendBuffer[messageIds[l] & 511u];
						if (internalPacket != null && internalPacket.m_nextActionTime != 0L)
						{
							internalPacket.m_nextActionTime = timeRead;
						}
					}
				}
			}
			else
			{
				uint skippedCount = 0u;
				// OnGotPacket reports through skippedCount how many sequence numbers were jumped
				// over before this datagram.
				this.m_congestionManager.OnGotPacket(datagramHeader.datagramSequenceNumber, datagramHeader.isContinuesSend, timeRead, (uint)length, ref skippedCount);
				if (datagramHeader.isPacketPair)
				{
					this.m_congestionManager.OnGotPacketPair(datagramHeader.datagramSequenceNumber, (uint)length, timeRead);
				}
				uint missing = 0u;
				// Each skipped number is queued as a NAK; for example sequence 10 with
				// skippedCount 2 adds 8 and 9.
				for (missing = skippedCount; missing > 0u; missing -= 1u)
				{
					this.m_NAKs.Add(datagramHeader.datagramSequenceNumber - missing);
				}
				// The datagram is acknowledged before its contents are parsed, so it is acked even
				// if its messages turn out to be duplicates.
				this.SendAcknowledgementPacket(datagramHeader.datagramSequenceNumber, datagramHeader.sourceSystemTime);
				// If not even the first message parses, the datagram is rejected; a later null
				// return just ends the loop below.
				InternalPacket packet = this.CreateInternalPacketFromBitStream(stream, timeRead);
				if (packet == null)
				{
					pNetStreamPool.Instance.ReleaseStream(stream);
					stream = null;
					return false;
				}
				for (; packet != null; packet = this.CreateInternalPacketFromBitStream(stream, timeRead))
				{
					if (this.m_resetReceivedPackets)
					{
						this.m_hasRecievedPacketQueue.Clear();
						this.m_receivedPacketsBaseIndex = 0u;
						this.m_resetReceivedPackets = false;
					}
					if (packet.m_reliability == pNetPacketReliability.RELIABLE || packet.m_reliability == pNetPacketReliability.RELIABLE_SEQUENCED || packet.m_reliability == pNetPacketReliability.RELIABLE_ORDERED)
					{
						// Unsigned distance from the window base; a number behind the base wraps
						// to a huge value.
						holeCount = packet.m_reliableMessageNumber - this.m_receivedPacketsBaseIndex;
						uint maxRange = 4294967295u;
						// The exact next expected number: the base advances and its window entry,
						// if any, is dropped.
						if (holeCount == 0u)
						{
							if (this.m_hasRecievedPacketQueue.Count > 0)
							{
								this.m_hasRecievedPacketQueue.RemoveAt(0);
							}
							this.m_receivedPacketsBaseIndex += 1u;
						}
						else
						{
							// A distance above half the 32-bit range means the number is behind
							// the base and already delivered.
							if (holeCount > maxRange / 2u)
							{
								this.m_statistics.duplicateMessagesReceived += 1u;
								pNetStreamPool.Instance.ReleaseStream(packet.m_dataStream);
								packet.m_dataStream = null;
								continue;
							}
							// The number falls inside the tracked window: a true entry is a hole
							// now filled, while a false entry means it was already received.
							if (holeCount < (uint)this.m_hasRecievedPacketQueue.Count)
							{
								if (this.m_hasRecievedPacketQueue[(int)holeCount])
								{
									this.m_hasRecievedPacketQueue[(int)holeCount] = false;
								}
								else
								{
									this.m_statistics.duplicateMessagesReceived += 1u;
									pNetStreamPool.Instance.ReleaseStream(packet.m_dataStream);
									packet.m_dataStream = null;
									continue;
								}
							}
							else
							{
								// Numbers more than 1000000 ahead of the base are dropped without
								// growing the window.
								if (holeCount > 1000000u)
								{
									pNetStreamPool.Instance.ReleaseStream(packet.m_dataStream);
									packet.m_dataStream = null;
									continue;
								}
								// Missing numbers are padded as holes, then this number is marked
								// received; for example base 5 with an empty window and number 8
								// gives [true, true, true, false] for 5, 6, 7, 8.
								while (holeCount > (uint)this.m_hasRecievedPacketQueue.Count)
								{
									this.m_hasRecievedPacketQueue.Add(true);
								}
								this.m_hasRecievedPacketQueue.Add(false);
							}
						}
						// Received entries at the front are trimmed so the base always sits on the
						// first missing number.
						while (this.m_hasRecievedPacketQueue.Count > 0 && !this.m_hasRecievedPacketQueue[0])
						{
							this.m_hasRecievedPacketQueue.RemoveAt(0);
							this.m_receivedPacketsBaseIndex += 1u;
						}
					}
					this.m_statistics.messagesReceived += 1u;
					// Sequenced messages are delivered only if not older than the channel's read
					// index; delivering one moves the index past it, so any older one that arrives
					// later is discarded.
					if (packet.m_reliability == pNetPacketReliability.UNRELIABLE_SEQUENCED || packet.m_reliability == pNetPacketReliability.RELIABLE_SEQUENCED)
					{
						if (packet.m_orderingChannel >= NUMBER_OF_ORDERED_STREAMS)
						{
							pNetStreamPool.Instance.ReleaseStream(packet.m_dataStream);
							packet.m_dataStream = null;
						}
						else if (!this.IsOlderOrderedPacket(packet.m_orderingIndex, this.m_waitingForSequencedPacketReadIndex[(int)packet.m_orderingChannel]))
						{
							this.m_statistics.sequencedMessagesInOrder += 1u;
							// Sequenced split parts advance the read index only after the last
							// part completes the message.
							if (packet.m_splitPacketCount > 0u)
							{
								this.InsertIntoSplitPacketList(packet, timeRead);
								packet = this.BuildPacketFromSplitPacketList(packet.m_splitPacketId, timeRead, netAddress, sock);
								if (packet != null)
								{
									this.m_waitingForSequencedPacketReadIndex[(int)packet.m_orderingChannel] = packet.m_orderingIndex + 1u;
									this.m_outputQueue.Enqueue(packet);
									packet = null;
								}
							}
							else
							{
								this.m_waitingForSequencedPacketReadIndex[(int)packet.m_orderingChannel] = packet.m_orderingIndex + 1u;
								this.m_outputQueue.Enqueue(packet);
								packet = null;
							}
						}
						else
						{
							this.m_statistics.sequencedMessagesOutOfOrder += 1u;
							pNetStreamPool.Instance.ReleaseStream(packet.m_dataStream);
							packet.m_dataStream = null;
							packet = null;
						}
					}
					else
					{
						if (packet.m_splitPacketCount > 0u)
						{
							// Split messages that are not RELIABLE_ORDERED get channel
							// byte.MaxValue, which the reassembled copy then inherits.
							if (packet.m_reliability != pNetPacketReliability.RELIABLE_ORDERED)
							{
								packet.m_orderingChannel = byte.MaxValue;
							}
							this.InsertIntoSplitPacketList(packet, timeRead);
							// Null until every part of this split id has arrived.
							packet = this.BuildPacketFromSplitPacketList(packet.m_splitPacketId, timeRead, netAddress, sock);
							if (packet == null)
							{
								continue;
							}
						}
						if (packet.m_reliability == pNetPacketReliability.RELIABLE_ORDERED)
						{
							if ((int)packet.m_reliability >= 5)
							{
								pNetStreamPool.Instance.ReleaseStream(packet.m_dataStream);
								packet.m_dataStream = null;
							}
							else if (this.m_waitingForOrderedPacketReadIndex[(int)packet.m_orderingChannel] == packet.m_orderingIndex)
							{
								byte orderingChannel = packet.m_orderingChannel;
								this.m_statistics.orderedMessagesInOrder += 1u;
								this.m_outputQueue.Enqueue(packet);
								packet = null;
								this.m_waitingForOrderedPacketReadIndex[(int)orderingChannel] += 1u;
								LinkedList<InternalPacket> orderingListAtOrderingStream = this.GetOrderingListAtOrderingStream(orderingChannel);
								if (orderingListAtOrderingStream != null)
								{
									// Each pass rotates once through the list, delivering any
									// entry whose index matches the advancing read index, and the
									// search stops after a pass that delivers nothing. Example:
									// waiting 5 with list [6, 5] gives pass 1 rotating 6 and
									// delivering 5, then pass 2 delivering 6, and the list is
									// empty.
									while (orderingListAtOrderingStream.Count > 0)
									{
										listCount = orderingListAtOrderingStream.Count;
										checkedCount = 0;
										foundInOrder = false;
										while (checkedCount++ < listCount)
										{
											if (orderingListAtOrderingStream.First.Value.m_orderingIndex == this.m_waitingForOrderedPacketReadIndex[(int)orderingChannel])
											{
												this.m_outputQueue.Enqueue(orderingListAtOrderingStream.First.Value);
												orderingListAtOrderingStream.RemoveFirst();
												this.m_waitingForOrderedPacketReadIndex[(int)orderingChannel] += 1u;
												foundInOrder = true;
											}
											else
											{
												LinkedListNode<InternalPacket> firstNode = orderingListAtOrderingStream.First;
												orderingListAtOrderingStream.RemoveFirst();
												orderingListAtOrderingStream.AddLast(firstNode);
											}
										}
										if (!foundInOrder)
										{
											break;
										}
									}
								}
								packet = null;
							}
							else
							{
								// A message that arrives ahead of the expected index is parked
								// until the gap closes.
								this.m_statistics.orderedMessagesOutOfOrder += 1u;
								this.AddToOrderingList(packet);
							}
						}
						else
						{
							// RELIABLE and UNRELIABLE messages have no ordering, so they are
							// delivered immediately.
							this.m_outputQueue.Enqueue(packet);
							packet = null;
						}
					}
				}
			}
			pNetStreamPool.Instance.ReleaseStream(stream);
			stream = null;
			this.m_recievePacketCount += 1u;
			return true;
		}

		/// <summary>
		/// Copies the oldest ready message into data, which must hold at least m_dataLength bytes,
		/// releases its stream and returns the length; it returns 0 when nothing is ready.
		/// </summary>
		public uint Recieve(byte[] data)
		{
			if (this.m_outputQueue.Count > 0)
			{
				InternalPacket internalPacket = this.m_outputQueue.Dequeue();
				uint dataLength = internalPacket.m_dataLength;
				internalPacket.m_dataStream.Seek(0L, SeekOrigin.Begin);
				internalPacket.m_dataStream.Read(data, 0, (int)dataLength);
				pNetStreamPool.Instance.ReleaseStream(internalPacket.m_dataStream);
				internalPacket.m_dataStream = null;
				internalPacket.m_Next = null;
				internalPacket.m_Prev = null;
				return dataLength;
			}
			return 0u;
		}

		/// <summary>
		/// Queues one message for sending. Out-of-range priority becomes HIGH_PRIORITY, and
		/// out-of-range reliability becomes RELIABLE. Ordering indexes are stamped here, but
		/// reliable message numbers are only assigned in Update. A message that would not fit one
		/// datagram payload with its header is split into parts. Sending itself happens in Update.
		/// </summary>
		public bool Send(byte[] data, uint bytesToSend, pNetPacketPriority priority, pNetPacketReliability reliability, byte orderingChannel, int MTUSize, long currentTime)
		{
			if ((int)priority >= 4 || (int)priority < 0)
			{
				priority = pNetPacketPriority.HIGH_PRIORITY;
			}
			if ((int)reliability >= 5 || (int)reliability < 0)
			{
				reliability = pNetPacketReliability.RELIABLE;
			}
			InternalPacket internalPacket = new InternalPacket();
			if (internalPacket == null)
			{
				Console.WriteLine("Out of memory");
				return false;
			}
			internalPacket.m_creationTime = currentTime;
			internalPacket.m_dataStream.Write(data, 0, (int)bytesToSend);
			internalPacket.m_dataLength = bytesToSend;
			internalPacket.m_nextActionTime = 0L;
			internalPacket.m_reliableMessageNumber = uint.MaxValue;
			internalPacket.m_messageNumberAssigned = false;
			internalPacket.m_messageInternalOrder = this.m_internalOrderIndex++;
			internalPacket.m_priority = priority;
			internalPacket.m_reliability = reliability;
			internalPacket.m_splitPacketCount = 0u;
			// For example, with MaxDatagramPayload 1400 and a 12-byte header, 1389 data bytes need
			// a split while 1388 do not.
			bool needsSplit = bytesToSend + this.GetByteStreamHeaderLength(internalPacket, false) > this.m_congestionManager.MaxDatagramPayload;
			if (needsSplit)
			{
				this.m_statistics.numberOfSplitMessages += 1u;
			}
			else
			{
				this.m_statistics.numberOfUnsplitMessages += 1u;
			}
			if (internalPacket.m_reliability == pNetPacketReliability.RELIABLE_SEQUENCED || internalPacket.m_reliability == pNetPacketReliability.UNRELIABLE_SEQUENCED)
			{
				internalPacket.m_orderingChannel = orderingChannel;
				// orderingChannel indexes 32-entry arrays here, so it must be below
				// NUMBER_OF_ORDERED_STREAMS for sequenced and ordered messages.
				internalPacket.m_orderingIndex = this.m_waitingForSequencedPacketWriteIndex[(int)orderingChannel]++;
			}
			else if (internalPacket.m_reliability == pNetPacketReliability.RELIABLE_ORDERED)
			{
				internalPacket.m_orderingChannel = orderingChannel;
				internalPacket.m_orderingIndex = this.m_waitingForOrderedPacketWriteIndex[(int)orderingChannel]++;
			}
			if (needsSplit)
			{
				this.SplitPacket(internalPacket);
				return true;
			}
			this.m_sendPacketSet[(int)internalPacket.m_priority].Enqueue(internalPacket);
			return true;
		}

		/// <summary>
		/// Runs one send tick: it rolls the byte counters, checks for an ACK timeout, sends pending
		/// ACKs and NAKs, then fills datagrams first with due resends and then with queued new
		/// messages within the congestion manager's budgets. After that it serializes and sends
		/// each datagram and expires stale unreliable split reassemblies. It should be called
		/// regularly with a non-decreasing time.
		/// </summary>
		public void Update(pNetAddress netAddress, int MTUSize, uint bytesPerSecondLimit, long time, Socket sock)
		{
			// If the clock went backwards, the reference time is resynchronised and this tick is
			// skipped.
			if (time < this.m_lastUpdateTime)
			{
				this.m_lastUpdateTime = time;
				return;
			}
			if (time > this.m_resetHistogramTime)
			{
				this.m_resetHistogramTime = time + 100000L;
				this.m_bytesRecievedLastHistogram = this.m_bytesRecievedThisHistogram;
				this.m_bytesSentLastHistogram = this.m_bytesSentThisHistogram;
				this.m_bytesSentThisHistogram = 0u;
				this.m_bytesRecievedThisHistogram = 0u;
			}
			long elapsed = time - this.m_lastUpdateTime;
			this.m_lastUpdateTime = time;
			// With reliable data outstanding too long, the connection is marked dead and nothing
			// more is sent.
			if (this.m_numPacketOnResendBuffer > 0u && this.AckTimeout(time))
			{
				Console.WriteLine("Hello connection is broken");
				this.m_deadConnection = true;
				return;
			}
			uint maxPayload = this.m_congestionManager.MaxDatagramPayload;
			if (this.m_congestionManager.ShouldSendACKs(time, elapsed))
			{
				this.SendACKs(netAddress, time, sock);
			}
			if (this.m_NAKs.Count > 0)
			{
				this.m_updateStream.Reset();
				DatagramHeader datagramHeader = default(DatagramHeader);
				datagramHeader.isNAK = true;
				datagramHeader.isACK = false;
				datagramHeader.isPacketPair = false;
				datagramHeader.Serialize(this.m_updateStream);
				this.m_NAKs.Serialize(this.m_updateStream, maxPayload, true);
				this.SendBitStream(netAddress, this.m_updateStream, sock);
			}
			DatagramHeader sendHeader = default(DatagramHeader);
			// The header takes the previous value first; the field is then recomputed from the
			// current queue state.
			sendHeader.isContinuesSend = this.m_bankwidthExceededStatistics;
			this.m_bankwidthExceededStatistics = (this.m_sendPacketSet[0].Count > 0 || this.m_sendPacketSet[1].Count > 0 || this.m_sendPacketSet[2].Count > 0 || this.m_sendPacketSet[3].Count > 0);
			bool hasDataToSend = !this.IsResendQueueEmpty() || this.m_bankwidthExceededStatistics;
			this.m_congestionManager.Update(time, hasDataToSend);
			if (hasDataToSend)
			{
				InternalPacket internalPacket = null;
				bool isReliable = false;
				bool pushedAny = false;
				uint packetSize = 0u;
				sendHeader.isACK = false;
				sendHeader.isNAK = false;
				sendHeader.hasBAndAS = false;
				this.ResetPacketsAndDatagrams();
				// Resend phase: the list head is taken repeatedly while it is due and fits, and
				// each datagram it fills is closed, until the retransmission budget is used or
				// nothing more was pushed.
				uint retransmissionBandwidth = this.m_congestionManager.GetRetransmissionBandwidth(time, elapsed);
				if (retransmissionBandwidth > 0u)
				{
					this.m_allDatagramSizesSoFar = 0u;
					while (this.m_allDatagramSizesSoFar < retransmissionBandwidth)
					{
						pushedAny = false;
						while (!this.IsResendQueueEmpty())
						{
							internalPacket = this.m_resendListHeader;
							if (internalPacket.m_nextActionTime < time)
							{
								packetSize = (uint)internalPacket.m_headerLength + internalPacket.m_dataLength;
								// The head does not fit in the current datagram, so the datagram
								// is closed; the outer loop may start a new one if budget remains.
								if (this.m_datagramSizeSoFar + packetSize > maxPayload)
								{
									this.PushDatagram();
									break;
								}
								// The head is unlinked without touching m_unacknowledgedBytes, and
								// it is reinserted below also without changing it, so the count
								// stays balanced.
								this.PopListHead(false);
								this.m_statistics.messageResends += 1u;
								this.m_statistics.messageDataBitsResent += (ulong)internalPacket.m_dataLength;
								this.PushPacket(time, internalPacket, true);
								this.m_statistics.messagesTotalBitsResent += (ulong)(internalPacket.m_dataLength + (uint)internalPacket.m_headerLength);
								internalPacket.m_timesSent += 1;
								// The next resend deadline is one retransmission timeout from now,
								// and the packet goes back to the tail of the list.
								internalPacket.m_nextActionTime = this.m_congestionManager.RTOForRetransmission + time;
								if (internalPacket.m_nextActionTime - time > 100000L)
								{
									Console.WriteLine("Low Bandwidth");
								}
								pushedAny = true;
								this.InsertPacketIntoResendList(internalPacket, time, false, false, false);
							}
							else
							{
								// The head is not due yet; the datagram built so far is closed and
								// resending stops for this pass.
								this.PushDatagram();
								break;
							}
						}
						if (!pushedAny)
						{
							break;
						}
					}
				}
				long timeSinceContinualSend = 0L;
				if (this.m_timeOfLastContinualSend != 0L)
				{
					timeSinceContinualSend = time - this.m_timeOfLastContinualSend;
				}
				else
				{
					timeSinceContinualSend = 0L;
				}
				// New-data phase: it runs only when the budget covers at least one full datagram
				// payload.
				uint newTransmissionBandwidth = this.m_congestionManager.GetNewTransmissionBandwidth(time, elapsed, timeSinceContinualSend, this.m_unacknowledgedBytes);
				if (newTransmissionBandwidth >= maxPayload)
				{
					this.m_allDatagramSizesSoFar = 0u;
					// The loop continues while the next reliable number's resend slot is free, and
					// either less than one payload has been pushed or exactly one datagram exists
					// while a packet pair is due, so a second datagram can complete the pair.
					while (!this.ResendBufferOverflow() && (this.m_allDatagramSizesSoFar < maxPayload || (this.m_countdownToNextPacketPair == 0 && this.m_datagramsToSendThisUpdateIsPair.Count == 1)))
					{
						for (int i = 0; i < 4; i++)
						{
							pushedAny = false;
							while (this.m_sendPacketSet[i].Count > 0)
							{
								internalPacket = this.m_sendPacketSet[i].Peek();
								// When m_unreliableTimeout is non-zero, unreliable messages older
								// than it are discarded instead of sent.
								if (this.m_unreliableTimeout != 0L && (internalPacket.m_reliability == pNetPacketReliability.UNRELIABLE || internalPacket.m_reliability == pNetPacketReliability.UNRELIABLE_SEQUENCED) && time > internalPacket.m_creationTime + this.m_unreliableTimeout)
								{
									this.m_sendPacketSet[i].Dequeue();
									this.ReleaseInternalPacket(internalPacket);
								}
								else
								{
									internalPacket.m_headerLength = (ushort)this.GetByteStreamHeaderLength(internalPacket, false);
									packetSize = (uint)internalPacket.m_headerLength + internalPacket.m_dataLength;
									// A message that does not fit stays queued and the next
									// priority is tried; it goes into a later datagram.
									if (this.m_datagramSizeSoFar + packetSize > maxPayload)
									{
										break;
									}
									if (internalPacket.m_reliability == pNetPacketReliability.RELIABLE || internalPacket.m_reliability == pNetPacketReliability.RELIABLE_SEQUENCED || internalPacket.m_reliability == pNetPacketReliability.RELIABLE_ORDERED)
									{
										isReliable = true;
									}
									else
									{
										isReliable = false;
									}
									this.m_statistics.messagesSent[i] += 1u;
									this.m_statistics.messageDataBitsSent[i] += (ulong)internalPacket.m_dataLength;
									this.m_sendPacketSet[i].Dequeue();
									if (isReliable)
									{
										// A reliable message gets its number at this point, takes
										// the resend slot number & 511 and is appended to the
										// resend list, counting its bytes as unacknowledged.
										internalPacket.m_reliableMessageNumber = this.m_sendReliableMessageNumberIndex;
										internalPacket.m_messageNumberAssigned = true;
										// The first reliable message placed into an empty buffer
										// starts the ACK timeout clock.
										if (this.m_numPacketOnResendBuffer == 0u)
										{
											this.m_timeResendQueueNonEmpty = time;
										}
										internalPacket.m_nextActionTime = time + this.m_congestionManager.RTOForRetransmission;
										if (this.m_resendBuffer[internalPacket.m_reliableMessageNumber & 511u] != null)
										{
											Console.WriteLine("resendBuffer is overrided");
										}
										this.m_resendBuffer[internalPacket.m_reliableMessageNumber & 511u] = internalPacket;
										this.m_numPacketOnResendBuffer += 1u;
										this.InsertPacketIntoResendList(internalPacket, time, false, true, true);
										this.m_sendReliableMessageNumberIndex += 1u;
									}
									internalPacket.m_timesSent = 1;
									this.m_statistics.messageTotalBitsSent[i] += (ulong)packetSize;
									this.PushPacket(time, internalPacket, isReliable);
									pushedAny = true;
									if (this.ResendBufferOverflow())
									{
										break;
									}
								}
							}
							if (this.ResendBufferOverflow())
							{
								break;
							}
						}
						// No message fit in this round, so filling stops; otherwise the current
						// datagram is closed and another round begins.
						if (this.m_datagramSizeSoFar == 0u)
						{
							break;
						}
						this.PushDatagram();
					}
				}
				// Boundaries hold exclusive end indexes: for example [3, 5] sends packets 0 to 2
				// in datagram 0 and packets 3 and 4 in datagram 1.
				for (int j = 0; j < this.m_packetsToSendThisUpdateDatagramBoundaries.Count; j++)
				{
					if (j > 0)
					{
						sendHeader.isContinuesSend = true;
					}
					sendHeader.datagramSequenceNumber = this.m_congestionManager.GetNextDatagramSequenceNumber();
					sendHeader.isPacketPair = this.m_datagramsToSendThisUpdateIsPair[j];
					bool padToPair = sendHeader.isPacketPair && j > 0 && this.m_datagramsToSendThisUpdateIsPair[j - 1];
					uint firstPacket = 0u;
					uint lastPacket = 0u;
					if (j == 0)
					{
						firstPacket = 0u;
						lastPacket = this.m_packetsToSendThisUpdateDatagramBoundaries[0];
					}
					else
					{
						firstPacket = this.m_packetsToSendThisUpdateDatagramBoundaries[j - 1];
						lastPacket = this.m_packetsToSendThisUpdateDatagramBoundaries[j];
					}
					// The slot is cleared and refilled with this datagram's reliable numbers, so a
					// later ACK or NAK for this sequence number finds them; this overwrites the
					// record of the datagram 512 numbers earlier.
					List<uint> messageIds = this.m_datagramMessageIDArray[sendHeader.datagramSequenceNumber & 511u];
					messageIds.Clear();
					// Stamped so the receiver can echo it in its ACK for the ping calculation.
					sendHeader.sourceSystemTime = pNetTime.GetTicks();
					this.m_updateStream.Reset();
					sendHeader.Serialize(this.m_updateStream);
					while (firstPacket < lastPacket)
					{
						InternalPacket packetToWrite = this.m_packetsToSendThisUpdate[(int)firstPacket];
						if (packetToWrite.m_reliability == pNetPacketReliability.RELIABLE || packetToWrite.m_reliability == pNetPacketReliability.RELIABLE_SEQUENCED || packetToWrite.m_reliability == pNetPacketReliability.RELIABLE_ORDERED)
						{
							messageIds.Add(packetToWrite.m_reliableMessageNumber);
						}
						this.WriteToBitStreamFromInternalPacket(this.m_updateStream, packetToWrite, time);
						firstPacket += 1u;
					}
					// The second datagram of a pair is padded with zero bytes until the stream
					// position reaches the size recorded for the previous datagram.
					if (padToPair)
					{
						int pairSize = (int)this.m_datagramSizesInBytes[j - 1];
						int position = (int)this.m_updateStream.Position;
						while (position < pairSize)
						{
							this.m_updateStream.Write((byte)0);
							position++;
						}
					}
					// Only the per-datagram overhead is reported here; message bytes were already
					// reported in PushPacket.
					this.m_congestionManager.OnSendBytes(time, 28u + DatagramHeader.GetDatagramHeaderSize());
					this.SendBitStream(netAddress, this.m_updateStream, sock);
					this.m_bankwidthExceededStatistics = (this.m_sendPacketSet[0].Count > 0 || this.m_sendPacketSet[1].Count > 0 || this.m_sendPacketSet[2].Count > 0 || this.m_sendPacketSet[3].Count > 0);
					if (this.m_bankwidthExceededStatistics)
					{
						this.m_timeOfLastContinualSend = time;
					}
					else
					{
						this.m_timeOfLastContinualSend = 0L;
					}
				}
				// Unreliable messages are released now; reliable ones remain owned by the resend
				// buffer and list.
				this.ClearPacketsAndDatagrams();
				this.m_bankwidthExceededStatistics = (this.m_sendPacketSet[0].Count > 0 || this.m_sendPacketSet[1].Count > 0 || this.m_sendPacketSet[2].Count > 0 || this.m_sendPacketSet[3].Count > 0);
			}
			// Also runs on ticks that send nothing, so idle reassemblies still expire.
			this.DeleteOldUnreliableSplitPackets(time);
		}

		/// <summary>
		/// Returns the payload stream to the pool and unlinks the packet; the packet must not be
		/// read afterwards.
		/// </summary>
		private void ReleaseInternalPacket(InternalPacket internalPacket)
		{
			pNetStreamPool.Instance.ReleaseStream(internalPacket.m_dataStream);
			internalPacket.m_dataStream = null;
			internalPacket.m_Prev = null;
			internalPacket.m_Next = null;
		}

		/// <summary>
		/// Returns the streams of all packets held in ordering lists, the output queue, the resend
		/// buffer, send queues, split channels and the per-update list to the pool. It then empties
		/// those collections and zeroes the channel indexes. Null datagram-slot lists and send
		/// queues are recreated so later code can use them directly.
		/// </summary>
		private void FreeVariables()
		{
			foreach (LinkedList<InternalPacket> orderingQueue in this.m_orderingList)
			{
				foreach (InternalPacket orderedPacket in orderingQueue)
				{
					pNetStreamPool.Instance.ReleaseStream(orderedPacket.m_dataStream);
					orderedPacket.m_dataStream = null;
					orderedPacket.m_Prev = null;
					orderedPacket.m_Next = null;
				}
				orderingQueue.Clear();
			}
			this.m_orderingList.Clear();
			foreach (InternalPacket outputPacket in this.m_outputQueue)
			{
				pNetStreamPool.Instance.ReleaseStream(outputPacket.m_dataStream);
				outputPacket.m_dataStream = null;
				outputPacket.m_Prev = null;
				outputPacket.m_Next = null;
			}
			this.m_outputQueue.Clear();
			for (int i = 0; i < this.m_datagramMessageIDArray.Length; i++)
			{
				if (this.m_datagramMessageIDArray[i] == null)
				{
					this.m_datagramMessageIDArray[i] = new List<uint>();
				}
				else
				{
					this.m_datagramMessageIDArray[i].Clear();
				}
			}
			for (int j = 0; j < this.m_resendBuffer.Length; j++)
			{
				InternalPacket internalPacket = this.m_resendBuffer[j];
				if (internalPacket != null)
				{
					pNetStreamPool.Instance.ReleaseStream(internalPacket.m_dataStream);
					internalPacket.m_dataStream = null;
					internalPacket.m_Prev = null;
					internalPacket.m_Next = null;
				}
				this.m_resendBuffer[j] = null;
			}
			if (this.m_resendListHeader != null)
			{
				pNetStreamPool.Instance.ReleaseStream(this.m_resendListHeader.m_dataStream);
				this.m_resendListHeader.m_dataStream = null;
				this.m_resendListHeader.m_Prev = null;
				this.m_resendListHeader.m_Next = null;
			}
			for (int k = 0; k < this.m_sendPacketSet.Length; k++)
			{
				if (this.m_sendPacketSet[k] == null)
				{
					this.m_sendPacketSet[k] = new Queue<InternalPacket>();
				}
				else
				{
					foreach (InternalPacket queuedPacket in this.m_sendPacketSet[k])
					{
						pNetStreamPool.Instance.ReleaseStream(queuedPacket.m_dataStream);
						queuedPacket.m_dataStream = null;
						queuedPacket.m_Prev = null;
						queuedPacket.m_Next = null;
					}
					this.m_sendPacketSet[k].Clear();
				}
			}
			if (this.m_splitPacketChannelList != null)
			{
				for (int l = 0; l < this.m_splitPacketChannelList.Count; l++)
				{
					SplitPacketChannel splitPacketChannel = this.m_splitPacketChannelList[l];
					if (splitPacketChannel != null)
					{
						splitPacketChannel.m_firstPacket = null;
						for (int m = 0; m < splitPacketChannel.m_splitPacketList.Count; m++)
						{
							this.ReleaseInternalPacket(splitPacketChannel.m_splitPacketList[m]);
						}
						splitPacketChannel.m_splitPacketList.Clear();
					}
				}
				this.m_splitPacketChannelList.Clear();
			}
			for (int n = 0; n < this.m_waitingForOrderedPacketWriteIndex.Length; n++)
			{
				this.m_waitingForOrderedPacketWriteIndex[n] = 0u;
				this.m_waitingForSequencedPacketWriteIndex[n] = 0u;
				this.m_waitingForOrderedPacketReadIndex[n] = 0u;
				this.m_waitingForSequencedPacketReadIndex[n] = 0u;
			}
			this.m_hasRecievedPacketQueue.Clear();
			foreach (InternalPacket pendingPacket in this.m_packetsToSendThisUpdate)
			{
				pNetStreamPool.Instance.ReleaseStream(pendingPacket.m_dataStream);
				pendingPacket.m_dataStream = null;
				pendingPacket.m_Prev = null;
				pendingPacket.m_Next = null;
			}
			this.m_packetsToSendThisUpdate.Clear();
			this.m_packetsToDeallocThisUpdate.Clear();
			this.m_packetsToSendThisUpdateDatagramBoundaries.Clear();
			this.m_datagramsToSendThisUpdateIsPair.Clear();
			this.m_datagramSizesInBytes.Clear();
			this.m_acknowlegements.Clear();
			this.m_NAKs.Clear();
		}

		/// <summary>
		/// Sets every field to its starting value, including a fresh statistics block with
		/// per-priority arrays of 4 entries and a new congestion manager that the caller must then
		/// Init.
		/// </summary>
		private void InitializeVariables(int MTUSize)
		{
			this.m_splitMessageProgressInterval = 0;
			this.m_unreliableTimeout = 0L;
			for (int i = 0; i < this.m_datagramMessageIDArray.Length; i++)
			{
				this.m_datagramMessageIDArray[i] = new List<uint>();
			}
			this.m_resendListHeader = null;
			this.m_numPacketOnResendBuffer = 0u;
			this.m_timeResendQueueNonEmpty = 0L;
			for (int j = 0; j < this.m_sendPacketSet.Length; j++)
			{
				this.m_sendPacketSet[j] = new Queue<InternalPacket>();
			}
			// Split channels are kept sorted by split id through the supplied comparer, so
			// GetIndexFromKey can locate them.
			this.m_splitPacketChannelList = new OrderedList<ushort, SplitPacketChannel>(new OrderedList<ushort, SplitPacketChannel>.SplitPacketChannelComp(OrderedList<ushort, SplitPacketChannel>.channel_comp));
			this.m_sendReliableMessageNumberIndex = 0u;
			this.m_internalOrderIndex = 0u;
			this.m_updateStream.Seek(0L, SeekOrigin.Begin);
			this.m_deadConnection = false;
			this.m_cheater = false;
			this.m_splitPacketId = 0;
			// Default timeout; AckTimeout uses it as 15000 * 1000 clock units.
			this.m_timeoutTime = 15000L;
			this.m_statistics = default(pNetStatisitcs);
			this.m_statistics.messageSendBuffer = new uint[4];
			this.m_statistics.messagesSent = new uint[4];
			this.m_statistics.messageDataBitsSent = new ulong[4];
			this.m_statistics.messageTotalBitsSent = new ulong[4];
			this.m_statistics.connectionStartTime = pNetTime.GetTicks();
			this.m_receivedPacketsBaseIndex = 0u;
			this.m_resetReceivedPackets = false;
			this.m_lastUpdateTime = pNetTime.GetTicks();
			this.m_ackPing = 0L;
			this.m_bankwidthExceededStatistics = false;
			this.m_recievePacketCount = 0u;
			this.m_nextAckTimeToSend = 0L;
			this.m_congestionManager = new CCUdt();
			this.m_unacknowledgedBytes = 0u;
			this.m_resetHistogramTime = 0L;
			this.m_bytesRecievedThisHistogram = 0u;
			this.m_bytesSentThisHistogram = 0u;
			this.m_bytesRecievedLastHistogram = 0u;
			this.m_bytesSentLastHistogram = 0u;
			this.m_datagramSizeSoFar = 0u;
			this.m_allDatagramSizesSoFar = 0u;
			this.m_totalUserDataBytesAcked = 0.0;
			this.m_timeOfLastContinualSend = 0L;
			this.m_countdownToNextPacketPair = 0;
		}

		/// <summary>
		/// Handles one acknowledged reliable message number. It frees the resend slot, adds the
		/// message's bytes to the acked total, unlinks it from the resend list while subtracting
		/// its unacknowledged bytes, and releases its stream. An empty slot counts as a duplicate
		/// acknowledgement.
		/// </summary>
		private void RemovePacketFromResendListAndDeleteOlderReliableSequenced(uint messageNumber, long time, pNetAddress netAddress)
		{
			InternalPacket internalPacket = this.m_resendBuffer[messageNumber & 511u];
			if (internalPacket != null)
			{
				this.m_resendBuffer[messageNumber & 511u] = null;
				this.m_numPacketOnResendBuffer -= 1u;
				this.m_statistics.acknowlegementsReceived += 1u;
				this.m_totalUserDataBytesAcked += (double)((long)internalPacket.m_headerLength + (long)((ulong)internalPacket.m_dataLength));
				this.RemoveFromList(internalPacket, true);
				pNetStreamPool.Instance.ReleaseStream(internalPacket.m_dataStream);
				internalPacket.m_dataStream = null;
				// Once the list is empty, the timeout clock is cleared so AckTimeout stops
				// counting.
				if (this.m_resendListHeader == null)
				{
					this.m_timeResendQueueNonEmpty = 0L;
					return;
				}
			}
			else
			{
				this.m_statistics.duplicateAcknowlegementsReceived += 1u;
			}
		}

		/// <summary>
		/// Unlinks a packet from the circular resend list and can optionally subtract its bytes
		/// from m_unacknowledgedBytes.
		/// </summary>
		private void RemoveFromList(InternalPacket pack, bool modifyUnacknowledgedBytes)
		{
			if (pack.m_Prev != null)
			{
				pack.m_Prev.m_Next = pack.m_Next;
			}
			if (pack.m_Next != null)
			{
				pack.m_Next.m_Prev = pack.m_Prev;
			}
			InternalPacket next = pack.m_Next;
			if (pack == this.m_resendListHeader)
			{
				this.m_resendListHeader = next;
			}
			// In a one-element list the packet's m_Next is itself, so the step above left it as
			// head; this second check empties the list.
			if (this.m_resendListHeader == pack)
			{
				this.m_resendListHeader = null;
			}
			pack.m_Next = null;
			pack.m_Prev = null;
			if (modifyUnacknowledgedBytes)
			{
				this.m_unacknowledgedBytes -= (uint)((long)pack.m_headerLength + (long)((ulong)pack.m_dataLength));
			}
		}

		/// <summary>
		/// Queues a received datagram number for the next SendACKs and keeps the given time so it
		/// is echoed back as the ACK's source time.
		/// </summary>
		private void SendAcknowledgementPacket(uint messageNumber, long time)
		{
			this.m_statistics.acknowlegementsSent += 1u;
			this.m_nextAckTimeToSend = time;
			this.m_acknowlegements.Add(messageNumber);
		}

		/// <summary>
		/// Reads one message from the stream in the order WriteToBitStreamFromInternalPacket writes
		/// it: reliability, split flag, data length, then an optional reliable number, optional
		/// ordering index and channel, optional split count, id and index, and finally the data. It
		/// returns null when a check fails, which also ends the caller's message loop at the end of
		/// a datagram.
		/// </summary>
		private InternalPacket CreateInternalPacketFromBitStream(pNetStream bitStream, long time)
		{
			InternalPacket internalPacket = new InternalPacket();
			char reliabilityValue = '0';
			bool hasSplit = false;
			internalPacket.m_creationTime = time;
			bitStream.Read(ref reliabilityValue);
			internalPacket.m_reliability = (pNetPacketReliability)reliabilityValue;
			bitStream.Read(ref hasSplit);
			short dataLength = 0;
			bitStream.Read(ref dataLength);
			internalPacket.m_dataLength = (uint)dataLength;
			if (internalPacket.m_reliability == pNetPacketReliability.RELIABLE || internalPacket.m_reliability == pNetPacketReliability.RELIABLE_SEQUENCED || internalPacket.m_reliability == pNetPacketReliability.RELIABLE_ORDERED)
			{
				bitStream.Read(ref internalPacket.m_reliableMessageNumber);
			}
			else
			{
				internalPacket.m_reliableMessageNumber = uint.MaxValue;
			}
			if (internalPacket.m_reliability == pNetPacketReliability.UNRELIABLE_SEQUENCED || internalPacket.m_reliability == pNetPacketReliability.RELIABLE_SEQUENCED || internalPacket.m_reliability == pNetPacketReliability.RELIABLE_ORDERED)
			{
				bitStream.Read(ref internalPacket.m_orderingIndex);
				internalPacket.m_orderingChannel = (byte)bitStream.ReadByte();
			}
			else
			{
				internalPacket.m_orderingChannel = 0;
			}
			if (hasSplit)
			{
				bitStream.Read(ref internalPacket.m_splitPacketCount);
				bitStream.Read(ref internalPacket.m_splitPacketId);
				bitStream.Read(ref internalPacket.m_splitPacketIndex);
			}
			else
			{
				internalPacket.m_splitPacketCount = 0u;
			}
			// The message is rejected when it has zero length or more data than remains in the
			// datagram, an unknown reliability, a channel of 32 or more, or a split index not
			// below the split count.
			if (internalPacket.m_dataLength == 0u || (ulong)internalPacket.m_dataLength > (ulong)Math.Max(0L, bitStream.Length - bitStream.Position) || (int)internalPacket.m_reliability >= 5 || internalPacket.m_orderingChannel >= 32 || (hasSplit && internalPacket.m_splitPacketIndex >= internalPacket.m_splitPacketCount))
			{
				pNetStreamPool.Instance.ReleaseStream(internalPacket.m_dataStream);
				internalPacket.m_dataStream = null;
				internalPacket = null;
				return internalPacket;
			}
			// The data is copied straight out of the datagram buffer at the read position, and the
			// position is then moved past it.
			internalPacket.m_dataStream.Write(bitStream.GetBuffer(), (int)bitStream.Position, (int)internalPacket.m_dataLength);
			bitStream.Position += (long)((ulong)internalPacket.m_dataLength);
			return internalPacket;
		}

		/// <summary>
		/// Wraparound-aware test of whether an index lies before the waiting one. When the waiting
		/// index is in the upper half, the half-range just below it counts as older; for example
		/// waiting 0x90000000 and new 0x8FFFFFFF gives true. When it is in the lower half, indices
		/// below it and those from waiting + 2^31 upward count as older.
		/// </summary>
		private bool IsOlderOrderedPacket(uint newPacketOrderingIndex, uint waitingForPacketOrderingIndex)
		{
			uint maxRange = 4294967295u;
			if (waitingForPacketOrderingIndex > maxRange / 2u)
			{
				if (newPacketOrderingIndex >= waitingForPacketOrderingIndex - maxRange / 2u + 1u && newPacketOrderingIndex < waitingForPacketOrderingIndex)
				{
					return true;
				}
			}
			else if (newPacketOrderingIndex >= waitingForPacketOrderingIndex - (maxRange / 2u + 1u) || newPacketOrderingIndex < waitingForPacketOrderingIndex)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Stores one split part under its split id and creates the channel on first sight. A part
		/// is discarded when its split count differs from parts already held, or when the channel
		/// already holds that many parts.
		/// </summary>
		private void InsertIntoSplitPacketList(InternalPacket internalPacket, long time)
		{
			int channelIndex = this.m_splitPacketChannelList.GetIndexFromKey(internalPacket.m_splitPacketId);
			if (channelIndex >= 0)
			{
				SplitPacketChannel existingChannel = this.m_splitPacketChannelList[channelIndex];
				int receivedCount = existingChannel.m_splitPacketList.Count;
				if (receivedCount > 0 && (existingChannel.m_splitPacketList[0].m_splitPacketCount != internalPacket.m_splitPacketCount || (ulong)receivedCount >= (ulong)internalPacket.m_splitPacketCount))
				{
					this.ReleaseInternalPacket(internalPacket);
					return;
				}
			}
			if (channelIndex < 0)
			{
				SplitPacketChannel item = new SplitPacketChannel();
				channelIndex = this.m_splitPacketChannelList.Insert(internalPacket.m_splitPacketId, item);
			}
			SplitPacketChannel splitPacketChannel = this.m_splitPacketChannelList[channelIndex];
			// The part is inserted at the list position given by its split index.
			splitPacketChannel.m_splitPacketList.Insert(internalPacket.m_splitPacketIndex, internalPacket);
			splitPacketChannel.m_lastUpdateTime = time;
			if (internalPacket.m_splitPacketIndex == 0u)
			{
				splitPacketChannel.m_firstPacket = internalPacket;
			}
			// When a progress interval is set (0 disables it), every interval-th part of an
			// incomplete message queues a progress message. It contains one byte followed by three
			// 4-byte values, which is where the 13 comes from, then the first part's data.
			if (this.m_splitMessageProgressInterval > 0 && splitPacketChannel.m_firstPacket != null && splitPacketChannel.m_splitPacketList.Count != (int)splitPacketChannel.m_firstPacket.m_splitPacketCount && splitPacketChannel.m_splitPacketList.Count % this.m_splitMessageProgressInterval == 0)
			{
				InternalPacket progressPacket = new InternalPacket();
				uint progressLength = 13u + splitPacketChannel.m_firstPacket.m_dataLength;
				progressPacket.m_dataLength = progressLength;
				progressPacket.m_dataStream.Write((byte)31);
				progressPacket.m_dataStream.Write(splitPacketChannel.m_splitPacketList.Count);
				progressPacket.m_dataStream.Write(splitPacketChannel.m_firstPacket.m_splitPacketCount);
				progressPacket.m_dataStream.Write(progressLength);
				progressPacket.m_dataStream.Write(splitPacketChannel.m_firstPacket.m_dataStream.GetBuffer(), 0, (int)splitPacketChannel.m_firstPacket.m_dataLength);
				this.m_outputQueue.Enqueue(progressPacket);
			}
		}

		/// <summary>
		/// Once the number of stored parts equals the split count, ACKs are flushed immediately,
		/// the message is reassembled and the channel is removed; otherwise it returns null.
		/// </summary>
		private InternalPacket BuildPacketFromSplitPacketList(ushort splitPacketId, long time, pNetAddress netAddress, Socket sock)
		{
			int indexFromKey = this.m_splitPacketChannelList.GetIndexFromKey(splitPacketId);
			if (indexFromKey < 0)
			{
				return null;
			}
			SplitPacketChannel splitPacketChannel = this.m_splitPacketChannelList[indexFromKey];
			if (splitPacketChannel.m_splitPacketList.Count > 0 && (long)splitPacketChannel.m_splitPacketList.Count == (long)((ulong)splitPacketChannel.m_splitPacketList[0].m_splitPacketCount))
			{
				this.SendACKs(netAddress, time, sock);
				InternalPacket result = this.BuildPacketFromSplitPacketList(splitPacketChannel, time);
				this.m_splitPacketChannelList.RemoveAt(indexFromKey);
				return result;
			}
			return null;
		}

		/// <summary>
		/// Builds a packet with the first part's metadata and an empty payload, appends every
		/// part's data in list order while summing the length, then releases all parts.
		/// </summary>
		private InternalPacket BuildPacketFromSplitPacketList(SplitPacketChannel splitPacketChannel, long time)
		{
			InternalPacket internalPacket = null;
			InternalPacket splitPart = null;
			internalPacket = this.CreateInternalPacketCopy(splitPacketChannel.m_splitPacketList[0], 0, 0, time);
			internalPacket.m_dataLength = 0u;
			for (int i = 0; i < splitPacketChannel.m_splitPacketList.Count; i++)
			{
				splitPart = splitPacketChannel.m_splitPacketList[i];
				internalPacket.m_dataStream.Write(splitPart.m_dataStream.GetBuffer(), 0, (int)splitPart.m_dataLength);
				internalPacket.m_dataLength += splitPart.m_dataLength;
			}
			for (int j = 0; j < splitPacketChannel.m_splitPacketList.Count; j++)
			{
				splitPart = splitPacketChannel.m_splitPacketList[j];
				this.ReleaseInternalPacket(splitPart);
			}
			splitPacketChannel.m_firstPacket = null;
			splitPacketChannel.m_splitPacketList.Clear();
			return internalPacket;
		}

		/// <summary>
		/// Creates a new packet with the original's ordering, reliability and priority fields and
		/// its m_dataLength. When dataByteLength is positive, that many bytes are copied from the
		/// start of the original's buffer; otherwise the stream is reset to empty.
		/// </summary>
		private InternalPacket CreateInternalPacketCopy(InternalPacket original, int dataByteOffset, int dataByteLength, long time)
		{
			InternalPacket internalPacket = new InternalPacket();
			if (dataByteLength > 0)
			{
				internalPacket.m_dataStream.Write(original.m_dataStream.GetBuffer(), 0, dataByteLength);
			}
			else
			{
				internalPacket.m_dataStream.Reset();
			}
			internalPacket.m_dataLength = original.m_dataLength;
			internalPacket.m_creationTime = time;
			internalPacket.m_orderingIndex = original.m_orderingIndex;
			internalPacket.m_orderingChannel = original.m_orderingChannel;
			internalPacket.m_reliableMessageNumber = original.m_reliableMessageNumber;
			internalPacket.m_reliability = original.m_reliability;
			internalPacket.m_priority = original.m_priority;
			return internalPacket;
		}

		/// <summary>
		/// Sends the queued acknowledgements as one or more ACK datagrams, each carrying the B and
		/// AS values from the congestion manager and limited to one datagram payload. The loop ends
		/// only once Serialize leaves m_acknowlegements empty.
		/// </summary>
		private void SendACKs(pNetAddress netAddress, long time, Socket sock)
		{
			uint maxPayload = this.m_congestionManager.MaxDatagramPayload;
			while (this.m_acknowlegements.Count > 0)
			{
				this.m_updateStream.Reset();
				DatagramHeader datagramHeader = default(DatagramHeader);
				datagramHeader.isACK = true;
				datagramHeader.isNAK = false;
				datagramHeader.isPacketPair = false;
				datagramHeader.sourceSystemTime = time;
				double linkCapacity = 0.0;
				double arrivalRate = 0.0;
				bool hasBAndAS = false;
				this.m_congestionManager.OnSendAckGetBAndAS(time, ref hasBAndAS, ref linkCapacity, ref arrivalRate);
				datagramHeader.B = (float)linkCapacity;
				datagramHeader.AS = (float)arrivalRate;
				datagramHeader.hasBAndAS = hasBAndAS;
				// The echoed source time replaces the local time set above, so the peer measures
				// ping against its own clock.
				datagramHeader.sourceSystemTime = this.m_nextAckTimeToSend;
				datagramHeader.Serialize(this.m_updateStream);
				this.m_acknowlegements.Serialize(this.m_updateStream, maxPayload, true);
				this.m_statistics.acknowlegementsSent += (uint)this.m_updateStream.Length;
				this.SendBitStream(netAddress, this.m_updateStream, sock);
				this.m_congestionManager.OnSendAck(time, (uint)this.m_updateStream.Length);
			}
		}

		/// <summary>
		/// Counts the datagram in the statistics and the byte histogram, then sends the stream's
		/// first Length bytes to netAddress.
		/// </summary>
		private void SendBitStream(pNetAddress netAddress, pNetStream stream, Socket sock)
		{
			this.m_statistics.packetsSent += 1u;
			this.m_statistics.totalBitsSent += (ulong)(stream.Length * 8L);
			this.m_bytesSentThisHistogram += (uint)stream.Length;
			SocketLayer.Instance.SendTo(sock, stream.GetBuffer(), (int)stream.Length, netAddress);
		}

		/// <summary>
		/// Returns null for a channel that never had an out-of-order message parked.
		/// </summary>
		private LinkedList<InternalPacket> GetOrderingListAtOrderingStream(byte channel)
		{
			if ((int)channel >= this.m_orderingList.Count)
			{
				return null;
			}
			return this.m_orderingList[(int)channel];
		}

		/// <summary>
		/// Grows m_orderingList up to the packet's channel when needed and appends the packet;
		/// packets with a channel of 32 or more are ignored.
		/// </summary>
		private void AddToOrderingList(InternalPacket internalPacket)
		{
			if (internalPacket.m_orderingChannel >= NUMBER_OF_ORDERED_STREAMS)
			{
				return;
			}
			LinkedList<InternalPacket> orderingQueue = null;
			if ((int)internalPacket.m_orderingChannel >= this.m_orderingList.Count)
			{
				for (int i = this.m_orderingList.Count; i <= (int)internalPacket.m_orderingChannel; i++)
				{
					this.m_orderingList.Add(new LinkedList<InternalPacket>());
				}
			}
			else if (this.m_orderingList[(int)internalPacket.m_orderingChannel] == null)
			{
				this.m_orderingList[(int)internalPacket.m_orderingChannel] = new LinkedList<InternalPacket>();
			}
			orderingQueue = this.GetOrderingListAtOrderingStream(internalPacket.m_orderingChannel);
			orderingQueue.AddLast(internalPacket);
		}

		/// <summary>
		/// Breaks one oversized message into parts that fit the datagram payload and queues them at
		/// the message's priority, then releases the original stream. Each part copies the
		/// original's fields, takes one slice of the data, and shares the current split id and its
		/// own index.
		/// </summary>
		private void SplitPacket(InternalPacket internalPacket)
		{
			// The split count is made non-zero first so the header length includes the split
			// fields.
			internalPacket.m_splitPacketCount = 1u;
			uint byteStreamHeaderLength = this.GetByteStreamHeaderLength(internalPacket, true);
			uint dataLength = internalPacket.m_dataLength;
			int maxPayload = (int)this.m_congestionManager.MaxDatagramPayload;
			int maxDataPerSplit = 0;
			int offset = 0;
			int bytesToWrite = 0;
			uint splitIndex = 0u;
			maxDataPerSplit = maxPayload - (int)byteStreamHeaderLength;
			// Ceiling division: for example 3000 data bytes with 1400 per part gives 2999 / 1400 +
			// 1 = 3 parts of 1400, 1400 and 200 bytes.
			internalPacket.m_splitPacketCount = (uint)((long)((ulong)(dataLength - 1u)) / (long)maxDataPerSplit + 1L);
			this.m_statistics.totalSplits += internalPacket.m_splitPacketCount;
			InternalPacket[] splitPackets = new InternalPacket[internalPacket.m_splitPacketCount];
			for (int i = 0; i < splitPackets.Length; i++)
			{
				splitPackets[i] = new InternalPacket(internalPacket);
				if (i != 0)
				{
					// The first part keeps the original's internal order number; each later part
					// takes a fresh one.
					splitPackets[i].m_messageInternalOrder = this.m_internalOrderIndex++;
				}
			}
			splitIndex = 0u;
			do
			{
				offset = (int)splitIndex * maxDataPerSplit;
				bytesToWrite = (int)dataLength - offset;
				if (bytesToWrite > maxDataPerSplit)
				{
					bytesToWrite = maxDataPerSplit;
				}
				InternalPacket splitPart = splitPackets[(int)splitIndex];
				splitPart.m_dataStream.Write(internalPacket.m_dataStream.GetBuffer(), offset, bytesToWrite);
				splitPart.m_dataLength = (uint)bytesToWrite;
				splitPart.m_splitPacketCount = internalPacket.m_splitPacketCount;
				splitPart.m_splitPacketId = this.m_splitPacketId;
				splitPart.m_splitPacketIndex = splitIndex;
				if (splitIndex > 0u)
				{
					splitPart.m_reliableMessageNumber = uint.MaxValue;
					splitPart.m_messageNumberAssigned = false;
				}
				splitIndex += 1u;
			}
			while (splitIndex < internalPacket.m_splitPacketCount);
			// The ushort split id wraps to 0 after 65535.
			this.m_splitPacketId += 1;
			for (int j = 0; j < (int)((ulong)internalPacket.m_splitPacketCount); j++)
			{
				internalPacket.m_headerLength = (ushort)byteStreamHeaderLength;
				this.m_sendPacketSet[(int)internalPacket.m_priority].Enqueue(splitPackets[j]);
			}
			pNetStreamPool.Instance.ReleaseStream(internalPacket.m_dataStream);
			internalPacket.m_dataStream = null;
			internalPacket.m_Next = null;
			internalPacket.m_Prev = null;
		}

		/// <summary>
		/// Adds up the per-message header bytes: 3 always, 4 more for a reliable number, 5 more for
		/// ordering index and channel, and 10 more for split fields. For example an unsplit
		/// RELIABLE_ORDERED message counts 3 + 4 + 5 = 12.
		/// </summary>
		private uint GetByteStreamHeaderLength(InternalPacket internalPacket, bool includeDatagramHeader)
		{
			uint headerLength = 2u;
			if (internalPacket.m_reliability == pNetPacketReliability.RELIABLE || internalPacket.m_reliability == pNetPacketReliability.RELIABLE_SEQUENCED || internalPacket.m_reliability == pNetPacketReliability.RELIABLE_ORDERED)
			{
				headerLength += 4u;
			}
			headerLength += 1u;
			if (internalPacket.m_reliability == pNetPacketReliability.UNRELIABLE_SEQUENCED || internalPacket.m_reliability == pNetPacketReliability.RELIABLE_SEQUENCED || internalPacket.m_reliability == pNetPacketReliability.RELIABLE_ORDERED)
			{
				headerLength += 4u;
				headerLength += 1u;
			}
			if (internalPacket.m_splitPacketCount > 0u)
			{
				headerLength += 4u;
				headerLength += 2u;
				headerLength += 4u;
			}
			return headerLength;
		}

		/// <summary>
		/// Appends one message in the layout CreateInternalPacketFromBitStream reads back and
		/// returns the number of bytes written.
		/// </summary>
		private uint WriteToBitStreamFromInternalPacket(pNetStream bitStream, InternalPacket internalPacket, long curTime)
		{
			uint position = (uint)bitStream.Position;
			bitStream.Write((byte)internalPacket.m_reliability);
			bool hasSplit = internalPacket.m_splitPacketCount != 0u;
			bitStream.Write(hasSplit);
			// The data length is written as a 16-bit value, and the reader treats it as signed.
			bitStream.Write((short)internalPacket.m_dataLength);
			if (internalPacket.m_reliability == pNetPacketReliability.RELIABLE || internalPacket.m_reliability == pNetPacketReliability.RELIABLE_SEQUENCED || internalPacket.m_reliability == pNetPacketReliability.RELIABLE_ORDERED)
			{
				bitStream.Write(internalPacket.m_reliableMessageNumber);
			}
			if (internalPacket.m_reliability == pNetPacketReliability.UNRELIABLE_SEQUENCED || internalPacket.m_reliability == pNetPacketReliability.RELIABLE_SEQUENCED || internalPacket.m_reliability == pNetPacketReliability.RELIABLE_ORDERED)
			{
				bitStream.Write(internalPacket.m_orderingIndex);
				bitStream.Write(internalPacket.m_orderingChannel);
			}
			if (hasSplit)
			{
				bitStream.Write(internalPacket.m_splitPacketCount);
				bitStream.Write(internalPacket.m_splitPacketId);
				bitStream.Write(internalPacket.m_splitPacketIndex);
			}
			bitStream.Write(internalPacket.m_dataStream.GetBuffer(), 0, (int)internalPacket.m_dataLength);
			return (uint)bitStream.Position - position;
		}

		/// <summary>
		/// True when reliable data has been waiting for longer than m_timeoutTime * 1000 clock
		/// units; for example 15000 gives 15000000. A zero start time never times out.
		/// </summary>
		private bool AckTimeout(long curTime)
		{
			return curTime > this.m_timeResendQueueNonEmpty && this.m_timeResendQueueNonEmpty > 0L && curTime - this.m_timeResendQueueNonEmpty > this.m_timeoutTime * 1000L;
		}

		private bool IsResendQueueEmpty()
		{
			return this.m_resendListHeader == null;
		}

		/// <summary>
		/// Clears every per-update list and the current datagram size before a new send pass.
		/// </summary>
		private void ResetPacketsAndDatagrams()
		{
			this.m_packetsToSendThisUpdate.Clear();
			this.m_packetsToDeallocThisUpdate.Clear();
			this.m_packetsToSendThisUpdateDatagramBoundaries.Clear();
			this.m_datagramsToSendThisUpdateIsPair.Clear();
			this.m_datagramSizesInBytes.Clear();
			this.m_datagramSizeSoFar = 0u;
		}

		/// <summary>
		/// Closes the datagram being assembled by recording its end boundary, size and an unpaired
		/// flag; an empty datagram is ignored. When the countdown is 0, the last two datagrams are
		/// tagged as a pair and the countdown restarts at 15. If only one datagram exists, it stays
		/// 0 and tagging is retried at the next close.
		/// </summary>
		private void PushDatagram()
		{
			if (this.m_datagramSizeSoFar > 0u)
			{
				this.m_packetsToSendThisUpdateDatagramBoundaries.Add((uint)this.m_packetsToSendThisUpdate.Count);
				this.m_datagramsToSendThisUpdateIsPair.Add(false);
				this.m_datagramSizesInBytes.Add(this.m_datagramSizeSoFar);
				this.m_datagramSizeSoFar = 0u;
				if (this.m_countdownToNextPacketPair == 0)
				{
					if (this.TagMostRecentPushAsSecondOfPacketPair())
					{
						this.m_countdownToNextPacketPair = 15;
						return;
					}
				}
				else
				{
					this.m_countdownToNextPacketPair--;
				}
			}
		}

		/// <summary>
		/// Marks the last two closed datagrams as a packet pair; it returns false when fewer than
		/// two exist.
		/// </summary>
		private bool TagMostRecentPushAsSecondOfPacketPair()
		{
			if (this.m_datagramsToSendThisUpdateIsPair.Count >= 2)
			{
				this.m_datagramsToSendThisUpdateIsPair[this.m_datagramsToSendThisUpdateIsPair.Count - 2] = true;
				this.m_datagramsToSendThisUpdateIsPair[this.m_datagramsToSendThisUpdateIsPair.Count - 1] = true;
				return true;
			}
			return false;
		}

		/// <summary>
		/// The caller must ensure the list is not empty.
		/// </summary>
		private void PopListHead(bool modifyUnacknowledgedBytes)
		{
			this.RemoveFromList(this.m_resendListHeader, modifyUnacknowledgedBytes);
		}

		/// <summary>
		/// Adds a message to the datagram being assembled and to this update's totals, reports its
		/// bytes to the congestion manager, and marks unreliable messages for release after
		/// sending.
		/// </summary>
		private void PushPacket(long time, InternalPacket internalPacket, bool isReliable)
		{
			this.m_datagramSizeSoFar += (uint)((long)internalPacket.m_dataLength + (long)internalPacket.m_headerLength);
			this.m_allDatagramSizesSoFar += (uint)((long)internalPacket.m_headerLength + (long)((ulong)internalPacket.m_dataLength));
			this.m_packetsToSendThisUpdate.Add(internalPacket);
			this.m_packetsToDeallocThisUpdate.Add(!isReliable);
			this.m_congestionManager.OnSendBytes(time, (uint)((long)internalPacket.m_dataLength + (long)internalPacket.m_headerLength));
		}

		/// <summary>
		/// With makeCopyOfInternalPacket set, a copy with its own stream is appended so the caller
		/// keeps the original; otherwise the packet itself goes on the tail.
		/// </summary>
		private void InsertPacketIntoResendList(InternalPacket internalPacket, long time, bool makeCopyOfInternalPacket, bool firstResend, bool modifyUnacknowledgedBytes)
		{
			if (makeCopyOfInternalPacket)
			{
				InternalPacket packetCopy = new InternalPacket(internalPacket);
				packetCopy.m_dataStream.Write(internalPacket.m_dataStream.GetBuffer(), 0, (int)internalPacket.m_dataLength);
				this.AddToListTail(packetCopy, modifyUnacknowledgedBytes);
				return;
			}
			this.AddToListTail(internalPacket, modifyUnacknowledgedBytes);
		}

		/// <summary>
		/// Inserts just before the head, which makes the packet the new tail of the circular list;
		/// a lone packet points to itself in both directions.
		/// </summary>
		private void AddToListTail(InternalPacket internalPacket, bool modifyUnacknowledgedBytes)
		{
			if (modifyUnacknowledgedBytes)
			{
				this.m_unacknowledgedBytes += (uint)((long)internalPacket.m_dataLength + (long)internalPacket.m_headerLength);
			}
			if (this.m_resendListHeader == null)
			{
				internalPacket.m_Prev = internalPacket;
				internalPacket.m_Next = internalPacket;
				this.m_resendListHeader = internalPacket;
				return;
			}
			internalPacket.m_Next = this.m_resendListHeader;
			internalPacket.m_Prev = this.m_resendListHeader.m_Prev;
			internalPacket.m_Prev.m_Next = internalPacket;
			this.m_resendListHeader.m_Prev = internalPacket;
		}

		/// <summary>
		/// True when the resend slot for the next reliable number is still occupied, meaning the
		/// message sent 512 numbers earlier is unacknowledged; for example number 515 is blocked
		/// while message 3 is still buffered.
		/// </summary>
		private bool ResendBufferOverflow()
		{
			int index = (int)this.m_sendReliableMessageNumberIndex & 511;
			return this.m_resendBuffer[index] != null;
		}

		/// <summary>
		/// Releases only packets flagged for release, because reliable packets are still referenced
		/// by the resend buffer.
		/// </summary>
		private void ClearPacketsAndDatagrams()
		{
			for (int i = 0; i < this.m_packetsToSendThisUpdate.Count; i++)
			{
				if (this.m_packetsToDeallocThisUpdate[i])
				{
					this.ReleaseInternalPacket(this.m_packetsToSendThisUpdate[i]);
				}
			}
			this.m_packetsToDeallocThisUpdate.Clear();
			this.m_packetsToSendThisUpdate.Clear();
		}

		/// <summary>
		/// Removes split channels that are empty, and unreliable ones whose last part arrived more
		/// than m_timeoutTime * 1000 ago. The index advances only when nothing was removed, because
		/// RemoveAt shifts the next channel into the current position.
		/// </summary>
		private void DeleteOldUnreliableSplitPackets(long time)
		{
			int channelIndex = 0;
			while (channelIndex < this.m_splitPacketChannelList.Count)
			{
				SplitPacketChannel splitPacketChannel = this.m_splitPacketChannelList[channelIndex];
				if (splitPacketChannel.m_splitPacketList.Count == 0 || (time > splitPacketChannel.m_lastUpdateTime + this.m_timeoutTime * 1000L && (splitPacketChannel.m_splitPacketList[0].m_reliability == pNetPacketReliability.UNRELIABLE || splitPacketChannel.m_splitPacketList[0].m_reliability == pNetPacketReliability.UNRELIABLE_SEQUENCED)))
				{
					for (int i = 0; i < splitPacketChannel.m_splitPacketList.Count; i++)
					{
						this.ReleaseInternalPacket(splitPacketChannel.m_splitPacketList[i]);
					}
					splitPacketChannel.m_splitPacketList.Clear();
					splitPacketChannel.m_firstPacket = null;
					this.m_splitPacketChannelList.RemoveAt(channelIndex);
				}
				else
				{
					channelIndex++;
				}
			}
		}
	}
}
