/*
 * Shows the login announcement page in an inline web view when the popup is enabled, and again
 * when a network callback reports a particular successful action. AnnouncementCallback registers
 * itself with pNet on construction and forwards the matching results to the popup. AnnouncementPop
 * sets its labels and click handler once in Awake, shows the page on every enable and closes the
 * web view on disable. Its start button hides the popup and re-enables tapping on the start
 * screen.
 */
using UnityEngine;
using PNet;

class AnnouncementCallback : PNetCallback
{
    private AnnouncementPop mScreen;
    /// <summary>
    /// Holds the popup to notify and registers this instance as the pNet callback as soon as it is
    /// created.
    /// </summary>
    public AnnouncementCallback(AnnouncementPop screen)
    {
        mScreen = screen;
        pNet.Instance.SetCallback(this);
    }

    /// <summary>
    /// Only a success result of the mall sale-gift action type re-shows the page. Every result,
    /// including failures, is still passed on to the base handler.
    /// </summary>
    public override void NotifyActionResult(IPNetAction action, pNetResult rst)
    {
        pNetActionType type = action.GetActionType();

        if (rst == pNetResult.success)
        {
            switch (type)
            {
                case pNetActionType.PNET_S2C_MALL_GET_SALE_GIFT_RESULT: 
                    mScreen.ShowAnnouncePop();
                    break;
            }
        }


        base.NotifyActionResult(action, rst);
    }
}

class AnnouncementPop : EventMonoBehavior
{
    public StartScreen m_StartScreen = null;

    Transform mTrans;
    IPNetPlayer localPlayer = null;
    private AnnouncementCallback m_callback;

    string m_url_string_pp = "http://www.portal.example/admin/fun/locate?param=bbs1";
	string m_url_string_Nd = "http://www.portal.example/admin/fun/locate?param=bbs2";
	string m_url_default = "http://news.example/app/news.php";

    
    /// <summary>
    /// Labels and the click handler are set once here rather than on each enable. OnDisable does
    /// not detach the handler, so it stays attached across enables.
    /// </summary>
    void Awake()
    {
        mTrans = transform;
        localPlayer = pNet.Instance.GetLocalPlayer();
		mTrans.FindChild("TopTitle/Title").GetComponent<TotemUILabel>().SetText(new TotemString(10000440, Color.blue));
        (mTrans.FindChild("btn_startGame/Label").GetComponent<UILabel>()).text = new TotemString(36000175).GetSystemString();
        UIEventListener.Get(mTrans.FindChild("btn_startGame").gameObject).onClick = OnBtnStartGameClick;
    }

    void OnEnable()
    {
		m_url_string_pp = GlobalDef.BBS1_URL;
		m_url_string_Nd = GlobalDef.BBS2_URL;
		// Each enable refreshes the stored URLs from GlobalDef and shows the page again.
		ShowAnnouncePop();
    }

    public void ShowAnnouncePop()
    {
		string url = HttpWebResponseUtility.DealUrl(GlobalDef.LoginAnnouncementURL);
		
        // The position and size are fixed values that are not scaled for the screen.
        UIWebView.InlineShowWebPage(url,
                                    -355, // x
                                    185,// y
                                    710,
                                    430);
    }

    void OnOverTime()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides the popup and re-enables tapping on the start screen. When no StartScreen was
    /// assigned, it finds the object named "StartScreen" and caches its component.
    /// </summary>
    void OnBtnStartGameClick(GameObject btnStartGame)
    {
        gameObject.SetActive(false);
		if (m_StartScreen != null)
		{
			m_StartScreen.SetTapToStartClickState(true);
		}
		else
		{
			GameObject obj = GameObject.Find("StartScreen");
			if (obj != null)
			{
				m_StartScreen = obj.GetComponent<StartScreen>();
				if (m_StartScreen != null)
				   m_StartScreen.SetTapToStartClickState(true);
			}
		}
    }
	
	void OnDisable()
	{
        UIWebView.InlineCloseWebPage();
	}
}
