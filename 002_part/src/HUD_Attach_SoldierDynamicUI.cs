/*
 * Spawns the prefab under the 2D UI root's camera, or under the first UIAnchor found below it, and
 * resets its local transform. It then points the spawned HUD_SoldierDynamicUI at this object's
 * transform. The component destroys itself at the end of Start, so this runs once.
 */
using UnityEngine;

public class HUD_Attach_SoldierDynamicUI : EventMonoBehavior {

	public GameObject prefab;

	public HUD_Attach_SoldierDynamicUI() {}

	private void Start () {
		if(prefab != null) {
			UICamera uiCamera = GameObject.Find("UI Root (2D)/Camera").GetComponent<UICamera>();
			if(uiCamera != null) {
				GameObject parentGO = uiCamera.gameObject;

				UIAnchor uiAnchor = parentGO.GetComponentInChildren<UIAnchor>();
				if(uiAnchor != null) {
					parentGO = uiAnchor.gameObject;
				}
				GameObject go = Object.Instantiate(prefab) as GameObject;
				Transform trans = go.transform;
				trans.parent = parentGO.transform;
				trans.localPosition = Vector3.zero;
				trans.localRotation = Quaternion.identity;
				trans.localScale = Vector3.one;
				
				HUD_SoldierDynamicUI dynamicUI = go.GetComponent<HUD_SoldierDynamicUI>();
				if(dynamicUI != null) {
					dynamicUI.target = this.transform;
				}
			} else {
				HLog.LogWarning("No camera found for layer " + LayerMask.LayerToName(prefab.layer), gameObject);
			}
		}
		
		// Runs on every path, including when no prefab is set.
		Object.Destroy(this);
	}
}
