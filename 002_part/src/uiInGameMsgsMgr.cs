/*
 * Singleton that flies short text messages one at a time and measures scrolling notices.
 * FlyAMessage either starts a message at once or, while one is flying, queues it in
 * m_blockFlyMsgs. m_inStackMsg tracks the texts queued or flying, so FlyAMessage1 and FlyAMessage2
 * can drop repeats. A flight ends through two chained TweenLite callbacks, DelayFly then EndFly.
 * Update, called each frame, then releases the finished text and starts the oldest queued message.
 * While m_bBlockMsg is set, no new flight starts.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// UI消息管理类
/// </summary>
class uiInGameMsgsMgr
{
    private class FlyingElement
    {
        public float m_fStartTime; //飘字起始时间
        public float m_fTimeLength;      //飘字持续时间
        public Vector2 m_vMoveDestination;     //飘字的位置
        public float m_Height;
    }

    private class FlyingMsg
    {
        public string strMsg; // 显示的信息
        public Color msgColor;
        public float fFlyHeight;
        public float fFlyTime;
        public int iFontSize;  
        public int iStartY; 
    }

    private const int BASE_SCREEN_WIDTH = 236;
    private List<FlyingElement> m_TrotElement;
    private List<FlyingMsg> m_blockFlyMsgs;
    private List<string> m_inStackMsg;
    private string m_strFlyingMsg;
    private FlyingElement m_curFlyEle;
    public bool m_bBlockMsg = false; //tips是否弹过，每次弹UI,tips重新会弹
    public bool m_bIsFlyingMsg = false;
    private float m_TimeOnLastFrame = 0;

    public uiInGameMsgsMgr()
    {
        m_TrotElement = new List<FlyingElement>();
        m_blockFlyMsgs = new List<FlyingMsg>();
        m_inStackMsg = new List<string>();
        // The constructor registers the new object as the instance, which is why Instance can
        // discard the result of new; constructing another one replaces the singleton.
        m_Instance = this;
    }

    private static uiInGameMsgsMgr m_Instance = null;
    public static uiInGameMsgsMgr Instance
    {
        get
        {
            if (m_Instance == null)
            {
                new uiInGameMsgsMgr();
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// 飘信息
    /// </summary>
    /// <param name="msg"></param>
    public void FlyAMessage1(string msg, Color textColor, bool bAppeaiOnce)
    {
        // With bAppeaiOnce, a text already queued or flying is ignored. The two variants differ
        // only in start offset, 100 versus -50, and both use height 150, two seconds and font size
        // 24.
        if (bAppeaiOnce)
        {
            if (m_inStackMsg.Contains(msg))
                return;
        }

        FlyAMessage(msg, textColor, 150, 2.0f, 24, 100);
    }

    public void FlyAMessage2(string msg, Color textColor, bool bAppeaiOnce)
    {
        if (bAppeaiOnce)
        {
            if (m_inStackMsg.Contains(msg))
                return;
        }

        FlyAMessage(msg, textColor, 150, 2.0f, 24, -50);
    }

    public void clear(bool blockMsg)
    {
        // Only sets the block flag; queued messages are kept, and while the flag is true
        // FlyAMessage returns at once.
        m_bBlockMsg = blockMsg;
    }

    void mylog(string msg)
    {
        HLog.Log("[Kestrel log]: use msg " + msg);
        HLog.Log("[Kestrel log]: m_inStackMsg.Count " + m_inStackMsg.Count);
        foreach (string str in m_inStackMsg)
        {
            HLog.Log("[Kestrel log]: str " + str);
        }
    }

    public void FlyAMessage(string msg, Color textColor, float flyHeight, float flyTime, int fontSize, int startY)
    {
        if (m_bBlockMsg)
        {
            return;
        }

        if (m_bIsFlyingMsg)
        {
            FlyingMsg fMsg = new FlyingMsg();
            fMsg.strMsg = msg;
            fMsg.msgColor = textColor;
            fMsg.fFlyHeight = flyHeight;
            fMsg.fFlyTime = flyTime;
            fMsg.iFontSize = fontSize;
            fMsg.iStartY = startY;

            m_blockFlyMsgs.Add(fMsg);
            m_inStackMsg.Add(msg);
        }
        else
        {
            m_bIsFlyingMsg = true;
            realFlyAMessage(msg, textColor, flyHeight, flyTime, fontSize, startY);
            m_inStackMsg.Add(msg);
        }
    }

    /// <summary>
    /// 真正飘信息
    /// </summary>
    /// <param name="msg"></param>
    public void realFlyAMessage(string msg, Color textColor, float flyHeight, float flyTime, int fontSize, int startY)
    {
        if (m_bBlockMsg)
        {
            return;
        }

        m_strFlyingMsg = msg;

        // The element is created once and reused, so only one flight's timing is held at a time.
        if (m_curFlyEle != null) { }
        else if (m_curFlyEle == null) { m_curFlyEle = new FlyingElement(); }

        if (m_curFlyEle != null)
        {
            // The tween calls DelayFly by name after two thirds of the flight time plus 0.1 s. For
            // example, flyTime 2 gives about 1.43 s; DelayFly then waits (2 / 3) / 3 + 0.1, about
            // 0.32 s more, so EndFly runs about 1.76 s after the start.
            TweenLite.to(this, 0, TotemTools.Hash("delay", flyTime * 2f / 3 + 0.1f, "func", "DelayFly"));

            //设置起始事件
            m_curFlyEle.m_fStartTime = Time.time;
            //设置持续事件
            m_curFlyEle.m_fTimeLength = flyTime;

            //飞行距离
            m_curFlyEle.m_Height = flyHeight;
        }
    }

    [ObfuscationAttribute(Exclude = true)]
    public void DelayFly()
    {
        // Reads the current element's length, so realFlyAMessage must have run first; renaming
        // this method or EndFly means changing their func strings as well.
        float flyEndTime = m_curFlyEle.m_fTimeLength / 3f;
        TweenLite.to(this, 0, TotemTools.Hash("delay", flyEndTime / 3 + 0.1f,
            "func", "EndFly"));
    }

    [ObfuscationAttribute(Exclude = true)]
    public void EndFly()
    {
        m_bIsFlyingMsg = false;
    }

    /// <summary>
    /// 添加滚动通知
    /// </summary>
    /// <param name="msg">通知文字</param>
    public void AddTrotMessage(string msg, float speed, int fontsize, Color texColor, bool bFilter)
    {
        // Filtering through KeywordFilterManager is on by default through the four-argument
        // overload.
        string strFilter = msg;
        if (bFilter)
        {
            strFilter = KeywordFilterManager.Instance.Filter(msg);
        }

        AddTrotMessage(strFilter, null, speed, fontsize, texColor);
    }

    public void AddTrotMessage(string msg, float speed, int fontsize, Color texColor)
    {
        AddTrotMessage(msg, speed, fontsize, texColor, true);
    }

    /// <summary>
    /// 添加滚动通知
    /// </summary>
    /// <param name="msg">滚动内容</param>
    /// <param name="tex">底图</param>
    /// <param name="speed">滚动速度</param>
    /// <param name="fontsize">字体大小</param>
    /// <param name="texColor">文字颜色</param>
    public void AddTrotMessage(string msg, Texture2D tex, float speed, int fontsize, Color texColor)
    {
        // The width passed on is the text's rendered size in this style plus 10 pixels of padding.
        Vector2 vecSize = new GUIStyle()
        {
            normal = { textColor = texColor },
            fontSize = fontsize
        }.CalcSize(new GUIContent(msg));

        AddTrotMessage(msg, vecSize.x + 10, tex, speed, fontsize, texColor);
    }

    public void AddTrotMessage(string msg,float width, Texture2D tex, float speed, int fontsize, Color texColor)
    {
    }

    public void CleanFlyMsgs()
    {
        // Drops waiting messages and their duplicate-tracking entries; a message already flying is
        // not interrupted.
        m_blockFlyMsgs.Clear();
        m_inStackMsg.Clear();
    }

    public void Update()
    {
        if (!m_bIsFlyingMsg)
        {
            // Once a flight has ended, its text leaves m_inStackMsg, so the same text may be flown
            // again.
            if (m_strFlyingMsg != null && m_strFlyingMsg.Length > 0)
            {
                m_inStackMsg.Remove(m_strFlyingMsg);
                m_strFlyingMsg = string.Empty;
            }
        }
        if (!m_bIsFlyingMsg && m_blockFlyMsgs.Count > 0)
        {
            // The head's text is removed here and re-added by FlyAMessage when it starts flying.
            // If m_bBlockMsg is set, FlyAMessage returns without queuing or flying, so the head is
            // still removed and discarded, one per frame.
            FlyingMsg fMsg = m_blockFlyMsgs[0];
            m_inStackMsg.Remove(fMsg.strMsg);
            FlyAMessage(fMsg.strMsg, fMsg.msgColor, fMsg.fFlyHeight, 
                fMsg.fFlyTime, fMsg.iFontSize, fMsg.iStartY);
            m_blockFlyMsgs.RemoveAt(0);
        }
        m_TimeOnLastFrame = Time.time;
    }
}
