/*
 * Hosts the chat window's message list, input box and warning list. Awake loads the ChatWarning
 * prefab when no warning list is assigned; OnEnable clears the chat notice and asks uiChatBoxMgr
 * for messages; RefreshMessageList reloads every message from pNet into ChatMessageList. Disabling
 * destroys the warning list and the screen's own object and clears RootScript's reference, so a
 * disabled screen is not reused.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using PNet;

class ChatScreen : EventMonoBehavior
{
	public ChatMessageList m_messageList;
	public MyChatInput m_input;
	public WarningList m_warningList;

	private const int DELTA_POS = 450;
	private const float TWEEN_TIME = 0.5f;

	private UISprite m_sprite;
	private bool m_isOpen;

	private bool m_isTweening;

    void Awake()
    {
        if (m_warningList == null)
        {
            var obj = ResManager.Instance.LoadPrefab("ChatWarning", "View Popup_2");
            var warnings = obj.GetComponentsInChildren<WarningList>(true);
            if (warnings.Length > 0) m_warningList = warnings[0];
        }
    }

	void Start () {
	}

    void OnEnable()
    {
        if (null != RootScript.Instance && null != RootScript.Instance.m_mainUI)
        {
            MainUIScreen ms = RootScript.Instance.m_mainUI.GetComponent<MainUIScreen>();
            if (null != ms)
            {
                ms.ChatTips(false);
            }
        }
        uiChatBoxMgr.Instance.m_bNotice = false;

        GameController.Instance.CanGetChatMsg = true;
        uiChatBoxMgr.Instance.SendGetChatMsgs();
    }

	void OnDisable()
	{
		RootScript.Instance.m_ChatScreen = null;
        if (m_warningList != null)
        {
            Destroy(m_warningList.gameObject);
        }
        m_warningList = null;
        Destroy(gameObject);
	}

    /// <summary>
    /// Reloads the store wholesale: clears it, re-adds every message, and rebuilds only on the last
    /// Add. After a successful send of the player's own message, IsOnEnable makes that rebuild jump
    /// to the newest row.
    /// </summary>
    public void RefreshMessageList(bool hasMine, bool success)
    {
        List<Chat_Message_Info> infoList = new List<Chat_Message_Info>();
        infoList.AddRange(pNet.Instance.GetChatMessageList());
        HLog.LogWarning("chat messageList count =" + infoList.Count);
        m_messageList.ClearMessageList();
        if (hasMine && success)
        {
            m_messageList.IsOnEnable = true;
            m_input.sendResult(success);
        }
        for (int i = 0; i < infoList.Count; ++i)
        {
            if (i < infoList.Count - 1)
            {
                m_messageList.Add(infoList[i],false);
            }
            else
            {
                m_messageList.Add(infoList[i], true);
            }

        }
    }

    public void AddSendWarning(string msg)
    {
        RootScript.Instance.m_ChatScreen.GetComponent<ChatScreen>().sendLocalWarning(msg);
    }


    public void sendLocalWarning(string msg)
    {
        HLog.LogWarning("screen send local warning");
        if (m_warningList != null)
        {
            m_warningList.SendWarning(msg);
        }
    }
}
