/*
 * Network message with id 40006 and no fields of its own.
 */
using System.Net.Sockets;
using UnityEngine;

using PNet;



public class NetEventStartPlaying : NetEvent
{
	public NetEventStartPlaying()
	{
		msgId = 40006;
	}
}
