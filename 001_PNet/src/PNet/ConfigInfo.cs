/*
 * Struct pairing a short config id with an int value.
 */
using System.Timers;
using UnityEngine;
namespace PNet
{
	public struct ConfigInfo
	{
		public short config_id;
		public int config_value;
	};
}
