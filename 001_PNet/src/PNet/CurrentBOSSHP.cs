/*
 * Struct holding an id and a current HP, both 32-bit ints.
 */
using System;
using System.Timers;
using UnityEngine;

namespace PNet
{
	public struct CurrentBOSSHP
	{
		public Int32 id;
		public Int32 cur_hp;
	};
}
