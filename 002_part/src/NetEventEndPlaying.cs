/*
 * Network message with id 40007 and no fields of its own.
 */
using System.Net.Sockets;
using UnityEngine;

using PNet;

public class NetEventEndPlaying : NetEvent
{
	public NetEventEndPlaying()
	{
		msgId = 40007;
	}
}
