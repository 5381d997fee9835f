/*
 * A lazily created singleton that tracks the stamina bars now on screen and asks the server to
 * refresh stamina. Bars add and remove themselves. Refresh redraws each registered bar and then
 * the resource line. Update adds frame time while logged in. About once a minute it sends a
 * refresh request if enough time has passed since the player's last stamina refresh.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using PNet;

class StrengthMgr
{
    private static StrengthMgr m_instance = null;
    public static StrengthMgr Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new StrengthMgr();
                // Init must run before the first Add, because it creates the list.
                m_instance.Init();
            }

            return m_instance;
        }
    }

    private List<StrengthProssece> m_strength_prossece_list;
    //体力信息一分钟刷新一次，等轮询更新
    private float m_checkTimeSpan = 0;

    public void Init()
    {
        if (m_strength_prossece_list != null)
        {
            m_strength_prossece_list.Clear();
        }
        else
        {
            m_strength_prossece_list = new List<StrengthProssece>();
        }
    }

    public void Refresh()
    {
        foreach (StrengthProssece i in m_strength_prossece_list)
        {
            i.Refresh();
        }

		//Refresh Resource line
		 if(ResourceScript.Instance != null)
		 {
		    ResourceScript.Instance.Refresh();
		 }
    }

    public void AddResourceBar(StrengthProssece resoure_bar)
    {
        m_strength_prossece_list.Add(resoure_bar);
    }

    public void RemoveResourceBar(StrengthProssece remove_bar)
    {
        foreach(StrengthProssece i in m_strength_prossece_list)
        {
            // Only the first matching entry is removed. Returning right after Remove keeps the
            // foreach from going on over a changed list.
            if(i.Equals(remove_bar))
            {
                m_strength_prossece_list.Remove(i);
                return;
            }
        }
    }

    public void Update()
    {
        if (GameController.Instance.IsLogined)
        {
            m_checkTimeSpan += TTime.DeltaTime;
            // The check needs strictly more than 60 seconds. For example, at 60.02 it runs and the
            // counter goes back to 0.
            if(m_checkTimeSpan > 60)
            {
                // Gateway server time minus the player's last refresh time. It is compared with
                // REFRASH_STRENGTH_TIME in the same units.
                int time_span = PNet.Tools.GetCurrentGatewayServerTime() - pNet.Instance.GetLocalPlayer().GetStrenghtRefreshTime();
                if (time_span >= uiAttachment.Instance.REFRASH_STRENGTH_TIME)
                {
                    pNet.Instance.SendRefreshStrengthRequest();
                }

                m_checkTimeSpan = 0;
            }
        }
    }
}
