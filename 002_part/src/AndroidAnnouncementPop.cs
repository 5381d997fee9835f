/*
 * A popup that shows an announcement web page in an inline Android web view and returns control to
 * the start screen when its button is pressed. OnEnable sets the title and button labels and
 * attaches the click handler, and OnDisable closes the web view and detaches the handler.
 * InlineShowWebPage sizes the view from the screen size, the display density and the UI camera's
 * orthographic size. ShowURL swaps the title before showing any page.
 */
using UnityEngine;
using PNet;

class AndroidAnnouncementPop : EventMonoBehavior
{
    public StartScreen m_StartScreen = null;

    Transform mTrans;
    IPNetPlayer localPlayer = null;
    public Camera uiCamera;

    string m_url_string_pp = "http://www.portal.example/admin/fun/locate?param=bbs1";
    string m_url_string_Nd = "http://www.portal.example/admin/fun/locate?param=bbs2";
    string m_url_default = "http://news.example/app/news.php";
     
    void Awake()
    {
        mTrans = transform;
        localPlayer = pNet.Instance.GetLocalPlayer();
    }

    void OnEnable()
    {
		mTrans.FindChild("TopTitle/Title").GetComponent<TotemUILabel>().SetText(new TotemString(10000440));
     
		m_url_string_pp = GlobalDef.BBS1_URL;
		m_url_string_Nd = GlobalDef.BBS2_URL;
      
		((mTrans.FindChild("btn_startGame/Label")).GetComponent<UILabel>()).text = new TotemString(36000175).GetSystemString();
        UIEventListener.Get(mTrans.FindChild("btn_startGame").gameObject).onClick = OnBtnStartGameClick;
    }
 

    private void ShowAnnouncePop()
    {
		InlineShowWebPage(GlobalDef.LoginAnnouncementURL);
    }

    void OnOverTime()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides the popup and re-enables tapping on the start screen. If no StartScreen was assigned,
    /// it looks up the GameObject named "StartScreen" and caches its component for later clicks.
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

    private void InlineShowWebPage(string url)
    {
	    GameObject go = FindObjectOfType(typeof(UICamera)) as GameObject;
		// When no camera object is found this stays 1, so the computed sizes are not scaled.
		float uiOrthographicSize = 1f;
		if (go!=null)
		{
			uiOrthographicSize = go.GetComponent<Camera>().orthographicSize;
		}

		// A density of 160 dpi gives a ratio of 1, and 320 gives 2. A reading below 0.1 falls back
		// to 1, and any 720-pixel-high screen is forced to 2.
		float dpi_ratio = DisplayMetricsAndroid.DensityDPI/160.0f;

		if (dpi_ratio < 0.1f) dpi_ratio = 1f;

		if (Screen.height == 720)
		{
			dpi_ratio = 2f;
		}
		
		// Rounds the ratio down into whole buckets: below 2 gives 1, [2,3) gives 2 and [3,4) gives
		// 3. A value of 4 or more stays as it is, so 4.5 stays 4.5.
		if(dpi_ratio < 2f)
		{
			dpi_ratio = 1;
		}
		else if(dpi_ratio < 3f)
		{
			dpi_ratio = 2;
		}
		else if(dpi_ratio < 4f)
		{
			dpi_ratio = 3;
		}


		// For 1280x720 at ratio 2 this gives 640x360, offsetY (int)28.8 = 28 and offsetX (int)19.2
		// = 19. Width becomes 601 and height 302 at camera size 1, which leaves margins of 3% on
		// each side and 8% at top and bottom.
		int screenWidth = (int)((float)Screen.width  / dpi_ratio);
		int screenHeight = (int)((float)Screen.height / dpi_ratio);

		int offsetY = (int)(screenHeight * 0.16f / 2);
		int offsetX = (int)(screenWidth * 0.06f / 2);

		
		screenWidth = (int)(screenWidth  * 0.94f * uiOrthographicSize);
		screenHeight = (int)(screenHeight * 0.84f * uiOrthographicSize);

		// The page receives the URL returned by DealUrl, but the log records the URL as it was
		// passed in.
		string mUrl = HttpWebResponseUtility.DealUrl(url);
		
		EtceteraAndroid.inlineWebViewShow(mUrl, offsetX, offsetY, screenWidth, screenHeight);

		HLog.Log("InlineShowWebPage " + url);
				
    }

    /// <summary>
    /// Sets a blue title from the given text, then shows the URL through the same sizing path.
    /// </summary>
    public void ShowURL(string url, string titelStr)
    {
        mTrans.FindChild("TopTitle/Title").GetComponent<TotemUILabel>().SetText(new TotemString(titelStr, Color.blue));
        InlineShowWebPage(url);
    }
	
	void OnDisable()
	{
        UIWebView.InlineCloseWebPage();
   
        // Detaching the handler here pairs with the assignment in OnEnable.
        UIEventListener.Get(mTrans.FindChild("btn_startGame").gameObject).onClick = null;
	}
}
