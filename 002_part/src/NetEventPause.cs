/*
 * Network message with id 40005 and no fields of its own.
 */
using System.Net.Sockets;
using UnityEngine;

using PNet;

public class NetEventPause : NetEvent
{
	public NetEventPause()
	{
		msgId = 40005;
	}
}
