/*
 * Struct pairing a chest id with a key id, both plain ints.
 */
using System.Timers;
using UnityEngine;
namespace PNet
{
	public struct ChestKeyRelationship
	{
		public int chest_id;
		public int key_id;
	};
}
