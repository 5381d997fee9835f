using UnityEngine;

/// <summary>
/// Simple script that enables or disables a specified target when the OnClick() event happens.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Button Activate")]
public class UIButtonActivate : MonoBehaviour
{
	public GameObject target;
	public bool state = true;

	void OnClick ()
	{
		// state picks show or hide. With no target assigned, a click does nothing.
		if (target != null) NGUITools.SetActive(target, state);
	}
}
