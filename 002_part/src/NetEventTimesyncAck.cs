/*
 * Network message with id 48001 and no fields of its own.
 */
using System.Net.Sockets;
using UnityEngine;


using PNet;

public class NetEventTimesyncAck : NetEvent
{
	public NetEventTimesyncAck()
	{
		msgId = 48001;
	}
}
