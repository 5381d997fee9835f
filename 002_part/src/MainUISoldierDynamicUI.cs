/*
 * Shows a pop-up label that follows a target in the 3D home scene and can show a hand pointer
 * during the soldier tutorial. Start caches its own transform and two cameras. startSoldierPop
 * sets the target and text and creates the hand. LateUpdate then moves the pop-up over the target
 * each frame and destroys it when the target is gone or the main UI is inactive.
 */
using System;
using UnityEngine;

public class MainUISoldierDynamicUI : EventMonoBehavior
{
	private void Start()
	{
		this.myTran = base.transform;
		this.TTWCamera = RootScript.Instance.m_main_3d_sense.transform.FindChild("Home/Camera").GetComponent<Camera>();
		this.uiCamera = RootScript.Instance.m_mainCamera.GetComponent<Camera>();
	}

	public void startSoldierPop(Transform target, eCompleteType questType)
	{
		this.Target = target;
		base.gameObject.SetActive(true);
		// Only the soldier-level quest type uses the first text ID; every other type gets the
		// second.
		TotemUILabel component = base.transform.FindChild("Pop/Label").GetComponent<TotemUILabel>();
		if (questType.Equals(eCompleteType.eSoldierLevel))
		{
			component.SetText(new TotemString(10000016, Color.white));
		}
		else
		{
			component.SetText(new TotemString(10000015, Color.white));
		}
		this.startPop = true;
		// The hand is a child of the pop-up, placed 20 units left of and below the pop-up's own
		// local position, with z at -10.
		this.m_hand = (UnityEngine.Object.Instantiate(Resources.Load("Hand")) as GameObject);
		if (null != this.m_hand)
		{
			this.m_hand.transform.parent = base.transform;
			this.m_hand.transform.localPosition = base.transform.localPosition;
			Vector3 localPosition = this.m_hand.transform.localPosition;
			this.m_hand.transform.localPosition = new Vector3(localPosition.x - 20f, localPosition.y - 20f, -10f);
			this.m_hand.transform.localRotation = Quaternion.identity;
			this.m_hand.transform.localScale = Vector3.one;
		}
	}

	private void LateUpdate()
	{
		if (this.startPop)
		{
			// A missing target removes the pop-up at the end of the frame. An inactive main UI
			// removes it at once, before any repositioning.
			if (this.Target == null)
			{
				UnityEngine.Object.Destroy(base.gameObject);
				return;
			}
			if (!RootScript.Instance.m_mainUI.active)
			{
				UnityEngine.Object.DestroyImmediate(base.gameObject);
				return;
			}
			// The target is projected through the home camera into viewport space, and that
			// viewport point is turned into a world point for the UI camera, so the label sits
			// where the target appears on screen.
			this.mPos = this.TTWCamera.WorldToViewportPoint(this.Target.position);
			this.mPos = this.uiCamera.ViewportToWorldPoint(this.mPos);
			this.mPos.z = 0f;
			this.myTran.position = this.mPos;
			Vector3 localPosition = this.myTran.localPosition;
			localPosition.z = 0f;
			// After z is cleared, the pop-up is raised 80 local units so it sits above the target.
			localPosition.y += 80f;
			this.myTran.localPosition = localPosition;
		}
		// The hand's visibility follows bSoldierTutorial on every frame, even before
		// startSoldierPop has been called.
		if (!NewTutorialManager.Instance.bSoldierTutorial)
		{
			if (null != this.m_hand && this.m_hand.activeSelf)
			{
				this.m_hand.SetActive(false);
			}
		}
		else if (null != this.m_hand && !this.m_hand.activeSelf)
		{
			this.m_hand.SetActive(true);
		}
	}

	public Transform Target;

	private GameObject m_hand;

	private Transform myTran;

	private Camera TTWCamera;

	private Camera uiCamera;

	private Vector3 mPos;

	private bool startPop;
}
