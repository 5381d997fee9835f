/*
 * Holds small battle helper types: a comparer that orders rects by left edge, a wrapper that plays
 * a skill show on a hero and drops it when done, an idle animation setting, and a record of a
 * soldier to create. HeroAction needs Start, then FixedUpdate on each tick until IsEnd turns true.
 * Destroy can end it early.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class ViewComparerRect : System.Collections.Generic.IComparer<Rect>
{
    #region IComparer 成员

    /// <summary>
    /// Sorts by xMin only, so rects with equal left edges compare as equal whatever their width or
    /// vertical position.
    /// </summary>
    public int Compare(Rect a, Rect b)
    {
        if (a.xMin < b.xMin)
        {
            return -1;
        }
        else if (a.xMin > b.xMin)
        {
            return 1;
        }
        return 0;
    }

    #endregion
}
#region 策略_HeroAction
public class HeroAction
{
    public HeroActionTemplate m_template;
    public string m_Content;
    public int m_iParty;
    public int m_iSeat;
    public HeroAction (GameObject hero, HeroActionTemplate template)
    {
        m_template = template;
        // With no positive show id or no hero, no show is made, so Start and FixedUpdate do
        // nothing and IsEnd is true at once.
        if (m_template.m_iShowID > 0 && hero != null)
        {
            m_jnShow = new JnShow ();
            m_jnShow.Initialize(GameConf.Conf2Instance.GetJinengShowById(m_template.m_iShowID));
            m_jnShow.gameobject = hero;
            m_jnShow.TargetPosition = hero.transform.position;
            m_jnShow.AttackTrick = null;
        }
    }
    
    public void Start()
    {
        if (m_jnShow != null)
        {
            //策略_2015-12-2_解决英雄走路问题
            if ((m_template.m_eventType == eHeroEventType.eHET_GameEnd)
                    && (m_template.m_conditions [0].m_ExecuteConditionType == CeLueExecuteConditionType.ctLose))
            {
                AnimationController ctrl = m_jnShow.gameobject.GetComponent<AnimationController> ();
                ctrl.Stop ();
            }
            m_jnShow.Start ();
            HLog.Log ("Start Hero action!" + m_template.m_eventType);
        }
    }

    public void FixedUpdate()
    {
        if (m_jnShow != null)
        {
            if (!m_jnShow.Stopped)
            {
                m_jnShow.FixedUpdate ();
            }
        	else
        	{
        		// Once the show reports stopped, it is destroyed on the next tick and cleared,
        		// which is what makes IsEnd true.
        		m_jnShow.Destroy ();
            	m_jnShow = null;
			}
        }
    }
	
	public bool IsEnd
	{
		get
		{
			if(m_jnShow == null)
			{
				return true;
			}
			return false;
		}
	}
     
    public void Destroy()
    {
        if (m_jnShow != null)
        {
            m_jnShow.Destroy ();
            m_jnShow = null;
        }
    }
    
    private JnShow m_jnShow;
}
public class HeroIdleDefine
{
	public float m_fLastTime = 3.0f;
	public string m_AnimName = "Idle";
	public HeroIdleDefine(float time,string ainm)
	{
		// Negative times are clamped to zero, so -2 becomes 0.
		m_fLastTime = Mathf.Max(0, time);
		m_AnimName = ainm;
	}
}
#endregion
public class CreateSoldierUnit
{
    public SoldierBaseInfo m_baseInfo;
    public int m_index;
    public bool m_isFree;
    public CreateSoldierUnit(SoldierBaseInfo info, int iInfoIdx, bool bFree)
    {
        m_baseInfo = info;
        m_index = iInfoIdx;
        m_isFree = bFree;
    }
}
