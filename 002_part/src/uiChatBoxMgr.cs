/*
 * Singleton hub between chat, system notices and the server. It forwards chat requests through
 * pNet and, when replies arrive, refreshes the ChatScreen held by RootScript. Server notices pass
 * through AddNotice into a FIFO queue that UpdateShowNotice drains one at a time into
 * SystemNotice; m_isPlayingNotice stays true until ShowNoticeEnd is called. RegisterEvent hooks
 * handlers onto GameActionMgr events. Each handler decides whether the event qualifies, mostly by
 * asking GameConf.GetNoticeForSubmit and in one case by checking a star rank directly, and if so
 * submits it to the server as a notice event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PNet;

public class uiChatBoxMgr
{
    private static uiChatBoxMgr m_instance = null;

    /// <summary>
    /// Notices waiting to be shown, oldest first; filled only by AddNotice and emptied only by
    /// UpdateShowNotice.
    /// </summary>
    private Queue<Notice_Message_Info> m_noticeQueue = new Queue<Notice_Message_Info>();
    public int NoticeCount { get { return m_noticeQueue.Count; } }

    private float m_nCurTime;

    /// <summary>
    /// True from the moment UpdateShowNotice hands a notice to SystemNotice until ShowNoticeEnd
    /// resets it; while true, no further notice is dequeued.
    /// </summary>
    private bool m_isPlayingNotice = false;
    public bool IsPlayingNotice { get { return m_isPlayingNotice; } }

    public bool m_bNotice = false; //是否弹出通知

    /// <summary>
    /// Must be called when the shown notice finishes; without it the queue stalls and NoticeCount
    /// keeps growing as new notices arrive.
    /// </summary>
    public void ShowNoticeEnd()
    {
        m_isPlayingNotice = false;
    }

    public static uiChatBoxMgr Instance
    {
        get
        {
            if (null == m_instance)
            {
                m_instance = new uiChatBoxMgr();
            }

            return m_instance;
        }
    }

    public class Paragraph
    {
        public Chat_Message_Info info;
        public string[] lines;
    }
    public List<Paragraph> m_listParagraph = new List<Paragraph>();

    /// <summary>
    /// Subscribes with +=, so each call attaches every handler again and every event would then be
    /// submitted once per call. Two events carry two handlers each. The PVE win event feeds both
    /// OnKillBoss and OnRaidLevel. The equip event feeds OnCompondEquip and OnRandomGetEquip, which
    /// tell their cases apart by the x component of the event's Vector3.
    /// </summary>
    public void RegisterEvent()
    {
        GameActionMgr.Instance.OnPVEWinTimesHandler       += OnKillBoss;
        GameActionMgr.Instance.OnPVEWinTimesHandler       += OnRaidLevel;
        GameActionMgr.Instance.OnGetEquipHandler          += OnCompondEquip;
        GameActionMgr.Instance.OnGetEquipHandler          += OnRandomGetEquip;
        GameActionMgr.Instance.OnPlayerLevelHandler       += OnPlayerReachLevel;
        GameActionMgr.Instance.OnSolderLevelHandler       += OnSoldierReachLevel;
        GameActionMgr.Instance.OnGetPVPBoxHandler          += OnGetPVPBox;
        GameActionMgr.Instance.OnGetSoldierHandler        += OnGetSoldier;
        GameActionMgr.Instance.OnEquipEnhanceHandler      += OnEquipEnhance;

        GameActionMgr.Instance.OnKillWorldBossHandler     += OnKillWorldBoss;
    }

    #region Request
    public void SendGetChatMsgs()
    {
        // Requests go out only while GameController allows fetching; otherwise the call does
        // nothing.
        if (GameController.Instance.CanGetChatMsg)
            pNet.Instance.SendGetChatMessages();
    }


    public void SendGetChatRespone(List<Chat_Message_Info> list, bool hasMine, bool success)
    {
        // Both RootScript and its chat screen must exist before anything is refreshed; the main UI
        // chat tip is cleared only if the main UI and its MainUIScreen component are also present.
        if (null != RootScript.Instance && null != RootScript.Instance.m_ChatScreen)
        {
            if (null != RootScript.Instance.m_mainUI)
            {
                MainUIScreen ms = RootScript.Instance.m_mainUI.GetComponent<MainUIScreen>();
                if (null != ms)
                    ms.ChatTips(false);
            }
            RootScript.Instance.m_ChatScreen.GetComponent<ChatScreen>().RefreshMessageList(hasMine, success);
        }
    }

    /// <summary>
    /// 发送自己发言消息
    /// </summary>
    /// <param name="msg"></param>
    public bool SendPlayerMessage(string msg)
    {
        // Only leading and trailing newline characters are removed, e.g. "\nhi\n" becomes "hi";
        // spaces and inner newlines stay.
        msg = msg.Trim(new char[]{'\n'});
        //聊天长度检测过滤
        string strText = ChatDetailCheckController.DetailCheck(msg);

        bool isSendSuccess = false;

        // If the checked text is empty or whitespace only, nothing is sent and false is returned.
        // True means only that the request was handed to pNet, not that the server accepted it.
        if (strText.Trim() != string.Empty)
        {
            pNet.Instance.SendChatMessageRequest(strText);

            //聊天信息发送成功了
            RootScript.Instance.m_ChatScreen.GetComponent<ChatScreen>().AddSendWarning(strText);

            isSendSuccess = true;
        }

        return isSendSuccess;
    }

    private void SendNoticeRequest(NoticeType actionId, int relativeID, int relativeValue)
    {
        // The enum value is narrowed to a byte, so only its low eight bits reach the server.
        pNet.Instance.SendSubmitEventRequest((byte)actionId, relativeID, relativeValue);
    }

    /// <summary>
    /// 聊天发送成功了,前端做成功响应
    /// </summary>
    /// <param name="msg"></param>
    public void SendPlayerMessageSuccess(string msg)
    {
        if (RootScript.Instance != null)
        {
            if (null != RootScript.Instance.m_ChatScreen)
            {
                RootScript.Instance.m_ChatScreen.GetComponent<ChatScreen>().AddSendWarning(msg);
            }
        }
    }
    #endregion

    #region Response
    // 服务器到客户端


    /// <summary>
    /// 往消息框里面添加信息
    /// </summary>
    /// <param name="noticeList"></param>
    public void AddNotice(List<Notice_Message_Info> noticeList)
    {
        // A null list throws here on Count.
        HLog.LogWarning("noticeCount = " + noticeList.Count);
        // Notices are appended in the order of the list, so UpdateShowNotice later shows them in
        // that same order.
        foreach (Notice_Message_Info no in noticeList)
        {
            HLog.Log("enqueue = " + no.type);
            this.m_noticeQueue.Enqueue(no);
        }
    }
    #endregion Response

    public void UpdateShowNotice()
    {
        // At most one notice is started per call, and only when none is playing. For example, with
        // three queued, the first call shows one and later calls do nothing until ShowNoticeEnd;
        // the next call after that shows the second.
        if (m_noticeQueue.Count > 0)
        {
            if (!m_isPlayingNotice)
            {
                m_isPlayingNotice = true;
                Notice_Message_Info info = m_noticeQueue.Dequeue();
                HLog.LogWarning("Show notice " + info.type);
                SystemNotice.Instance.ShowNotice(info);
            }
        }
    }

    #region EventHandler
    /// <summary>
    /// 杀死某种Boss
    /// </summary>
    /// <param name="param"></param>
    /// <returns></returns>
    private bool OnKillBoss(object param)
    {
        // The raw event argument goes to the config lookup with both ids zero; the submitted id
        // comes from the matched config entry, not from the event.
        ConfNotice confNotice = GameConf.Instance.GetNoticeForSubmit(NoticeType.NOTICE_KILLBOSS, 0, 0, param);
        if (confNotice != null)
        {
            SendNoticeRequest(NoticeType.NOTICE_KILLBOSS, confNotice.relativeID, 0);
        }
        return false;
    }
    /// <summary>
    /// 通关某个关卡
    /// </summary>
    /// <param name="param"></param>
    /// <returns></returns>
    private bool OnRaidLevel(object param)
    {
        // The event argument must be a boxed int, otherwise the cast throws; it serves both as the
        // id for the lookup and as the extra argument.
        ConfNotice confNotice = GameConf.Instance.GetNoticeForSubmit(NoticeType.NOTICE_RAID, (int)param, 0, param);
        if (confNotice != null)
        {
            SendNoticeRequest(NoticeType.NOTICE_RAID, confNotice.relativeID, 0);
        }
        return false;
    }
    /// <summary>
    /// 成功合成某种装备
    /// </summary>
    /// <param name="param"></param>
    /// <returns></returns>
    private bool OnCompondEquip(object param)
    {
        // x selects the source: 1 is handled here and 2 by OnRandomGetEquip, so each equip event
        // is submitted by at most one of them. z is the lookup id; y and z are sent, each
        // truncated toward zero from float.
        Vector3 noticeParam = (Vector3)param;
        if ((int)noticeParam.x == 1)
        {
            ConfNotice confNotice = GameConf.Instance.GetNoticeForSubmit(NoticeType.NOTICE_COMPOUND, (int)noticeParam.z, 0, param);
            if (confNotice != null)
            {
                SendNoticeRequest(NoticeType.NOTICE_COMPOUND, (int)noticeParam.y, (int)noticeParam.z);
            }
        }
        return false;
    }
    /// <summary>
    /// 随机获取某种装备
    /// </summary>
    /// <param name="param"></param>
    /// <returns></returns>
    private bool OnRandomGetEquip(object param)
    {
        // Same Vector3 layout as OnCompondEquip, but reacts only when x is 2.
        Vector3 noticeParam = (Vector3)param;
        if ((int)noticeParam.x == 2)
        {
            ConfNotice confNotice = GameConf.Instance.GetNoticeForSubmit(NoticeType.NOTICE_RANDOM_GET, (int)noticeParam.z, 0, param);
            if (confNotice != null)
            {
                SendNoticeRequest(NoticeType.NOTICE_RANDOM_GET, (int)noticeParam.y, (int)noticeParam.z);
            }
        }
        return false;
    }

    /// <summary>
    /// 获取到某种级别的佣兵
    /// </summary>
    /// <param name="param"></param>
    /// <returns></returns>
    private bool OnGetSoldier(object param)
    {
        // No config lookup here: the template's star rank alone decides, so only soldiers of rank
        // 5 or more are announced. The request carries the player's soldier id and the template
        // id.
        SoldierBaseInfo soldier = (SoldierBaseInfo)param;
        SoldierBaseAttributeTemplate solider_tem = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(soldier.soldier_id);
        if ((int)solider_tem.star_rank >= 5)
        {
            SendNoticeRequest(NoticeType.NOTICE_GET_MERCNNARY, soldier.user_soldier_id, soldier.soldier_id);
        }
        return false;
    }

    /// <summary>
    /// 主角升到某级
    /// </summary>
    /// <param name="param"></param>
    /// <returns></returns>
    private bool OnPlayerReachLevel(object param)
    {
        // The event argument is ignored; the level is read from the local player at handling time
        // and used both for the lookup and in the request.
        ConfNotice confNotice = GameConf.Instance.GetNoticeForSubmit(NoticeType.NOTICE_PLAYER_LEVEL, GameController.Instance.LocalPlayer.Level, 0,null);
        if (confNotice != null)
        {
            SendNoticeRequest(NoticeType.NOTICE_PLAYER_LEVEL, GameController.Instance.LocalPlayer.Level, 0);
        }
        return false;
    }

    /// <summary>
    /// 佣兵升级到某级
    /// </summary>
    /// <param name="param"></param>
    /// <returns></returns>
    private bool OnSoldierReachLevel(object param)
    {
        SoldierBaseInfo soldier = (SoldierBaseInfo)param;
        // The soldier's level is passed as the lookup's value argument, with the id left at zero.
        ConfNotice confNotice = GameConf.Instance.GetNoticeForSubmit(NoticeType.NOTICE_LVUP_MERCHNARY, 0, soldier.SoldierLevel, param);
        if (confNotice != null)
        {
            SendNoticeRequest(NoticeType.NOTICE_LVUP_MERCHNARY, soldier.user_soldier_id, soldier.SoldierLevel);
        }
        return false;
    }

    /// <summary>
    /// 获得竞技场宝箱
    /// </summary>
    /// <param name="param"></param>
    /// <returns></returns>
    private bool OnGetPVPBox(object param)
    {
        // After the lookup matches, both components of the Vector2 are sent as ints, truncated
        // from float.
        Vector2 noticeParam = (Vector2)param;
        ConfNotice confNotice = GameConf.Instance.GetNoticeForSubmit(NoticeType.NOTICE_PVP_BOX, 0, 0, param);
        if (confNotice != null)
        {
            SendNoticeRequest(NoticeType.NOTICE_PVP_BOX, (int)noticeParam.x, (int)noticeParam.y);
        }
        return false;
    }


    /// <summary>
    /// 某装备达到升级
    /// </summary>
    /// <param name="param"></param>
    /// <returns></returns>
    private bool OnEquipEnhance(object param)
    {
        Vector2 noticeParam = (Vector2)param;
        // y is the enhance level used for the lookup; x and y are both sent.
        ConfNotice confNotice = GameConf.Instance.GetNoticeForSubmit(NoticeType.NOTICE_EQUIP_ENHANCE, 0, (int)noticeParam.y, param);
        if (confNotice != null)
        {
            SendNoticeRequest(NoticeType.NOTICE_EQUIP_ENHANCE, (int)noticeParam.x, (int)noticeParam.y);
        }
        return false;
    }

    /// <summary>
    /// 击杀世界Boss
    /// </summary>
    /// <param name="param"></param>
    /// <returns></returns>
    private bool OnKillWorldBoss(object param)
    {
        // The argument must be a boxed int boss id; the lookup receives a boxed 0 as its extra
        // argument instead of the original event object.
        int bossID = (int)param;
        ConfNotice confNotice = GameConf.Instance.GetNoticeForSubmit(NoticeType.NOTICE_KILL_WORLDBOSS, bossID, 0, (object)0);
        if (confNotice != null)
        {
            SendNoticeRequest(NoticeType.NOTICE_KILL_WORLDBOSS, bossID, 0);
        }
        return false;
    }
    #endregion EventHandler
}
