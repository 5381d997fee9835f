/*
 * Singleton cache of the local player's mail. InitMailList pulls the mail list from pNet and sorts
 * it into message, reward and battle-log lists while counting unread mails in each group. The list
 * getters and lookups read those lists, so InitMailList has to run before them.
 * RefreshUnreadMailCount only recounts unread mails and does not rebuild the lists. Read and
 * delete actions go to the server through pNet.
 */
using System;
using System.Collections.Generic;
using PNet;

class uiMailMgr
{
    private const int MAX_BATTLE_MAIL = 10;

    private int m_iUnreadMails = 0;
    private int m_nUnreadMsgMails = 0;
    private int m_nUnreadBatMails = 0;
    private int m_nUnreadRewardMails = 0;

    private List<HiccupMailInfo> m_listMailMessages = new List<HiccupMailInfo>();
    private List<HiccupMailInfo> m_RewardMailList = new List<HiccupMailInfo>();
    private List<HiccupMailInfo> m_listMailApply = new List<HiccupMailInfo>();
    private List<HiccupMailInfo> m_listMailLog = new List<HiccupMailInfo>();

    private List<HiccupMailInfo> m_listMailALL = new List<HiccupMailInfo>();

    HiccupMailInfo m_readMail = new HiccupMailInfo();
    /// <summary>
    /// The last mail a delete request was sent for; used by sendDeleteMail to avoid sending the
    /// same delete twice.
    /// </summary>
    HiccupMailInfo m_delMail = new HiccupMailInfo();
    private static uiMailMgr m_Instance = null;
    public static uiMailMgr Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new uiMailMgr();
            }
            return m_Instance;
        }
    }

    // 拿到三种邮件的未读信息
    public int UnreadMsgMails { get { return m_nUnreadMsgMails; } }
    public int UnreadRewardMails { get { return m_nUnreadRewardMails; } }
    public int UnreadBatMails { get { return m_nUnreadBatMails; } }
    public List<HiccupMailInfo> RewardMailList { get { return m_RewardMailList; } }

    public List<HiccupMailInfo> listMailMsg
    {
        get { return m_listMailMessages; }
    }

    public List<HiccupMailInfo> listMailApply
    {
        get { return m_listMailApply; }
    }

    public List<HiccupMailInfo> listMsgLog
    {
        get { return m_listMailLog; }
    }

    public List<HiccupMailInfo> listAllMaill
    {
        get { return m_listMailALL; }
        set { m_listMailALL = value; }
    }
    public void InitMailList()
    {
        m_listMailALL = pNet.Instance.GetLocalPlayer().GetMailList();
        // The group lists and counts are reset before the pass, so repeated calls do not
        // accumulate entries.
        m_RewardMailList.Clear();
        m_listMailMessages.Clear();
        m_listMailLog.Clear();
        m_nUnreadMsgMails = 0;
        m_nUnreadBatMails = 0;
        m_nUnreadRewardMails = 0;

        for (int i = 0; i < m_listMailALL.Count; i++)
        {
            HiccupMailInfo info = m_listMailALL[i];

            // Types 2, 3, 4, 6, 7 and 9, and type 1 without an attachment, count as messages. Type
            // 1 with an attachment and type 8 count as rewards, and type 5 as battle log. Any
            // other type stays only in m_listMailALL and adds to no count.
            if (info.mailType == 2 || info.mailType == 4
                || info.mailType == 3 || info.mailType == 6
                || info.mailType == 7 || info.mailType == 9
                || (info.mailType == 1 && !info.hasAttach))
            {

                if (!info.isRead)
                    m_nUnreadMsgMails++;

                m_listMailMessages.Add(m_listMailALL[i]);
            }
            else if ((info.mailType == 1 && info.hasAttach) || info.mailType == 8)
            {
                if (!info.isRead)
                    m_nUnreadRewardMails++;

                m_RewardMailList.Add(info);
            }
            else if (info.mailType == 5)
            {
                if (!info.isRead)
                    m_nUnreadBatMails++;

                m_listMailLog.Add(m_listMailALL[i]);
            }
        }
    }

    public void InitMailScreen()
    {
        // Does nothing unless RootScript and its mail screen exist; the screen is rebuilt on the
        // tab it already shows.
        if (null == RootScript.Instance || null == RootScript.Instance.MailScreen)
            return;
        MailBoxScreen mbs = RootScript.Instance.MailScreen.GetComponent<MailBoxScreen>();
        if (mbs != null)
        {
            mbs.Init(mbs.m_curType);
        }
    }
    public HiccupMailInfo getMailByHash(string strMailHash)
    {
        // When nothing matches, a new empty HiccupMailInfo is returned rather than null; with
        // several matches, the first one wins.
        HiccupMailInfo mailInfo = new HiccupMailInfo();
        for (int j = 0; j < m_listMailALL.Count; j++)
        {
            if (m_listMailALL[j].mailHash == strMailHash)
            {
                mailInfo = m_listMailALL[j];
                break;
            }
        }

        return mailInfo;
    }

    public HiccupMailInfo getMailByPlayerID(int iPlayerID, int type)
    {
        HiccupMailInfo mailInfo = new HiccupMailInfo();
        // Here type is a mail type: 2 searches the message list and 5 the battle log. Any other
        // value returns an empty HiccupMailInfo.
        switch (type)
        {
            case 2:
                for (int j = 0; j < m_listMailMessages.Count; j++)
                {
                    if (m_listMailMessages[j].fromPlayerID == iPlayerID)
                    {
                        mailInfo = m_listMailMessages[j];
                        break;
                    }
                }
                break;
            case 5:
                for (int j = 0; j < m_listMailLog.Count; j++)
                {
                    if (m_listMailLog[j].fromPlayerID == iPlayerID)
                    {
                        mailInfo = m_listMailLog[j];
                        break;
                    }
                }
                break;
        }

        return mailInfo;
    }
    public void sendDeleteMail(string strMailHash)
    {
        HiccupMailInfo mailInfo = new HiccupMailInfo();
        if (strMailHash != string.Empty)
        {
            for (int j = 0; j < m_listMailALL.Count; j++)
            {
                HLog.LogError("[CTX]!!!!mail" + j + ": " + m_listMailALL[j].mailHash);
                if (m_listMailALL[j].mailHash == strMailHash)
                {
                    mailInfo = m_listMailALL[j];
                    // A request is sent only if the matched mail differs from the last one
                    // deleted, so repeating a delete for the same mail sends nothing. The search
                    // stops at the first match either way.
                    if (m_delMail.mailHash == String.Empty || m_delMail.mailHash != mailInfo.mailHash)
                    {
                        m_delMail = mailInfo;
                        pNet.Instance.ProcessMailRequest(strMailHash, (int)MailOperationType.DELETE, (int)m_delMail.mailType);
                    }
                    break;
                }
            }
        }
    }

    public void SendAlreadyReadMails(int type)
    {
        List<HiccupMailInfo> targetList = new List<HiccupMailInfo>();

        // Here type is a tab code, not a mail type: 1 is messages, 2 battle log and 3 rewards. Any
        // other value leaves the list empty, so nothing is sent.
        switch (type)
        {
            case 1:
                targetList = m_listMailMessages;
                break;
            case 2:
                targetList = m_listMailLog;
                break;
            case 3:
                targetList = m_RewardMailList;
                break;
        }

        List<GroupMailInfo> readed_list = new List<GroupMailInfo>();
        for (int i = 0; i < targetList.Count; i++)
        {
            // Only unread mails go into the batch, and all of them are marked read in one group
            // request. No request is sent when every mail is already read.
            if (!(targetList[i]).isRead)
            {
                GroupMailInfo info = new GroupMailInfo();
                info.mailType = targetList[i].mailType;
                info.mailHash = targetList[i].mailHash;
                info.doType = (int)MailOperationType.READ;

                readed_list.Add(info);
            }
        }

        if (readed_list.Count > 0)
        {
            pNet.Instance.ProcessGroupMailRequest(readed_list);
            return;
        }
    }

    //得到全部的boss排名邮件
    public List<HiccupMailInfo> GetBossRankRewardMailList()
    {
        List<HiccupMailInfo> rank_list = new List<HiccupMailInfo>();
        // Reads the player's current list directly rather than the cache, so it does not need
        // InitMailList. Only reward types 1 and 8 whose content equals one of two fixed ids are
        // kept.
        List<HiccupMailInfo> all_list = pNet.Instance.GetLocalPlayer().GetMailList();
        foreach (HiccupMailInfo info in all_list)
        {
            if (info.mailType == 1 || info.mailType == 8)
                if (info.mailContent == "10001199" || info.mailContent == "10001180")
                    rank_list.Add(info);
        }
        return rank_list;
    }

    public void RefreshUnreadMailCount()
    {
        m_listMailALL = pNet.Instance.GetLocalPlayer().GetMailList();

        // With an empty list, the counts keep their previous values.
        if (m_listMailALL.Count > 0)
        {
            m_nUnreadMsgMails = 0;
            m_nUnreadBatMails = 0;
            m_nUnreadRewardMails = 0;
            for (int i = 0; i < m_listMailALL.Count; i++)
            {
                HiccupMailInfo info = m_listMailALL[i];

                if (info.mailType == 2 || info.mailType == 4
                    || info.mailType == 3 || info.mailType == 6
                    || info.mailType == 7 || info.mailType == 9)
                {

                    if (!info.isRead)
                        m_nUnreadMsgMails++;
                }
                else if (info.mailType == 1 || info.mailType == 8)
                {
                    if (!info.isRead)
                        m_nUnreadRewardMails++;
                }
                else if (info.mailType == 5)
                {

                    if (!info.isRead)
                        m_nUnreadBatMails++;
                }
            }
        }
    }
}
