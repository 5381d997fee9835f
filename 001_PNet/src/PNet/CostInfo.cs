/*
 * Struct pairing a short times count with an int cost value.
 */
using System.Timers;
using UnityEngine;
namespace PNet
{
	public struct CostInfo
	{
        public short times;
        public int cost_value;
	};
}
