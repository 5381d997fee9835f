/*
 * Singleton that shows in-game fading messages one at a time. The first FadeMsg starts showing at
 * once and schedules DelayEndFade through TweenLite four seconds later; messages arriving
 * meanwhile are appended to m_lstFadeMsgs. DelayEndFade clears the busy flag and replays the
 * oldest waiting message through FadeMsg, which starts the next four-second cycle, so three
 * messages sent together finish about twelve seconds after the first starts.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// UI消息管理类
/// </summary>
class uiInGameFadeMsgsMgr
{
    private class FadeEle
    {
        public string strFadeMsg; // 显示的信息
        public int type;       // 显示类型 1红色大字体 2红色战斗力 3暗红小字体
    }

    private bool m_bIsFading; // 是否正在飘信息
    private int m_bCurShowLabType;
    private List<FadeEle> m_lstFadeMsgs = new List<FadeEle>();

    public uiInGameFadeMsgsMgr()
    {
        Init();
    }

    private static uiInGameFadeMsgsMgr m_Instance = null;
    public static uiInGameFadeMsgsMgr Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new uiInGameFadeMsgsMgr();
            }
            return m_Instance;
        }
    }

    private void Init()
    {
    }

    /// <summary>
    /// 飘消息
    /// </summary>
    /// <param name="msg"></param>
    public void FadeMsg(string msg, int type)
    {
        if (m_bIsFading)
        {
            FadeEle fEle = new FadeEle();
            fEle.strFadeMsg = msg;
            fEle.type = type;
            m_lstFadeMsgs.Add(fEle);
        }
        else
        {
            m_bIsFading = true;
            realFadeMsg(msg, type);
            // DelayEndFade is named in the tween's func string, so renaming that method means
            // changing this text as well.
            TweenLite.to(this, 0, TotemTools.Hash("delay", 4f, "func", "DelayEndFade"));
        }
    }

    private void realFadeMsg(string msg, int type)
    {
    }

    public void DelayMidleFade()
    {
        if (m_bCurShowLabType == 1)
        {

        }
        else if (m_bCurShowLabType == 0)
        {

        }
        else if (m_bCurShowLabType == 2)
        {

        }
    }


    public void DelayEndFade()
    {
        m_bIsFading = false;
        if (m_lstFadeMsgs.Count > 0)
        {
            FadeEle fEle = m_lstFadeMsgs[0];
            m_lstFadeMsgs.RemoveAt(0);
            FadeMsg(fEle.strFadeMsg, fEle.type);
        }
    } 
}
