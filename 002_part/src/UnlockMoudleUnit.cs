/*
 * Binds a scene object to one system/module unlock entry and applies that entry's configured lock
 * or unlock effect to it. UnlockMoudleUnit registers with UnlockMoudleManager on enable or start
 * and receives an initial state call and later change events. It filters those events for its own
 * pair, then toggles child colliders or the object's visibility and may show a sibling halo
 * marker. WebSoldierDetial shows an inline web page while its object is active and closes it when
 * the object is disabled.
 */
using UnityEngine;

public class UnlockMoudleUnit :EventMonoBehavior, IUnlockMoudleUnit
{
    // Unity Scene Properties
    public eGameSystemType mSystemType;
    public eGameMoudleType mMoudleType;

    // Privates
	private bool m_isRegistered = false;
    /// <summary>
    /// Last state received from the manager. It starts false, so a unit that never registered is
    /// treated as unlocked.
    /// </summary>
    private bool m_isLocked = false;
	/// <summary>
	/// The sibling named "halo" under the parent, looked up again on every enable and every state
	/// change.
	/// </summary>
	private GameObject m_move;
    public bool IsLocked
    {
        get { return m_isLocked; }
    }

    /// <summary>
    /// A successful registration makes RegisterListener call back at once, which applies the state.
    /// When registration is skipped, because the unit is already registered or uses a None type,
    /// the stored state is applied directly. The halo is hidden first, and UnLockHalo may show it
    /// again.
    /// </summary>
    void OnEnable()
    {
		bool bRet = RegisterUnlockEvenListener();
		
		if(transform.parent != null)
		{
			m_move = transform.parent.FindChild("halo") == null ? null : transform.parent.FindChild("halo").gameObject;			
		}else{
			m_move = null;
		}
		if(m_move != null)
		{
			HLog.Log("---------------------------setHaloFlase");
			m_move.SetActiveRecursively(false);
		}
		UnLockHalo();
		if (!bRet) {
            DoCurrentStateStaff();
        }
    }

    /// <summary>
    /// Unregistering only on destroy keeps a unit hidden by eLET_Invisible listening while
    /// inactive, so a later change event can reactivate it.
    /// </summary>
    public void OnDestroy()
    {
        UnregisterUnlockEvenListener();
    }
	public bool UnregisterUnlockEvenListener()
	{
        if(m_isRegistered == true)
		{
            HLog.Log("[Ellator Log] UnregisterUnlockEvenListener mSystemType:" + mSystemType
                        + " mMoudleType:" + mMoudleType);
            UnlockMoudleManager.Instance.UnregisterListener(OnUnlockMoudleEvent);
            m_isRegistered = false;
            return true;
        }
        return false;
	}

    /// <summary>
    /// Covers a unit whose OnEnable already registered; here the stored state is reapplied only
    /// while locked.
    /// </summary>
    public void Start()
    {
        bool bRet = RegisterUnlockEvenListener();
        if (!bRet && m_isLocked)
        {
            DoCurrentStateStaff();
        }
    }

    public bool RegisterUnlockEvenListener()
    {
        if (m_isRegistered == false && mSystemType != eGameSystemType.eGST_None && mMoudleType != eGameMoudleType.eGMT_None)
        {
            UnlockMoudleManager.Instance.RegisterListener(mSystemType, mMoudleType, this.OnUnlockMoudleEvent);
            m_isRegistered = true;
            return true;
        }
        return false;
    }


    /// <summary>
    /// The manager sends every module's events to every listener, so only events for this unit's
    /// pair are acted on.
    /// </summary>
    public void OnUnlockMoudleEvent(UnlockMoudleEventType eventType, eGameSystemType systemType, eGameMoudleType moudleType, bool islcok)
    {
        if (mSystemType == systemType && mMoudleType == moudleType)
        {
            OnUnlockMoudle(islcok);
        }
    }

    public void OnUnlockMoudle(bool islcok)
    {
        HLog.Log("[Ellator Log] OnUnlockMoudleEvent mSystemType:" + mSystemType
                        + " mMoudleType:" + mMoudleType + " islcok:" + islcok);
        m_isLocked = islcok;
		
		if(base.transform.parent != null)
		{
			m_move = base.transform.parent.FindChild("halo") == null ? null : base.transform.parent.FindChild("halo").gameObject;
		}else{
			m_move = null;
		}
		UnLockHalo();
	
        DoCurrentStateStaff();
    }

    /// <summary>
    /// Virtual so subclasses can replace the effect. When locked, eLET_CannotClick disables child
    /// colliders and eLET_Invisible deactivates the object unless the entry is unlocked manually.
    /// When unlocked, the object is reactivated first and eUET_CanClick then re-enables colliders;
    /// eUET_FadeIn does nothing here. A pair that is not configured gets no effect.
    /// </summary>
    public virtual void DoCurrentStateStaff()
    {
        HLog.Log("[Ellator Log] DoCurrentStateStaff mSystemType:" + mSystemType
                        + " mMoudleType:" + mMoudleType + " m_isLocked:" + m_isLocked);

        UnlockMoudleInfo info = UnlockMoudleManager.Instance.FindUnlockMoudleInfoByID(mSystemType, mMoudleType);
        if (info != null)
        {
            if (m_isLocked)
            {
                switch (info.m_LockEffect)
                {
                    case eLockEffectType.eLET_CannotClick:
                        {
                            // This overload also returns colliders on this object itself, but
                            // skips those on inactive children.
                            Collider[] collisionList = gameObject.GetComponentsInChildren<Collider>();
                            foreach (Collider c in collisionList)
                            {
                                if (c != null && c.enabled == true)
                                {
                                    c.enabled = false;
                                }
                            }
                        }
                        break;
                    case eLockEffectType.eLET_Invisible:
                        {
                            if (gameObject.active == true 
                                && info.m_Condition != eUnlockConditionType.eUCT_Manual)
                            {
                                gameObject.SetActive(false);
                            }
                        }
                        break;
                }
            }
            else
            {
                if (gameObject.active == false)
                {
                    gameObject.SetActive(true);
                }

                switch (info.m_UnlockEffect)
                {
                    case eUnlockEffectType.eUET_CanClick:
                        {
                            Collider[] collisionList = gameObject.GetComponentsInChildren<Collider>();
                            foreach (Collider c in collisionList)
                            {
                                if (c != null && c.enabled == false)
                                {
                                    c.enabled = true;
                                }
                            }
                        }
                        break;
                    case eUnlockEffectType.eUET_FadeIn:
                    break;
                }
            }
        }
    }
	
	/// <summary>
	/// Acts only when unlocked. For the arena, social, leaderboard and equipment systems it shows
	/// the halo while the main UI is active, if Init did not record the system as already open in
	/// PlayerPrefs. The barrack title module posts the barrack tutorial action instead, and the
	/// other listed systems do nothing.
	/// </summary>
	private void UnLockHalo(){
		UnlockMoudleInfo info = UnlockMoudleManager.Instance.FindUnlockMoudleInfoByID(mSystemType, mMoudleType);
		if (info != null) {
			if (m_isLocked == false) {
				switch (info.m_GameSystem) {
	        case eGameSystemType.eGST_FirstRecharge:
	        		break;
	        case eGameSystemType.eGST_LoginReward:
                    break;
	        case eGameSystemType.eGST_Option:
	        case eGameSystemType.eGST_Mall:
	        case eGameSystemType.eGST_Trainer:
	        case eGameSystemType.eGST_Summon:
                    break;
	        case eGameSystemType.eGST_Arena:
	        case eGameSystemType.eGST_Social:
	        case eGameSystemType.eGST_LeadBoard:
	        case eGameSystemType.eGST_Equipment:
					if(RootScript.Instance != null && RootScript.Instance.m_mainUI != null && RootScript.Instance.m_mainUI.active == true && m_move != null ){
						if(!PlayerPrefs.HasKey(PNet.pNet.Instance.GetLocalPlayer().GetPlayerId().ToString() + "_UnlockSystem " + info.m_GameSystem)){
							HLog.Log("-------- unlock " + mSystemType + "  " + mMoudleType);
							m_move.SetActive(true);
						}
					}
					break;
	        case eGameSystemType.eGST_Barrack:
					if (mMoudleType == eGameMoudleType.eGMT_Barrack_Titel) {
						if (RootScript.Instance != null && RootScript.Instance.m_mainUI != null) {
							CommonTutorialMgr.instance.PostCommonTutorialAction (
								eCommonTutorialType.eClickBarrack, RootScript.Instance.m_mainUI.transform);
						}
					} 
					break;
	        }
			}
		}
	}

}

/// <summary>
/// Panel that shows an inline web page while active. The start button and OnOverTime both
/// deactivate it, which closes the page through OnDisable.
/// </summary>
class WebSoldierDetial : EventMonoBehavior
{
    private Transform mTrans;
    PNet.IPNetPlayer localPlayer;

    string m_url_string_pp = "http://www.game-portal.example/admin/fun/locate?param=bbs1";
    string m_url_string_Nd = "http://www.game-portal.example/admin/fun/locate?param=bbs2";

    string m_url_default = "http://www.game-portal.example/admin/fun/locate?param=bbs2";

    void Awake()
    {
        mTrans = transform;
        localPlayer = PNet.pNet.Instance.GetLocalPlayer();

        // The title label gets a fixed text id shown in blue.
        mTrans.FindChild("TopTitle/Title").GetComponent<TotemUILabel>().SetText(new TotemString(10000354, Color.blue));
        UIEventListener.Get(mTrans.FindChild("btn_startGame").gameObject).onClick = OnBtnStartGameClick;
    }

    void OnEnable()
    {
        m_url_string_pp = GlobalDef.BBS1_URL;
        m_url_string_Nd = GlobalDef.BBS2_URL;
        ShowAnnouncePop();
    }

    public void ShowAnnouncePop()
    {
        // Places the page using fixed position and size values passed to UIWebView.
        UIWebView.InlineShowWebPage(m_url_default, -355, 185, 710, 430);
    }

    void OnOverTime()
    {
        this.gameObject.SetActive(false);
    }

    void OnBtnStartGameClick(GameObject btnStartGame)
    {
        gameObject.SetActive(false);
    }

    void OnDisable()
    {
        UIWebView.InlineCloseWebPage();
    }
}
