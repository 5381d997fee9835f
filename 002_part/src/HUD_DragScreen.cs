/*
 * Empty component with only a constructor; it adds no behaviour.
 */
using UnityEngine;

public class HUD_DragScreen : MonoBehaviour {

	public HUD_DragScreen()
	{
	}
}
