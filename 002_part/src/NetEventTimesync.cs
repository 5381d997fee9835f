/*
 * Network message with id 40001 and no fields of its own.
 */
using System.Net.Sockets;
using UnityEngine;


using PNet;

public class NetEventTimesync : NetEvent
{
	public NetEventTimesync()
	{
		//设置协议号
		msgId = 40001;
	}
}
