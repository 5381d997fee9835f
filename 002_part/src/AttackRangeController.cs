/*
 * Tracks objects entering a trigger sphere whose tag contains "Monster" and differs from the
 * parent object's tag, and each LateUpdate hands the first tracked object to the parent's
 * AIController. OnTriggerStay adds entries, OnTriggerExit removes them, and Update prunes those
 * whose SoldierController reports IsDie. SortInRangeMonster has an empty body, so the first entry
 * is the earliest-added object still present. StartSearch and StopSearch gate the hand-off and
 * GetNearestTarget, while OnPreDieMessage empties the list and sets a flag that stops all further
 * tracking.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Reflection;

public class AttackRangeController : MonoBehaviour 
{
    private bool m_isDispose = false;
	private DisComparer m_disCmp;    
	/// <summary>
	/// Holds GameObjects in insertion order, with at most one entry per object.
	/// </summary>
	private ArrayList m_arrInRangeMonster = new ArrayList();
    private bool m_isCanDoSearch = true;
    void Start()
    {
        
    }

    public void StartSearch()
    {
        if (m_isCanDoSearch == false)
        {
            m_isCanDoSearch = true;
        }
    }

    public void StopSearch()
    {
        if (m_isCanDoSearch == true)
        {
            m_isCanDoSearch = false;
        }
    }

    public void SetRange(float fRange)
    {
        SphereCollider sphereCollider = (SphereCollider)(gameObject.GetComponent( typeof(SphereCollider) ));
        if (sphereCollider)
        {
            // The radius is clamped to at least 1, so SetRange(0.5) gives 1 and SetRange(3) gives
            // 3; without a SphereCollider on this object nothing changes.
            sphereCollider.radius = Mathf.Max(fRange, 1.0f);
        }
    }

	
    void OnTriggerStay(Collider other)
    {
        // OnTriggerStay fires on every physics step while objects overlap, so the IndexOf check
        // keeps a single entry; the tag is compared against the parent because this collider sits
        // on a child object.
        if (!m_isDispose && m_arrInRangeMonster.IndexOf(other.gameObject) < 0)
        {
			GameObject gop = transform.parent.gameObject;
			if ( gop.tag != other.gameObject.tag &&
				 other.gameObject.tag.Contains("Monster") )
			{
            	m_arrInRangeMonster.Add(other.gameObject);
			}
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (!m_isDispose)
        {
            int i = m_arrInRangeMonster.IndexOf(other.gameObject);
            if (i >= 0)
            {
                m_arrInRangeMonster.RemoveAt(i);
            }
        }
    }

    void Update()
    {
        int i = 0;
        // The index advances only when nothing was removed, because RemoveAt shifts later entries
        // down; every tracked object is expected to carry a SoldierController.
        while (i < m_arrInRangeMonster.Count )
        {
            GameObject rmv = (GameObject)m_arrInRangeMonster[i];
            SoldierController mc = (SoldierController)(rmv.GetComponent(typeof(SoldierController)));
            if (mc.IsDie)
            {
                m_arrInRangeMonster.RemoveAt(i);
            }
            else
            {
                ++i;
            }
        }
    }

    void LateUpdate()
    {
        if (m_isCanDoSearch && !m_isDispose && m_arrInRangeMonster.Count > 0)
        {
            SortInRangeMonster();
            AIController ai = (AIController)(gameObject.transform.parent.gameObject.GetComponent(typeof(AIController)));
            if (ai)
            {
                ai.RefreshCurrentNearstTarget((GameObject)m_arrInRangeMonster[0]);
            }
        }
    }

	public void SortInRangeMonster()
	{
		
	}
	
	/// <summary>
	/// 获取检测范围内最近的目标
	/// </summary>
	/// <returns></returns>
	public GameObject GetNearestTarget()
	{
		// Returns null while searching is stopped, even when targets are tracked.
		if ( m_isCanDoSearch && m_arrInRangeMonster.Count > 0 )
		{
			return ((GameObject)m_arrInRangeMonster[0]);
		}

		return null;
	}

    #region Event
	[System.Reflection.ObfuscationAttribute(Exclude = true)]
    public void OnPreDieMessage()
    {
        m_arrInRangeMonster.Clear();
        // Once set, trigger callbacks and LateUpdate ignore all input; nothing here resets the
        // flag.
        m_isDispose = true;
	}
    #endregion
}
