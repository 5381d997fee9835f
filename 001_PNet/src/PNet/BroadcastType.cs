/*
 * Enum backed by ushort, so each value fits in two bytes.
 */
using System.Timers;
using UnityEngine;

namespace PNet
{
	public enum BroadcastType : ushort
	{
		BROADCAST_NO		= 0,		//不广播
		BROADCAST_IN_ROOM	= 1,		//房间内广播
		BROADCAST_IN_LOBBY	= 2,		//大厅内广播
	};
}
