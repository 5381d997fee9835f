/*
 * Shows a single re-login popup and routes its OK button to uiAttachment.Instance.OnReLogin. Awake
 * makes this the only instance: it destroys an earlier instance's camera and parent root, keeps
 * its own parent root across scene loads, starts hidden, and sets its label texts. Show first
 * closes the other popups through CloseOtherPopScreen and then turns on the camera and the dialog,
 * which also runs OnEnable.
 */
using UnityEngine;

internal class ReloginDialog : EventMonoBehavior {
	public GameObject pop_camera;

	private bool IsLost;

	private static ReloginDialog m_instance = null;
	public static ReloginDialog Instance {
		get {
			return m_instance;
		}
	}

	void Awake() {
		// A second Awake means a duplicate dialog hierarchy, so the earlier one's camera and
		// parent root are destroyed at once before this instance replaces it.
		if(null != m_instance) {
			GameObject oldRoot = m_instance.transform.parent.gameObject;
			if(null != m_instance.pop_camera) {
				DestroyImmediate(m_instance.pop_camera);
			}
			if(null != oldRoot) {
				DestroyImmediate(oldRoot);
			}
		}
		m_instance = this;
		// The parent is kept, not just this object, so the whole dialog root survives scene loads;
		// the dialog then stays hidden until Show.
		DontDestroyOnLoad(transform.parent.gameObject);
		gameObject.SetActive(false);

		transform.Find("Detail").GetComponent<TotemUILabel>().SetText(new TotemString(10000086));

		transform.Find("Btn_ok/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000045));
		
		UIEventListener.Get(transform.FindChild("Btn_ok").gameObject).onClick = OnOKButtonClick;
	}
	
	void OnOKButtonClick(GameObject obj) {
		uiAttachment.Instance.OnReLogin();
	}
	
	void OnEnable() {
		GameObject messageDialog = GameObject.Find("MessageDialog");
		if(null != messageDialog) {
			messageDialog.SetActive(false);
		}
		
		pop_camera.SetActive(true);
	}
	
	/// <summary>
	/// Other popups are closed before activation so none remains over the dialog.
	/// </summary>
	public void Show() {
		CloseOtherPopScreen();
		pop_camera.SetActive(true);
		gameObject.SetActive(true);
		HLog.LogError("show relogin");
	}

	/// <summary>
	/// Each popup is null-checked and skipped if absent; the object named "View Popup_2" gets an
	/// OnOverTime broadcast, and DontRequireReceiver means no error is raised when nothing in it
	/// handles that message.
	/// </summary>
	public static void CloseOtherPopScreen() {
		// close all pop screen
		if(null != FadeBlackScreen.Instance) {
			FadeBlackScreen.Instance.gameObject.SetActive(false);
		}
		if(null != LoadingScreen.Instance) {
			LoadingScreen.Instance.gameObject.SetActive(false);
		}
		if(null != MessageDialog.Instance) {
			MessageDialog.Instance.gameObject.SetActive(false);
		}
		if(null != NotifyScreen.Instance) {
			NotifyScreen.Instance.gameObject.SetActive(false);
		}
		if(null != LoadingNotify.Instance) {
			LoadingNotify.Instance.gameObject.SetActive(false);
		}
		if(null!=JumpScreenPop.Instance){
			JumpScreenPop.Instance.CloseJumpScreen();
		}
		if(null != RootScript.Instance && null!= RootScript.Instance.m_AnnouncementScreen) {
			RootScript.Instance.m_AnnouncementScreen.SetActive(false);
		}
		GameObject activity = GameObject.Find("View Popup_2");
		if(null != activity){
			activity.BroadcastMessage("OnOverTime",SendMessageOptions.DontRequireReceiver);
		}
	}
}
