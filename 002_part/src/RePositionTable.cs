/*
 * Flags this object's UITable to reposition on its next update.
 */
using UnityEngine;

internal class RePositionTable: MonoBehaviour
{
	void repositionTable()
	{
		this.transform.GetComponent<UITable>().repositionNow=true;
	}
}
