/*
 * Network message with id 40027 and no fields of its own.
 */
using System.Net.Sockets;
using UnityEngine;

using PNet;

public class NetEventGamePing : NetEvent
{
	public NetEventGamePing()
	{
		msgId = 40027;
	}
}
