/*
 * Network message with id 40004 and no fields of its own.
 */
using System.Net.Sockets;
using UnityEngine;

using PNet;

public class NetEventLoadComplete : NetEvent
{
	public NetEventLoadComplete()
	{
		msgId = 40004;
	}
}
