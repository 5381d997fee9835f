/*
 * Runs a click-driven page switch in a fixed order. The click runs ReadySwapPage, which optionally
 * fades the screen. ShowLoading comes next and optionally shows a loading screen, and SwapScene
 * does the actual work. SwapScene hides or destroys the closing page and opens the target page or
 * a module prefab. It then records the unlock in PlayerPrefs and toggles cameras. Steps are
 * chained with Unity's name-based Invoke using 0.3 second delays. The m_isCanClick flag blocks
 * repeat clicks until SwapScene finishes.
 */
using System;
using UnityEngine;

public class SwapPage : UnlockMoudleUnit
{
	public GameObject m_openPage;
	public GameObject m_closePage;
	
	public GameObject m_openCamera;
	public GameObject m_disableCamera;
	public GameObject m_refreshResource;

    public bool m_needDelayHalfSecond = false;

    public bool m_loadingScene = false;

    /// <summary>
    /// When true, an m_openPage named "MainUI" or "FuBenModel" gets special handling in SwapScene;
    /// when false the page is simply activated.
    /// </summary>
    public bool m_activeChildren = true;

    /// <summary>
    /// When true, ShowLoading stops before swapping and only SwapNow runs SwapScene.
    /// </summary>
    public bool m_manuallySwap = false;

    public bool m_fadeBlack = true;
	
	public eGameMoudleType m_OpenUI;    //打开UI界面
	
	/// <summary>
	/// Re-entry guard: cleared at the start of a swap and set back only at the end of SwapScene, so
	/// clicks during the fade or loading delay are ignored.
	/// </summary>
	private bool m_isCanClick = true;


    public override void DoCurrentStateStaff()
    {
        base.DoCurrentStateStaff();

    }
	public void OnClick()	
	{
		ReadySwapPage();
	}

    private void ReadySwapPage()
    { 
		// Checks the object's own active flag, so a hidden button cannot start a swap.
		if (this.transform.gameObject.activeSelf == false)
		{
			return;	
		}
		
        if(IsLocked)
            return;

        if (!m_isCanClick)
            return;

        m_isCanClick = false;

		//通知客户端，翻页舞台已经被激活
	    PostMessage(new TutorialSwapPageEvent());

        // Timing example: with fade and loading both on, ShowLoading runs at 0.3s and SwapScene at
        // 0.6s; fade alone swaps at 0.3s; no fade swaps at once.
        if (m_fadeBlack)
        {
            if (m_loadingScene)
                FadeBlackScreen.Instance.Show(true);
            else
                FadeBlackScreen.Instance.Show();
            // Invoke looks the method up by name, so renaming ShowLoading would silently break
            // this delay.
            Invoke("ShowLoading", 0.3f); 
        }
        else
        {
            ShowLoading();
        }
    }

    private void ShowLoading()
    {
        // Locked state is checked again because the unlock state can change during the 0.3 second
        // delay.
        if (IsLocked)
            return;

        if (m_loadingScene)
            LoadingScreen.Instance.Show(true);

        if (m_fadeBlack)
        {
            // In manual mode nothing swaps here; the chain waits until SwapNow is called.
            if (!m_manuallySwap)
            {
                if (m_loadingScene)
                    Invoke("SwapScene", 0.3f);
                else
                    SwapScene();
            }
        }
        else
        {
            if (!m_manuallySwap)
                SwapScene(); 
        }
    }

    private void SwapNow()
    {
        if (IsLocked)
            return;

        // Only acts in manual mode, adding the same 0.3 second delay when fading so the swap
        // happens behind the black screen.
        if (m_manuallySwap)
        {
            if (m_fadeBlack)
                Invoke("SwapScene", 0.3f);
            else
                SwapScene();
        }
            
    }

	
    private void SwapScene()
    {
        if (IsLocked)
            return;

        HLog.LogWarning(" [--Click object path--]  : " + NGUITools.GetHierarchy(this.gameObject));

		// The closing page is always hidden first. If its name is in uiAttachment's prefab list,
		// it is destroyed and the reference is nulled, so a later swap skips this step.
		if( null != m_closePage )
		{
			m_closePage.SetActive(false);

            if (uiAttachment.Instance.prefabNames.Contains(m_closePage.name))
            {
                // Detaching before Destroy removes the page from its parent's hierarchy right away
                // rather than at end of frame.
                m_closePage.transform.parent = null;
                GameObject.Destroy(m_closePage);
                m_closePage = null;
                System.GC.Collect();
            }
		}

        // Opens an extra screen chosen by m_OpenUI regardless of m_openPage. Chat and Instance
        // load prefabs under the named parent and store them on RootScript; other values add
        // nothing.
        switch (m_OpenUI)
        {
            case eGameMoudleType.eGMT_MainMenu:
                RootScript.Instance.MainScreenShow();
                break;
            case eGameMoudleType.eGMT_Chat:
            {
                GameObject tmp = ResManager.Instance.LoadPrefab("ChatScreen", "View Popup");
                RootScript.Instance.m_ChatScreen = tmp;
                tmp.SetActive(true);
                tmp = null;

            }

                break;
            case eGameMoudleType.eGMT_Instance:
            {
                GameObject tmp = ResManager.Instance.LoadPrefab("EliteInstanceScreen", "UI Root (2D)");
                RootScript.Instance.m_eliteInstanceScreen = tmp;
                tmp.SetActive(true);
                tmp = null;
            }
                break;
            default:
                break;
        }

		if( null != m_openPage )
		{
            if (m_activeChildren)
            {
                // "MainUI" is not activated directly but opened through RootScript.MainScreenShow.
                if ("MainUI" == m_openPage.name)
                {
                    RootScript.Instance.MainScreenShow();
                }
                else if ("FuBenModel" == m_openPage.name)
                {
                    // Before showing "FuBenModel", looks up the MainUI child under "UI Root (2D)"
                    // and sets its halo render queue to 3000; if either object is missing this
                    // step is skipped.
                    GameObject tmp  = GameObject.Find("UI Root (2D)");
                    if (null != tmp)
                    {
                        Transform mainUI = tmp.transform.Find("MainUI");
                        if (mainUI != null)
                        {
                            MainUIScreen mainUI_SC =  mainUI.GetComponent<MainUIScreen>();
                            mainUI_SC.SetMainUIHaloRenderQueue(3000);
                        }
                        
                    }
                    m_openPage.SetActive(true);
                }
                else
                {
                    m_openPage.SetActive(true);
                }
            }
            else
            {
                m_openPage.SetActive(true);
            }
		}
        else if (null == m_openPage)
        {
            // Without a target page, the module type picks a screen. Mail reuses RootScript's
            // existing MailScreen and points its UIAnchor at the popup camera. The other cases
            // load a named prefab under "UI Root (2D)" or "View Popup", and some keep the instance
            // on RootScript. Unlisted types open nothing.
            switch (this.mMoudleType)
            {
                case eGameMoudleType.eGMT_Mail:
                    if (null != RootScript.Instance)
                    {
                        GameObject tmp = RootScript.Instance.MailScreen;
                        UIAnchor uianchor = tmp.GetComponent<UIAnchor>();
                        if (null != uianchor)
                        {
                            uianchor.uiCamera = RootScript.Instance.m_viewPopupCamera.camera;
                        }
                        tmp.SetActive(true);
                        tmp = null;
                    }
					break;

                case eGameMoudleType.eGMT_Barrack_Titel:
                {
                    GameObject tmp = ResManager.Instance.LoadPrefab("BarrackUI", "UI Root (2D)");
                    tmp.SetActive(true);
                    tmp = null;
                    
                }
                    break;
                case eGameMoudleType.eGMT_Compound_Title:
                {
                    GameObject tmp = ResManager.Instance.LoadPrefab("CompoundUI", "UI Root (2D)");
                    RootScript.Instance.m_CompoundScreen = tmp;
                    tmp.SetActive(true);
                    tmp = null;
                    
                }
					break;
					
				case eGameMoudleType.eGMT_PaiWeiSai:
                {
                    GameObject tmp = ResManager.Instance.LoadPrefab("QualifyingScreen", "UI Root (2D)");
                    RootScript.Instance.m_QualifyingScreen = tmp;
                    tmp.SetActive(true);
                    tmp = null;

                }
		            break;
		            
		        case eGameMoudleType.eGMT_PowerSpring_Title:
                {
                    GameObject tmp = ResManager.Instance.LoadPrefab("PowerSpringScreen", "UI Root (2D)");
                    tmp.SetActive(true);
                    tmp = null;

                }
                    break;

                case eGameMoudleType.eGMT_PoweSpring_Duel:
                {
                    GameObject tmp = ResManager.Instance.LoadPrefab("PVP_Offline", "UI Root (2D)");
                    RootScript.Instance.m_pvp_offine = tmp;
                    tmp.SetActive(true);
                    tmp = null;

                }
                    break;

                case eGameMoudleType.eGMT_Arane:
                {
                    GameObject tmp = ResManager.Instance.LoadPrefab("PVP_Online", "UI Root (2D)");
                    RootScript.Instance.m_pvp_online = tmp;
                    tmp.SetActive(true);
                    tmp = null;
                }
		            break;
		            
		        case eGameMoudleType.eGMT_Leadboard:
                {
                    GameObject tmp = ResManager.Instance.LoadPrefab("RankListScreen", "UI Root (2D)");
                    RootScript.Instance.m_RankListScreen = tmp;
                    tmp.SetActive(true);
                    tmp = null;
                }
		            break;
		            
		        case eGameMoudleType.eGMT_Option:
                {
                    GameObject tmp = ResManager.Instance.LoadPrefab("SettingScreen", "View Popup");
                    tmp.SetActive(true);
                    tmp = null;
                }
		            break;
		            
		        case eGameMoudleType.eGMT_Social:
                {
                    GameObject tmp = ResManager.Instance.LoadPrefab("FriendScreenUI", "UI Root (2D)");
                    tmp.SetActive(true);
                    tmp = null;
                }
		            break;

            }
        }

        // Marks the unlocked system as seen for the local player. For example, player id 42 writes
        // key "42_UnlockSystem " followed by the system value, set to 1. Arena modules are
        // excluded.
        UnlockMoudleInfo unlockInfo = UnlockMoudleManager.Instance.FindUnlockMoudleInfoByID(this.mSystemType,this.mMoudleType);
        HLog.Log("-------- " + (unlockInfo == null));
        if (unlockInfo != null  && unlockInfo.m_GameMoudle != eGameMoudleType.eGMT_Arane)
        {
            PlayerPrefs.SetInt(PNet.pNet.Instance.GetLocalPlayer().GetPlayerId().ToString() + "_UnlockSystem " + unlockInfo.m_GameSystem, 1);
        }


        if( null != m_openCamera )
			m_openCamera.active = true;
			
		if( null != m_disableCamera )
			m_disableCamera.active = false;
			
		// Toggling off and on makes the object's components run their disable and enable handlers
		// again.
		if( null != m_refreshResource )
		{
	    	m_refreshResource.SetActive(false);
	   	    m_refreshResource.SetActive(true);
		}

        // Re-enables clicking only after the whole swap has completed.
        m_isCanClick = true;
	}

    /// <summary>
    /// Runs whenever this button is disabled, including when its page is hidden by a swap.
    /// </summary>
    public void OnDisable()
    {
        UnregisterUnlockEvenListener();
    }
}
