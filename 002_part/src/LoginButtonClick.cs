/*
 * Runs a login panel. Awake fills the id, password and button labels with localized text and
 * caches the tips label. Start hooks the reconnect button, and Update spins the loading circle
 * while it is active. ShowLoadingCircle shows the circle and camera and arms a 10-second
 * OutOfTime, which swaps the circle for the reconnect panel; clicking reconnect hides that panel
 * again.
 */
using UnityEngine;
using System;

class LoginButtonClick : MonoBehaviour
{
    public UIInput UserName;
    public UIInput Password;
	public GameObject m_circle;		// 转圈
    public GameObject m_ReConnectBtn;
	public GameObject viewCamera;

    private TotemUILabel label_tips;

	private void Awake()
	{
        transform.parent.Find("Login_Id").GetComponent<TotemUILabel>().SetText(new TotemString(10001363));
        transform.parent.Find("Login_Password").GetComponent<TotemUILabel>().SetText(new TotemString(10001364));
        transform.Find("Login").GetComponent<TotemUILabel>().SetText(new TotemString(10000090));
        label_tips = transform.parent.Find("Label_tips").GetComponent<TotemUILabel>();
	}

	void Start()
	{
		UIEventListener.Get(m_ReConnectBtn).onClick += OnBtnClick;
	}

	void Update()
	{
		if (m_circle.active)
			m_circle.transform.RotateAroundLocal(new Vector3(0, 0, 1), -10f * Time.deltaTime);
	}


    void OnBtnClick(GameObject go)
    {
		if (m_ReConnectBtn == go)
		{
			m_ReConnectBtn.transform.parent.gameObject.SetActiveRecursively(false);
		}
    }

    void OnClick()
    {
    }



    void OutOfTime()
    {
        m_circle.transform.parent.gameObject.SetActiveRecursively(false);
        m_ReConnectBtn.transform.parent.gameObject.SetActiveRecursively(true);
    }

    void ShowLoadingCircle()
    {
        m_circle.transform.parent.gameObject.SetActiveRecursively(true);
        viewCamera.SetActiveRecursively(true);
        // Nothing here cancels this Invoke, so the reconnect panel appears 10 seconds later even
        // if loading has finished.
        Invoke("OutOfTime", 10f);
    }

    /// <summary>
    /// Accepts 1 to 8 characters with no hyphen. For example, "player1" passes, while "ab-c", an
    /// empty string and null are rejected.
    /// </summary>
    bool IsValidUserName(string user_name)
    {
		if (null == user_name || user_name.Length > 8
			|| user_name.Length < 1 || user_name.Contains("-"))
		{
			return false;
		}
        return true;
    }

    bool IsValidPassword(string password)
    {
        bool ret = true;
        return ret;
    }
}
