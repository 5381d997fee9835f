/*
 * A single lazily created manager queues assist events, newest first, for callers to read and
 * remove. AddAssistEvent and AddAssistEventList filter events before realAddToAssistList queues
 * them. Both stop when PlayerPreferences.UseAssist is nonzero. They refuse any ID already recorded
 * as finished. A type-2 event is refused while a queued event shares its eAssistEventParam1.
 * RemoveFromList and ClearList take events back off the queue and free those param values again.
 */
using System.Collections.Generic;
using UnityEngine;

public class TweencyleElement
{
    public object element;
    /// <summary>
    /// Starts at -1 until a caller assigns a type code.
    /// </summary>
    public int iElementType = -1;
}
public class uiAssistMgr
{
    public List<AssistAttributeTemplate> m_currentAssitEventList;
    /// <summary>
    /// IDs of every type-1 event ever queued; neither RemoveFromList nor ClearList empties it, so
    /// such an ID is refused for the rest of this instance's life.
    /// </summary>
    public List<int> m_finishedAssistEventList;
    /// <summary>
    /// One entry per queued type-2 event, dropped when that event is removed or the queue is
    /// cleared.
    /// </summary>
    public List<AssistEventParam1> m_TypeAppearOnceInList;

    private AssistAttributeTemplate m_currentShowingAssistEvent = null;
    public TweencyleElement[] m_tweencycleElements;
    static uiAssistMgr m_Instance = null;

    public uiAssistMgr()
    {
        // One slot per TweenElementEnum value below TWEEN_ELEMENT_MAX, each filled below so no
        // slot is null.
        m_tweencycleElements = new TweencyleElement[(int)TweenElementEnum.TWEEN_ELEMENT_MAX];
        for (int i = 0; i < (int)TweenElementEnum.TWEEN_ELEMENT_MAX; i++)
        {
            m_tweencycleElements[i] = new TweencyleElement();
        }

        m_finishedAssistEventList = new List<int>();
        m_currentAssitEventList = new List<AssistAttributeTemplate>();
        m_TypeAppearOnceInList = new List<AssistEventParam1>();
    }

    public static uiAssistMgr Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new uiAssistMgr();
            }
            return m_Instance;
        }
    }

    private void realAddToAssistList(AssistAttributeTemplate tempAssist)
    {
        if (PlayerPreferences.Instance.UseAssist != 0) return;
        // Inserting at index 0 keeps the newest event first, which is the order
        // GetCurrentNeedShowAssistList returns.
        m_currentAssitEventList.Insert(0, tempAssist);
        if (tempAssist.iEventType == 1)
        {
            m_finishedAssistEventList.Add(tempAssist.iEventID);
        }
        if (tempAssist.iEventType == 2)
        {
            m_TypeAppearOnceInList.Add(tempAssist.eAssistEventParam1);
        }
    }
    public void AddAssistEvent(AssistAttributeTemplate tempAssist)
    {
        if (PlayerPreferences.Instance.UseAssist != 0) return;
        // Example: type-1 event 5 queues once, and a later add of 5 is refused. A type-2 event
        // whose param X is held by a queued event is refused until that event is removed.
        if (!m_finishedAssistEventList.Contains(tempAssist.iEventID))
        {
            if (tempAssist.iEventType == 2)
            {
                if (!m_TypeAppearOnceInList.Contains(tempAssist.eAssistEventParam1))
                {
                    realAddToAssistList(tempAssist);
                }
            }
            else
            {
                realAddToAssistList(tempAssist);
            }
        }
    }

    public void AddAssistEventList(List<AssistAttributeTemplate> tempAssistList)
    {
        foreach (AssistAttributeTemplate tempAssist in tempAssistList)
        {
            AddAssistEvent(tempAssist);
        }
    }

    public List<AssistAttributeTemplate> GetCurrentNeedShowAssistList()
    {
        // Returns a copy, so callers can iterate it while calling RemoveFromList.
        List<AssistAttributeTemplate> tempList = new List<AssistAttributeTemplate>();
        tempList.AddRange(m_currentAssitEventList);
        return tempList;
    }

    public void RemoveFromList(AssistAttributeTemplate tempEvent)
    {
        HLog.Log("[rechild log]:before RemoveFromList  m_currentAssitEventList.length is " + m_currentAssitEventList.Count);
        // The index advances only when nothing is removed, because RemoveAt shifts the next entry
        // into slot i. Every entry with the matching ID is removed, and each removed type-2 entry
        // drops one matching param entry.
        for (int i = 0; i < m_currentAssitEventList.Count; )
        {
            AssistAttributeTemplate tempAssist = m_currentAssitEventList[i];
            if (tempAssist.iEventID == tempEvent.iEventID)
            {
                m_currentAssitEventList.RemoveAt(i);
                if (tempAssist.iEventType == 2)
                {
                    m_TypeAppearOnceInList.Remove(tempAssist.eAssistEventParam1);
                }
            }
            else
            {
                i++;
            }
        }

        HLog.Log("[rechild log]:after RemoveFromList  m_currentAssitEventList.length is " + m_currentAssitEventList.Count);
    }

    public void ClearList()
    {
        // The finished-ID list is kept, so type-1 events stay refused after clearing.
        m_currentAssitEventList.Clear();
        m_TypeAppearOnceInList.Clear();
    }
    public void ShowAssistEvent(AssistAttributeTemplate tempEvent)
    {
    }

    public void HideAssist()
    {
    }
}
