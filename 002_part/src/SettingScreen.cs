/*
 * Runs a settings popup with music and sound toggles, a row of optional service buttons and a
 * companion BindScreen that links the current account to an outside login. Awake fills labels,
 * wires click handlers and records each button's original position. Each OnEnable rebuilds the
 * ordered list of buttons to show, and SetPaltformsActive places them into those recorded slots.
 * Binding starts from a login button whose result arrives through callbacks such as
 * OnGoogleAndroidLoginCallBack. That leads to BindSuccess and a game-server request, whose outcome
 * BindResult shows. A second path, RequestBind, polls an HTTP bind URL built by MakeTWURL, and
 * InitTWBindInfo reports the reply.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Service buttons the screen can show. In SetPaltformsActive the values map to child objects as
/// ANNOUNCE→Type0, COMMUNITY→Type1, FORUM→Type2, USER_FEEDBACK→Type3, ENTER_GAMECENTER→Type4,
/// CHANGE_ACCOUNT→Type5 and EXCHANGE_CODE→Type6. SetKoreaPaltformsActive uses a different mapping.
/// </summary>
public enum ThirdPlatformType
{
    ANNOUNCE = 0,
    COMMUNITY,
    FORUM,
    USER_FEEDBACK,
    ENTER_GAMECENTER,
    CHANGE_ACCOUNT,
    EXCHANGE_CODE,
}

/// <summary>
/// Lives on the settings object, which must have "Frame" and "Buttons" children and a sibling
/// "BindScreen" under the same parent. Every Find path below assumes that layout, and a missing
/// node throws when the path is dereferenced.
/// </summary>
class SettingScreen : MonoBehaviour
{
    /// <summary>
    /// Cached own transform, set first in Awake because the label lookups and every later Find
    /// start from it.
    /// </summary>
    private Transform mTrans = null;

    //music and sound switch label
    private TotemUILabel music_label = null,
                         sound_label = null;

    /// <summary>
    /// Login source passed to SendAccountBindRequest in BindSuccess. It is set only by the Sina and
    /// QQ bind buttons, so a Google callback sends whatever value was last stored.
    /// </summary>
    public PNet.LOGIN_FROM_TYPE from_id;

    /// <summary>
    /// Slot index (0–6) mapped to the local position a TypeN button had in the layout. Only buttons
    /// that were found get an entry.
    /// </summary>
    private Dictionary<int, Vector3> m_listPos = new Dictionary<int, Vector3>();
    /// <summary>
    /// Ordered buttons to show. The button at index i is moved to slot i's recorded position, so
    /// order here decides screen order.
    /// </summary>
    private List<ThirdPlatformType> m_ListIdx = new List<ThirdPlatformType>();

    /// <summary>
    /// Source sent as the numeric userfrom parameter of the HTTP bind URL. The Facebook and Google
    /// bind handlers set it.
    /// </summary>
    private uiAttachment.TW_USER_FROM m_userfrom = uiAttachment.TW_USER_FROM.UNKNOWN;

    #region ComponentMethod
	/// <summary>
	/// Unity calls Awake before the first OnEnable, so the positions saved here in AddTypePosList
	/// already exist when OnEnable lays the buttons out.
	/// </summary>
	void Awake ()
	{
        // Caching must come first, because music_label and sound_label are read later by
        // FillLabelTextes.
        mTrans = transform;
        music_label = mTrans.Find("Frame/btn_music/Label_Switch").GetComponent<TotemUILabel>();
        sound_label = mTrans.Find("Frame/btn_sound/Label_Switch").GetComponent<TotemUILabel>();
        transform.Find("Frame/btn_music/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000038, Color.white));         //audio
        transform.Find("Frame/btn_sound/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000039, Color.white));         //sound

        // Music and sound each have one clickable button. The Label_Switch child only shows the
        // current on/off text.
        UIEventListener.Get(transform.Find("Frame/btn_music").gameObject).onClick = OnBtnMusicClick;
        UIEventListener.Get(transform.Find("Frame/btn_sound").gameObject).onClick = OnBtnSoundClick;

        Transform Frame = mTrans.Find("Frame");

        Frame.Find("Title/Label_Title").GetComponent<TotemUILabel>().SetText(new TotemString(10000528));   //text: 设置
        Frame.Find("Label_Sina").GetComponent<TotemUILabel>().SetText(new TotemString(10000643));          //text: 关注微博  

        // Buttons must be active here because FillLabelTextes and AddBtnEventListener look up its
        // children next.
        transform.Find("Buttons").gameObject.SetActive(true);

        FillLabelTextes();
        AddBtnEventListener();

        //为不合标准位置的按钮增加支持
        AddTypePosList();
	}


    //将不合标准位置的按钮初始位置保存，用于之后的重新布局
    void AddTypePosList()
    {
        // Records TypeN's localPosition under key N for each button Type0 to Type6 that exists and
        // hides every one of them. OnEnable then turns back on only the chosen buttons. Calling
        // this twice on the same instance would throw, because Dictionary.Add rejects a key that
        // is already present.
        Transform buttonRootTrans = null;
        buttonRootTrans = transform.Find("Buttons");
        Transform tempTrans = buttonRootTrans.Find("Type0");  //公告

        Vector3 tempVec3 = Vector3.zero;
        if (null != tempTrans)
        {
            tempTrans.gameObject.SetActive(false);
            tempVec3 = tempTrans.localPosition;
            m_listPos.Add(0, tempVec3);
        }

        tempTrans = buttonRootTrans.Find("Type1");
        if (null != tempTrans)
        {
            tempTrans.gameObject.SetActive(false);
            tempVec3 = tempTrans.localPosition;
            m_listPos.Add(1, tempVec3);
        }

        tempTrans = buttonRootTrans.Find("Type2");
        if (null != tempTrans)
        {
            tempTrans.gameObject.SetActive(false);
            tempVec3 = tempTrans.localPosition;
            m_listPos.Add(2, tempVec3);
        }

        tempTrans = buttonRootTrans.Find("Type3");
        if (null != tempTrans)
        {
            tempTrans.gameObject.SetActive(false);
            tempVec3 = tempTrans.localPosition;
            m_listPos.Add(3, tempVec3);
        }

        tempTrans = buttonRootTrans.Find("Type4"); // 进入游戏中心按钮
        if (null != tempTrans)
        {
            tempTrans.gameObject.SetActive(false);
            tempVec3 = tempTrans.localPosition;
            m_listPos.Add(4, tempVec3);
        }

        tempTrans = buttonRootTrans.Find("Type5");
        if (null != tempTrans)
        {
            tempTrans.gameObject.SetActive(false);
            tempVec3 = tempTrans.localPosition;
            m_listPos.Add(5, tempVec3);
        }

        tempTrans = buttonRootTrans.Find("Type6");
        if (null != tempTrans)
        {
            tempTrans.gameObject.SetActive(false);
            tempVec3 = tempTrans.localPosition;
            m_listPos.Add(6, tempVec3);
        }
    }

    /// <summary>
    /// Runs on each enable after the buttons are laid out. It hides the Facebook-related buttons
    /// and hides the Sina button in Buttons. It also may lock the QQ bind button based on a client
    /// setting.
    /// </summary>
    void BindQQAndSinaBtn()
    {
		transform.Find ("Buttons/btn_fb").gameObject.active = false;
		transform.parent.Find("BindScreen/Buttons/btn_Facebook").gameObject.active = false;
		transform.parent.Find("BindScreen/Buttons/btn_Google").gameObject.active = false;

		// Client parameter 6 gates QQ binding. Only a value that parses to exactly 0 greys the QQ
		// button and disables its collider so it can't be clicked. A non-numeric or non-zero value
		// leaves it usable.
		string str_qq_login = GameConf.Instance.GetClientParam(6);
		int qq_login = 0;
		if (int.TryParse (str_qq_login, out qq_login) && qq_login == 0) {
			transform.parent.Find ("BindScreen/Buttons/btn_qq").GetComponent<UIButton> ().disabledColor = new Color (0.25f, 0.25f, 0.25f);
			transform.parent.Find ("BindScreen/Buttons/btn_qq").GetComponent<BoxCollider> ().enabled = false;
		}

		// The colour and collider changes on the Sina button have no visible effect once the next
		// line deactivates it.
		transform.Find ("Buttons/btn_sina").GetComponent<UIButton> ().disabledColor = new Color (0.25f, 0.25f, 0.25f);
		transform.Find ("Buttons/btn_sina").GetComponent<BoxCollider> ().enabled = false;
		transform.Find ("Buttons/btn_sina").gameObject.SetActive (false);
    }

    /// <summary>
    /// Rebuilds the list on every enable, so a change to uiAttachment.ChangeAcount or
    /// EnterGameCenter between openings changes which buttons appear.
    /// </summary>
    void OnEnable()
    {
        m_ListIdx.Clear();
        // Announce and exchange-code always take slots 0 and 1. For example, with both flags true
        // the result is Type0 at slot 0, Type6 at slot 1, Type5 at slot 2 and Type4 at slot 3.
        // With only EnterGameCenter true, Type4 takes slot 2 instead.
        m_ListIdx.Add(ThirdPlatformType.ANNOUNCE);
        m_ListIdx.Add(ThirdPlatformType.EXCHANGE_CODE);

        if (uiAttachment.ChangeAcount) 
        {
            m_ListIdx.Add(ThirdPlatformType.CHANGE_ACCOUNT);
        }

        if (uiAttachment.EnterGameCenter)
        {
            m_ListIdx.Add(ThirdPlatformType.ENTER_GAMECENTER);
        }

        SetPaltformsActive();
        BindQQAndSinaBtn();
    }

	/// <summary>
	/// Sets the fixed button captions from text ids. It then sets each switch label from the saved
	/// preference: 0 means off and shows id 10000041 in magenta, any other value shows id 10000040
	/// in yellow. The click handlers use the same id and colour pairs.
	/// </summary>
	void FillLabelTextes ()
	{
        Transform Buttons = mTrans.Find("Buttons");

        Buttons.Find("Type0/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000440, Color.white));      //text:公告
        Buttons.Find("Type2/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10001365, Color.white));      //text:攻略社区
        Buttons.Find("Type3/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10001366, Color.white));      //text:反馈问题
        Buttons.Find("Type5/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000592, Color.white));      // text: 注销
        Buttons.Find("Type4/Label").GetComponent<TotemUILabel>().SetText(new TotemString(36000554, Color.white));       // text: 游戏中心
        Buttons.FindChild("Type6/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10001367, Color.white)); // text: 兑换码

        // Type1 gets its caption through a separate full path from mTrans, but it lands on the
        // same Buttons/Type1 label.
        int text_Id = 10000550; //text:手动绑定 Id
        mTrans.Find("Buttons/Type1/Label").GetComponent<TotemUILabel>().SetText(new TotemString(text_Id, Color.white));

        //switch's text depends on playerpreferences
        if(PlayerPreferences.Instance.OpenSound == 0)
        {
            sound_label.SetText(new TotemString(10000041, Color.magenta));
        }
        else
        {
            sound_label.SetText(new TotemString(10000040, Color.yellow));
        }

        if (PlayerPreferences.Instance.OpenMusic == 0)
        {
            music_label.SetText(new TotemString(10000041, Color.magenta));
        }
        else
        {
            music_label.SetText(new TotemString(10000040,Color.yellow));
        }
    }

    /// <summary>
    /// Walks m_ListIdx in order and activates the matching TypeN button, moving it to the position
    /// saved for slot i rather than for its own type. This packs the visible buttons into the first
    /// slots. If slot i had no recorded position because TypeI was missing, the dictionary lookup
    /// throws.
    /// </summary>
    void SetPaltformsActive()
    {
		for (int i = 0; i < m_ListIdx.Count; i++) {
			// Logs every entry at error level, one line per shown button.
			HLog.LogError ("  m_ListIdx[" + i + "] : " + m_ListIdx [i]);
			if (ThirdPlatformType.ANNOUNCE == m_ListIdx [i]) {
				mTrans.Find ("Buttons/Type0").gameObject.SetActive (true);
				mTrans.Find ("Buttons/Type0").localPosition = m_listPos [i];
			} else if (m_ListIdx [i] == ThirdPlatformType.COMMUNITY) {
				mTrans.Find ("Buttons/Type1").gameObject.SetActive (true);
				mTrans.Find ("Buttons/Type1").localPosition = m_listPos [i];
			} else if (m_ListIdx [i] == ThirdPlatformType.FORUM) {
				mTrans.Find ("Buttons/Type2").gameObject.SetActive (true);
				mTrans.Find ("Buttons/Type2").localPosition = m_listPos [i];
			} else if (m_ListIdx [i] == ThirdPlatformType.USER_FEEDBACK) {
				mTrans.Find ("Buttons/Type3").gameObject.SetActive (true);
				mTrans.Find ("Buttons/Type3").localPosition = m_listPos [i];
			} else if (m_ListIdx [i] == ThirdPlatformType.CHANGE_ACCOUNT) {
				mTrans.Find ("Buttons/Type5").gameObject.SetActive (true);
				mTrans.Find ("Buttons/Type5").localPosition = m_listPos [i];
			} else if (m_ListIdx [i] == ThirdPlatformType.ENTER_GAMECENTER) {   //进入游戏中心
				mTrans.Find ("Buttons/Type4").gameObject.SetActive (true);
				mTrans.Find ("Buttons/Type4").localPosition = m_listPos [i];
			} else if(m_ListIdx[i] == ThirdPlatformType.EXCHANGE_CODE)
			{//兑换码
				mTrans.Find ("Buttons/Type6").gameObject.SetActive (true);
				mTrans.Find ("Buttons/Type6").localPosition = m_listPos[i];
			}
		}
    }

    /// <summary>
    /// Same slot packing as SetPaltformsActive, but under "Korea_Buttons", with COMMUNITY→Type1,
    /// USER_FEEDBACK→Type2, EXCHANGE_CODE→Type3 and CHANGE_ACCOUNT→Type4. It still uses the
    /// positions recorded from "Buttons", and ENTER_GAMECENTER and FORUM have no branch.
    /// </summary>
    void SetKoreaPaltformsActive()
    {
        for (int i = 0; i < m_ListIdx.Count; i++)
        {
            HLog.LogError("  m_ListIdx[" + i + "] : " + m_ListIdx[i]);
            if (ThirdPlatformType.ANNOUNCE == m_ListIdx[i])
            {
                mTrans.Find("Korea_Buttons/Type0").gameObject.SetActive(true);
                mTrans.Find("Korea_Buttons/Type0").localPosition = m_listPos[i];
            }
            else if (m_ListIdx[i] == ThirdPlatformType.COMMUNITY)
            {
                mTrans.Find("Korea_Buttons/Type1").gameObject.SetActive(true);
                mTrans.Find("Korea_Buttons/Type1").localPosition = m_listPos[i];
            }
            else if (m_ListIdx[i] == ThirdPlatformType.USER_FEEDBACK)
            {
                mTrans.Find("Korea_Buttons/Type2").gameObject.SetActive(true);
                mTrans.Find("Korea_Buttons/Type2").localPosition = m_listPos[i];
            }
            else if (m_ListIdx[i] == ThirdPlatformType.EXCHANGE_CODE)
            {
                mTrans.Find("Korea_Buttons/Type3").gameObject.SetActive(true);
                mTrans.Find("Korea_Buttons/Type3").localPosition = m_listPos[i];
            }
            else if (m_ListIdx[i] == ThirdPlatformType.CHANGE_ACCOUNT)
            {
                mTrans.Find("Korea_Buttons/Type4").gameObject.SetActive(true);
                mTrans.Find("Korea_Buttons/Type4").localPosition = m_listPos[i];
            }
        }
    }

    /// <summary>
    /// Calls the HTTP utility's ClearCallBack whenever the screen is hidden. RequestBind also calls
    /// it once a reply or timeout has arrived.
    /// </summary>
    void OnDisable()
    {
        HttpWebAsynchronousResponseUtility.ClearCallBack();
    }
    #endregion

    #region Buttons
    /// <summary>
    /// Click handlers are assigned with "=", so each target object has one onClick handler from
    /// this screen. The last two handlers reach into the sibling BindScreen through
    /// transform.parent.
    /// </summary>
    void AddBtnEventListener()
    {
        Transform buttonRootTrans = mTrans.Find("Buttons");
        UIEventListener.Get(buttonRootTrans.Find("Type0").gameObject).onClick = OnBtnAnnounceClick;
        UIEventListener.Get(buttonRootTrans.Find("Type1").gameObject).onClick = OnBtnCommunityClick;
        UIEventListener.Get(buttonRootTrans.Find("Type2").gameObject).onClick = OnbtnForumClick;
        UIEventListener.Get(buttonRootTrans.Find("Type3").gameObject).onClick = OnBtnFeedBackClick;
        UIEventListener.Get(buttonRootTrans.Find("Type5").gameObject).onClick = OnBtnLogoutClick;
        UIEventListener.Get(buttonRootTrans.Find("Type4").gameObject).onClick = OnOpenGameCenter;
        UIEventListener.Get(buttonRootTrans.FindChild("Type6").gameObject).onClick = OnOpenExchangeClick;

        UIEventListener.Get(transform.Find("Frame/btn_close").gameObject).onClick = OnBtnCloseClick;

        UIEventListener.Get(buttonRootTrans.Find("btn_sina").gameObject).onClick = OnBtnSinaClick;

        UIEventListener.Get(transform.parent.Find("BindScreen/Buttons/btn_qq").gameObject).onClick = OnBtnQQBindClick;
		UIEventListener.Get(transform.parent.Find("BindScreen/Buttons/btn_sina").gameObject).onClick = OnBtnSinaBindClick;
    }

    /// <summary>
    /// Starts the Sina login and records Sina as the source that BindSuccess later sends with the
    /// open id.
    /// </summary>
    void OnBtnSinaBindClick(GameObject sinaBind)
    {
        WBWrapper.WBLogin();
        from_id = PNet.LOGIN_FROM_TYPE.LOGIN_FROM_TYPE_SINA;
    } 

    void OnBtnQQBindClick(GameObject qqBind)
    {
        WBWrapper.QQLogin();
        from_id = PNet.LOGIN_FROM_TYPE.LOGIN_FROM_TYPE_QQ;
    }

    /// <summary>
    /// Once InitTWBindInfo has reported a successful bind, hasbind is true and further bind
    /// attempts return at once.
    /// </summary>
    void OnBtnFacebookBindClick(GameObject fbBind)
    {
        if (hasbind)
            return;

		// Facebook login goes through a different wrapper per platform. On any other platform no
		// login starts, but m_userfrom is still set.
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			WBWrapper.FBLogin();
		}
		else if(Application.platform == RuntimePlatform.Android)
		{
			FacebookWrapper.FBLogin();
		}
        
        m_userfrom = uiAttachment.TW_USER_FROM.USER_Facebook;
    }

    /// <summary>
    /// Shows the loading overlay before signing in. OnGoogleAndroidLoginCallBack and both Google
    /// error handlers hide it again.
    /// </summary>
    void OnBtnGoogleBindClick(GameObject googleBind)
    {
        if (hasbind)
            return;

        if (LoadingNotify.Instance != null)
        {
            LoadingNotify.Instance.Show(true);
        }

        GoogleSignin.OnGoogleSignin(false);

        m_userfrom = uiAttachment.TW_USER_FROM.USER_Google;
    }

    /// <summary>
    /// Opens the exchange-code screen only if the root and its screen reference both exist.
    /// Otherwise the click does nothing.
    /// </summary>
    void OnOpenExchangeClick(GameObject btnAnnounce)
    {
        if(null != RootScript.Instance && null != RootScript.Instance.ExchangeCodeScreen)
        {
            RootScript.Instance.ExchangeCodeScreen.SetActive(true);
        }
    }

    void OnOpenGameCenter(GameObject go)
    {
        Prironor.EnterGameCenter();
    }

    /// <summary>
    /// Hides the BindScreen found under the parent of the popup camera on RootScript. It doesn't
    /// deactivate this settings object itself.
    /// </summary>
    void OnBtnCloseClick(GameObject btnClose)
    {
        //关闭绑定界面.
        RootScript.Instance.m_viewPopupCamera.transform.parent.Find("BindScreen").gameObject.SetActive(false);
    }

    /// <summary>
    /// Toggles the sibling BindScreen. Before the toggle it resets the Sina and QQ captions to id
    /// 10000593 and blanks the previous result text.
    /// </summary>
    void OnBtnBindClick(GameObject btnBind)
    {
        GameObject bindScreen = transform.parent.Find("BindScreen").gameObject;

        transform.parent.Find("BindScreen/Buttons/btn_sina/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000593, Color.yellow));
        transform.parent.Find("BindScreen/Buttons/btn_qq/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000593, Color.yellow));
        //清空上次绑定显示的数据
        transform.parent.Find("BindScreen/Result").GetComponent<TotemUILabel>().SetText(new TotemString(string.Empty));

        if (!bindScreen.active)
        {
            bindScreen.SetActiveRecursively(true);
			// SetActiveRecursively(true) also turns on every child, so Facebook and Google must be
			// hidden again right after it.
			transform.parent.Find ("BindScreen/Buttons/btn_Facebook").active = false;
			transform.parent.Find ("BindScreen/Buttons/btn_Google").active = false;
        }
        else
        {
            bindScreen.SetActiveRecursively(false);
        }
    }

    /// <summary>
    /// Logs out by deleting the four saved login keys. It then either hands off to the platform
    /// account switch or asks uiAttachment to log in again, and last resets the two Korea login
    /// prefs.
    /// </summary>
    void OnBtnLogoutClick(GameObject btnLogout)
    {
        // 清空登录存储的数据
        if(PlayerPrefs.HasKey("KEY_APPSTORE_USER_ID"))
            PlayerPrefs.DeleteKey("KEY_APPSTORE_USER_ID");
        
        if(PlayerPrefs.HasKey("KEY_APPSTORE_USER_PASSWORD"))
            PlayerPrefs.DeleteKey("KEY_APPSTORE_USER_PASSWORD");

        if (PlayerPrefs.HasKey("KEY_APPSTORE_USER_TYPE"))
            PlayerPrefs.DeleteKey("KEY_APPSTORE_USER_TYPE");

        if (PlayerPrefs.HasKey("GAME_SERVER_USER_ID"))
            PlayerPrefs.DeleteKey("GAME_SERVER_USER_ID");

        // Uses the same flag that OnEnable checks to decide whether the Type5 button is shown at
        // all.
        if (uiAttachment.ChangeAcount)
        {
            Prironor.ChangeAccount();
        }
        else
        {
            uiAttachment.Instance.OnReLogin();
        }

        PlayerPrefs.SetInt("KOREA_LOGIN_TYPE", 0);
        PlayerPrefs.SetInt("KOREA_BIND_ACCOUNT_TIPS", 1);
    }

    void OnBtnBonusClick(GameObject btnBonus)
    {
        HLog.Log("here get bonus");
    }

    /// <summary>
    /// Flips OpenMusic between 0 and 1 and updates the switch label to match. It then saves and
    /// applies the preferences, so the change persists and takes effect at once.
    /// </summary>
    void OnBtnMusicClick(GameObject btnMusic)
    {
        //whether close music
        if (PlayerPreferences.Instance.OpenMusic == 0)
        {
            music_label.SetText(new TotemString(10000040,Color.yellow));
            PlayerPreferences.Instance.OpenMusic = 1;
        }
        else
        {
            music_label.SetText(new TotemString(10000041,Color.magenta));
            PlayerPreferences.Instance.OpenMusic = 0;
        }

        //save preferences and then apply settings
        PlayerPreferences.Instance.SaveData();
        // ApplySetting runs after SaveData, so the new value is stored before it is applied.
        PlayerPreferences.Instance.ApplySetting();
    }

    /// <summary>
    /// Same toggle pattern as OnBtnMusicClick, applied to OpenSound.
    /// </summary>
    void OnBtnSoundClick(GameObject btnSound)
    {
        if(PlayerPreferences.Instance.OpenSound == 0)
        {
            sound_label.SetText(new TotemString(10000040,Color.yellow));
            PlayerPreferences.Instance.OpenSound = 1;
        }
        else
        {
            sound_label.SetText(new TotemString(10000041,Color.magenta));
            PlayerPreferences.Instance.OpenSound = 0;
        }

        PlayerPreferences.Instance.SaveData();
        PlayerPreferences.Instance.ApplySetting();
    }

    /// <summary>
    /// Opens the Weibo address from GlobalDef through the main UI's URL viewer.
    /// </summary>
    void OnBtnSinaClick(GameObject btnSina)
    {
        string strUrl = GlobalDef.WEIBO_URL;
        MainUIScreen.Instance.ShowURL(strUrl);
    }

    void OnBtnFacebookClick(GameObject btnFB)
    {
        HLog.Log("[halvard] facebook btn click");
        string strUrl = GlobalDef.FACEBOOK_URL;
        MainUIScreen.Instance.ShowURL(strUrl);
    }

    /// <summary>
    /// Activates the announcement screen before messaging it. The message is sent with
    /// DontRequireReceiver, so a missing ShowAnnouncePop method raises no error.
    /// </summary>
    void OnBtnAnnounceClick(GameObject btnAnnounce)
    {
        RootScript.Instance.m_AndroidAnnouncementScreen.SetActive(true);
        RootScript.Instance.m_AndroidAnnouncementScreen.SendMessage("ShowAnnouncePop", SendMessageOptions.DontRequireReceiver);
    }

    void OnBtnCommunityClick(GameObject btnCommunity)
    {

    }

    void OnbtnForumClick(GameObject btnForum)
    {
        
    }

    void OnBtnFeedBackClick(GameObject btnFeedback)
    {
		
    }
    #endregion

    #region Common Method
    /// <summary>
    /// Passes the id to WBWrapper. BindSuccess later reads it back through getOpenID.
    /// </summary>
    public void SetOpenID(string openId)
    {
		//此处当做游客绑定后ID//
        WBWrapper.setOpenID(openId);
    }

    /// <summary>
    /// Receives the Google sign-in result as an id string. A null or empty id counts as failure and
    /// is only logged. A non-empty id is stored in WBWrapper and triggers BindSuccess.
    /// </summary>
    void OnGoogleAndroidLoginCallBack(string OpenId)
    {
        if (LoadingNotify.Instance != null)
        {
            LoadingNotify.Instance.Show(false);
        }

        if (null != OpenId && OpenId.Length > 0)
        {
            string sucsessString = string.Format("Google Sign In Success ,Id:{0}",OpenId);

            HLog.LogError(sucsessString);
            // The message is also added to DetectLeaks when that instance exists.
            if (DetectLeaks.Instance != null)
            {
                DetectLeaks.Instance.AddString(sucsessString);
            }

            WBWrapper.setOpenID(OpenId);
            BindSuccess();
        }
        else
        {
            string Failed = "Wrong Google Sign In Id";

            HLog.LogError(Failed);
            if (DetectLeaks.Instance != null)
            {
                DetectLeaks.Instance.AddString(Failed);
            }
        }
    }

    /// <summary>
    /// Shows a message chosen by error code from GlobalDef.ConnectResultStrings. Index 0 is the
    /// fallback. For example, "3" with a table of length 5 uses entry 3, while "abc" (TryParse
    /// leaves 0), "-1" or "5" all fall back to entry 0.
    /// </summary>
    void OnGoogleSignInPlayServicesError(string arg)
    {
        if (LoadingNotify.Instance != null)
        {
            LoadingNotify.Instance.Show(false);
        }

        HLog.LogError("GooglePlayServices Error");

        int error;
        bool canParse = int.TryParse(arg, out error);
        string content = GameConf.Instance.GetRandomTextByID(GlobalDef.ConnectResultStrings[0]);

        if (error > 0 && error < GlobalDef.ConnectResultStrings.Length)
        {
            content = GameConf.Instance.GetRandomTextByID(GlobalDef.ConnectResultStrings[error]);
        }

        MessageDialog.Instance.Show(content);
    }

    /// <summary>
    /// Same code-to-message lookup as OnGoogleSignInPlayServicesError, but it doesn't log first.
    /// </summary>
    void OnGoogleSignInError(string arg)
    {
        if (LoadingNotify.Instance != null)
        {
            LoadingNotify.Instance.Show(false);
        }

        int error;
        bool canParse = int.TryParse(arg, out error);

        //内容去调导表
        string content = GameConf.Instance.GetRandomTextByID(GlobalDef.ConnectResultStrings[0]);

        if (error > 0 && error < GlobalDef.ConnectResultStrings.Length)
        {
            content = GameConf.Instance.GetRandomTextByID(GlobalDef.ConnectResultStrings[error]);
        }

        MessageDialog.Instance.Show(content);
    }

    /// <summary>
    /// Created on the first BindSuccess and reused afterwards.
    /// </summary>
    private SettingScreenCallBack m_callback = null;

    /// <summary>
    /// The first call only constructs the callback with this screen. Later calls hand the existing
    /// one to pNet via SetCallback. Either way the bind request is then sent with the stored open
    /// id and from_id.
    /// </summary>
    public void BindSuccess()
    {
        if (m_callback == null)
        {
            m_callback = new SettingScreenCallBack(this);
        }
        else
        {
            PNet.pNet.Instance.SetCallback(m_callback);
        }

        // HTTP请求绑定账号信息 //
        PNet.pNet.Instance.SendAccountBindRequest(WBWrapper.getOpenID(),from_id);
    }

    /// <summary>
    /// Set by SetTWBindInfo or OnServerListTimeOut to release the polling loop in RequestBind.
    /// </summary>
    private bool m_bHttpSet = false;
    /// <summary>
    /// Becomes true only on a "1" code in InitTWBindInfo, and it blocks the Facebook and Google
    /// bind handlers from then on.
    /// </summary>
    private bool hasbind = false;

    /// <summary>
    /// Raw reply text from the HTTP bind call, or null after a timeout.
    /// </summary>
    private string m_bindinfo = null;
    /// <summary>
    /// Coroutine that sends the HTTP bind request and polls once per second until a reply or
    /// timeout flag is set. It then clears the HTTP callbacks and hands the reply to
    /// InitTWBindInfo. The flag is reset before the request so a value from an earlier run can't
    /// end the wait early.
    /// </summary>
    private IEnumerator RequestBind()
    {
        m_bHttpSet = false;

        BeginRequestTWBind();

        while (!m_bHttpSet)
        {
            yield return new WaitForSeconds(1);
        }

        HttpWebAsynchronousResponseUtility.ClearCallBack();

        if (m_bindinfo == null)
        {
            OnTimeOut();
        }

        InitTWBindInfo(m_bindinfo);
    }

    /// <summary>
    /// Builds the signed bind URL from client parameter 14, the device id, the stored open id, an
    /// empty password, the numeric m_userfrom and a timestamp. It then starts the asynchronous
    /// request with the reply, timeout and retry callbacks.
    /// </summary>
    private void BeginRequestTWBind()
    {
        string bindURL = GameConf.Instance.m_ConfClientParamTemplate.m_ConfClientParam[14].value;
        string deviceID = SystemInfo.deviceUniqueIdentifier;
        string username = WBWrapper.getOpenID();
        string password = string.Empty;
        int userfrom = (int)m_userfrom;
        string time_stamp = TotemTools.GetTimeStamp();
        string validate = MakeTWURL(bindURL, deviceID, username, password, userfrom.ToString(), time_stamp);

        HttpWebAsynchronousResponseUtility.BeginRequestHttpWebInfo(validate,
                                                                    new HttpWebAsynchronousResponseUtility.ReadData(this.SetTWBindInfo),
                                                                    new HttpWebAsynchronousResponseUtility.OnWebTimeOut(this.OnServerListTimeOut),
                                                                    new HttpWebAsynchronousResponseUtility.OnTryTimes(this.OnHttpTryTimes));
    }

    /// <summary>
    /// Reply callback: stores the body, then raises the flag that RequestBind polls.
    /// </summary>
    private void SetTWBindInfo(string str)
    {
        m_bindinfo = str;
        m_bHttpSet = true;
    }

    /// <summary>
    /// Timeout callback: clears any reply so RequestBind sees null, then releases the wait.
    /// </summary>
    private void OnServerListTimeOut(string _str)
    {
        m_bindinfo = null;
        m_bHttpSet = true;
    }

    private void OnHttpTryTimes(int times)
    {
    }

    /// <summary>
    /// Parses the reply as JSON and reads its "Code" field. Code "1", as a raw value or a string,
    /// marks the bind as done, saves bind_type "1" and sets hasbind. Codes -92 to -99 hide the
    /// Facebook and Google labels, show a matching text id and report the code to the server. Other
    /// codes and a missing field change nothing.
    /// </summary>
    private void InitTWBindInfo(string bindinfo)
    {
        HLog.Log("[Halvard] TW Bind Info : " + bindinfo);
        string ip = string.Empty;
        JSONObject json = new JSONObject(bindinfo);

        JSONObject code = json.GetField("Code");
        if (code != null)
        {
            HLog.LogError("return code = " + code.str + "  " + code.ToString());
            GameObject NotifyMsg = transform.parent.Find("BindScreen/Result").gameObject;
            // Checks both ToString and str so that a numeric 1 and a quoted "1" are both accepted.
            // The failure branches below compare only str.
            if ("1".Equals(code.ToString()) || "1".Equals(code.str))
            {
                transform.parent.Find("BindScreen/Buttons/btn_Facebook/Label").gameObject.SetActive(false);
                transform.parent.Find("BindScreen/Buttons/btn_Google/Label").gameObject.SetActive(false);
                NotifyMsg.GetComponent<TotemUILabel>().SetText(new TotemString(10000819, Color.yellow));
                NotifyScreen.Instance.ShowMessage(new TotemString(10000819).GetSystemString(), Color.yellow);
                PlayerPrefs.SetString("bind_type", "1");
                hasbind = true;
            }
            else
            {
                if ("-99".Equals(code.str))
                {
                    transform.parent.Find("BindScreen/Buttons/btn_Facebook/Label").gameObject.SetActive(false);
                    transform.parent.Find("BindScreen/Buttons/btn_Google/Label").gameObject.SetActive(false);
                    NotifyMsg.GetComponent<TotemUILabel>().SetText(new TotemString(10000820, Color.yellow));
                    NotifyScreen.Instance.ShowMessage(new TotemString(10000820).GetSystemString(), Color.yellow);
                    PNet.pNet.Instance.SendLogExceptionMsg("InitTWInfo failed error id = " + code.ToString());
                    return;
                }
                else if ("-92".Equals(code.str))
                {
                    transform.parent.Find("BindScreen/Buttons/btn_Facebook/Label").gameObject.SetActive(false);
                    transform.parent.Find("BindScreen/Buttons/btn_Google/Label").gameObject.SetActive(false);
                    NotifyMsg.GetComponent<TotemUILabel>().SetText(new TotemString(10000827, Color.yellow));
                    NotifyScreen.Instance.ShowMessage(new TotemString(10000820).GetSystemString(), Color.yellow);
                    PNet.pNet.Instance.SendLogExceptionMsg("InitTWInfo failed error id = " + code.ToString());
                    return;
                }
                else if("-93".Equals(code.str))
                {
                    transform.parent.Find("BindScreen/Buttons/btn_Facebook/Label").gameObject.SetActive(false);
                    transform.parent.Find("BindScreen/Buttons/btn_Google/Label").gameObject.SetActive(false);
                    NotifyMsg.GetComponent<TotemUILabel>().SetText(new TotemString(10000821, Color.yellow));
                    NotifyScreen.Instance.ShowMessage(new TotemString(10000821).GetSystemString(), Color.yellow);
                    PNet.pNet.Instance.SendLogExceptionMsg("InitTWInfo failed error id = " + code.ToString());
                    return;
                }
                else if ("-94".Equals(code.str))
                {
                    transform.parent.Find("BindScreen/Buttons/btn_Facebook/Label").gameObject.SetActive(false);
                    transform.parent.Find("BindScreen/Buttons/btn_Google/Label").gameObject.SetActive(false);
                    NotifyMsg.GetComponent<TotemUILabel>().SetText(new TotemString(10000822, Color.yellow));
                    NotifyScreen.Instance.ShowMessage(new TotemString(10000822).GetSystemString(), Color.yellow);
                    PNet.pNet.Instance.SendLogExceptionMsg("InitTWInfo failed error id = " + code.ToString());
                    return;
                }
                else if ("-95".Equals(code.str))
                {
                    transform.parent.Find("BindScreen/Buttons/btn_Facebook/Label").gameObject.SetActive(false);
                    transform.parent.Find("BindScreen/Buttons/btn_Google/Label").gameObject.SetActive(false);
                    NotifyMsg.GetComponent<TotemUILabel>().SetText(new TotemString(10000823, Color.yellow));
                    NotifyScreen.Instance.ShowMessage(new TotemString(10000823).GetSystemString(), Color.yellow);
                    PNet.pNet.Instance.SendLogExceptionMsg("InitTWInfo failed error id = " + code.ToString());
                    return;
                }
                else if ("-96".Equals(code.str) || "-97".Equals(code.str))
                {
                    transform.parent.Find("BindScreen/Buttons/btn_Facebook/Label").gameObject.SetActive(false);
                    transform.parent.Find("BindScreen/Buttons/btn_Google/Label").gameObject.SetActive(false);
                    NotifyMsg.GetComponent<TotemUILabel>().SetText(new TotemString(10000824, Color.yellow));
                    NotifyScreen.Instance.ShowMessage(new TotemString(10000824).GetSystemString(), Color.yellow);
                    PNet.pNet.Instance.SendLogExceptionMsg("InitTWInfo failed error id = " + code.ToString());
                    return;
                }
                else if ("-98".Equals(code.str))
                {
                    transform.parent.Find("BindScreen/Buttons/btn_Facebook/Label").gameObject.SetActive(false);
                    transform.parent.Find("BindScreen/Buttons/btn_Google/Label").gameObject.SetActive(false);
                    NotifyMsg.GetComponent<TotemUILabel>().SetText(new TotemString(10000825, Color.yellow));
                    NotifyScreen.Instance.ShowMessage(new TotemString(10000825).GetSystemString(), Color.yellow);
                    PNet.pNet.Instance.SendLogExceptionMsg("InitTWInfo failed error id = " + code.ToString());
                    return;
                }
            }
        }
    }

    private void OnTimeOut()
    {
        StopAllCoroutines();
    }

    /// <summary>
    /// Builds
    /// baseurl?device_id=…&amp;username=…&amp;password=…&amp;userfrom=…&amp;game=bl&amp;time=…&amp;validate=….
    /// Validate is the lowercase MD5 of device_id, time, username, userfrom and a fixed salt,
    /// joined in that order with no separators. For example, device "d1", time "100", user "u" and
    /// userfrom "2" hash the string "d1100u2" followed by the salt.
    /// </summary>
    private string MakeTWURL(string baseurl, string device_id, string username, string password, string userfrom, string time)
    {
        System.Text.StringBuilder sbUrl = new System.Text.StringBuilder(baseurl + "?");
        sbUrl.Append("device_id=" + device_id);
        sbUrl.Append("&username=" + username);
        sbUrl.Append("&password=" + password);
        sbUrl.Append("&userfrom=" + userfrom);
        sbUrl.Append("&game=" + "bl");
        sbUrl.Append("&time=" + time);

        // The password and game values appear in the query but aren't part of the signed string.
        System.Text.StringBuilder sbValidate = new System.Text.StringBuilder(device_id);
        sbValidate.Append(time);
        sbValidate.Append(username);
        sbValidate.Append(userfrom);
        sbValidate.Append("YOUR_VALIDATE_SALT");

        sbUrl.Append("&validate=" + PNet.Tools.ComputeMD5Str(sbValidate.ToString()).ToLower());

        // Only the base address is logged, not the full URL with its parameters.
        HLog.LogError("[Halvard] TW : URL = " + baseurl);
        return sbUrl.ToString();
    }

    /// <summary>
    /// Shows the server's bind outcome: results 0–3 each select their own text id, and any other
    /// value falls back to id 36000040. Every branch first hides the Facebook, QQ and Sina labels
    /// on BindScreen.
    /// </summary>
    public void BindResult(int result, int id)
    {
        GameObject NotifyMsg = transform.parent.Find("BindScreen/Result").gameObject;
        if (result == 0)
        {
            transform.parent.Find("BindScreen/Buttons/btn_Facebook/Label").gameObject.SetActive(false);
            transform.parent.Find("BindScreen/Buttons/btn_qq/Label").gameObject.SetActive(false);
            transform.parent.Find("BindScreen/Buttons/btn_sina/Label").gameObject.SetActive(false);
            NotifyMsg.GetComponent<TotemUILabel>().SetText(new TotemString(new TotemString(36000036).GetSystemString(), Color.yellow));
        }
        else if (result == 1)
        {
            transform.parent.Find("BindScreen/Buttons/btn_Facebook/Label").gameObject.SetActive(false);
            transform.parent.Find("BindScreen/Buttons/btn_qq/Label").gameObject.SetActive(false);
            transform.parent.Find("BindScreen/Buttons/btn_sina/Label").gameObject.SetActive(false);
            NotifyMsg.GetComponent<TotemUILabel>().SetText(new TotemString(new TotemString(36000037).GetSystemString(), Color.yellow));
        }
        else if (result == 2)
        {
            transform.parent.Find("BindScreen/Buttons/btn_Facebook/Label").gameObject.SetActive(false);
            transform.parent.Find("BindScreen/Buttons/btn_qq/Label").gameObject.SetActive(false);
            transform.parent.Find("BindScreen/Buttons/btn_sina/Label").gameObject.SetActive(false);
            NotifyMsg.GetComponent<TotemUILabel>().SetText(new TotemString(new TotemString(36000038).GetSystemString(), Color.yellow));
        }
        else if (result == 3)
        {
            transform.parent.Find("BindScreen/Buttons/btn_Facebook/Label").gameObject.SetActive(false);
            transform.parent.Find("BindScreen/Buttons/btn_qq/Label").gameObject.SetActive(false);
            transform.parent.Find("BindScreen/Buttons/btn_sina/Label").gameObject.SetActive(false);
            NotifyMsg.GetComponent<TotemUILabel>().SetText(new TotemString(new TotemString(36000039).GetSystemString(), Color.yellow));
        }
        else
        {
            transform.parent.Find("BindScreen/Buttons/btn_Facebook/Label").gameObject.SetActive(false);
            transform.parent.Find("BindScreen/Buttons/btn_qq/Label").gameObject.SetActive(false);
            transform.parent.Find("BindScreen/Buttons/btn_sina/Label").gameObject.SetActive(false);
            NotifyMsg.GetComponent<TotemUILabel>().SetText(new TotemString(new TotemString(36000040).GetSystemString(), Color.yellow));
        }
    }
    #endregion
}
