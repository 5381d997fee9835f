// 攻击状态控制类
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// Unity may call OnDisable before TStart has run, so m_animationController can still be null when
/// AnimationCtrl is read early.
/// </summary>
public class AttackController  : FixedUpdateLimitBehaviour
{
    /// <summary>
    /// Looked up from the same GameObject in TStart and exposed read-only through AnimationCtrl; it
    /// is null until TStart has run.
    /// </summary>
    private AnimationController m_animationController;          // 动作事件类

    // attack
    private Coroutine m_currentAttackCoroutine = null;
	
	//////////////////////////////////////////////////////
	// Cache
	private SeekPathController	m_ComonentSeekPath;
	/// <summary>
	/// These references are never looked up here; they stay null until assigned through the my*
	/// properties, so readers such as ActorID and SoldierID fall back to -1 when
	/// mySoldierController is unset.
	/// </summary>
	private AIController		m_ComonentAI;
	private EyeController		m_ComonentEye;
	private SoldierController	m_ComonentSoldier;
	//////////////////////////////////////////////////////
	
	//////////////////////////////////////////////////////
	// 回合切换相关
	private bool			m_lockUpdate = false;
	//////////////////////////////////////////////////////

    private ArrayList m_arrTrickList = new ArrayList();                 // 攻击List
    /// <summary>
    /// Scratch list that collects disposed tricks during enumeration, because removing from
    /// m_arrTrickList inside its own foreach would throw an InvalidOperationException; it is
    /// emptied after every removal pass.
    /// </summary>
    private ArrayList m_eraseTrickList = new ArrayList();               // 移除List

	/// <summary>
	/// Fallback speed multiplier passed to each trick's Update only when myAIController is null; it
	/// defaults to 1.0.
	/// </summary>
	private float m_fThinkBeilv = 1.0f;
	public float ThinkBeilv
	{
		get
		{
			return m_fThinkBeilv;
		}
		set
		{
			m_fThinkBeilv = value;
		}
	}
	
	
	/////////////////////////////////////////////////////////
	// Cache Prop
	public SoldierController		mySoldierController
	{
		get
		{
			return m_ComonentSoldier;
		}
		set
		{
			m_ComonentSoldier	= value;
		}
	}
	
	public SeekPathController		mySeekPathController
	{
		get
		{
			return m_ComonentSeekPath;
		}
		set
		{
			m_ComonentSeekPath	= value;
		}
	}
	
	public AIController		myAIController
	{
		get
		{
			return m_ComonentAI;
		}
		set
		{
			m_ComonentAI		= value;
		}
	}
	
	public EyeController		myEyeController
	{
		get
		{
			return m_ComonentEye;
		}
		set
		{
			m_ComonentEye	= value;
		}
	}
	////////////////////////////////////////////////////////
	

	////////////////////////////////////////////////////////
	// 回合相关
	public bool LockUpdate
	{
		get
		{
			return m_lockUpdate;
		}
		set
		{
			m_lockUpdate	= value;
		}
	}
	////////////////////////////////////////////////////////


    void OnDisable()
    {
        //停止攻击协程
        if (m_currentAttackCoroutine != null)
        {
            StopCoroutine("AttackTarget");
            m_currentAttackCoroutine = null;
        }

        // Active tricks are dropped here without OnDestroy, unlike the removal paths in ForceClear
        // and TFixedUpdate.
        m_arrTrickList.Clear();
    }
	
	public override void TStart ()
	{
        m_animationController = gameObject.GetComponent<AnimationController>();
	}
	
	
	public void InitTrickList()
	{
	}
	
	/// <summary>
	/// Marks every trick disposed, calls OnDestroy on each, then removes them in a second pass,
	/// leaving the list empty so that IsAttClear returns true afterwards.
	/// </summary>
	public void ForceClear()
	{
		foreach (AttackTrick trick in m_arrTrickList)
        {
			trick.Disposed =	true;
            if (true == trick.Disposed)
            {
                // 释放攻击的内存
                trick.OnDestroy();
                m_eraseTrickList.Add(trick);
            }
        }

        if (m_eraseTrickList.Count > 0)
        {
            // 将攻击控件移除队列
            foreach (AttackTrick trick in m_eraseTrickList)
            {
                m_arrTrickList.Remove(trick);
            }

            m_eraseTrickList.Clear();
        }
	}

    // 清除所以正在进行的攻击
	[System.Reflection.ObfuscationAttribute(Exclude = true)]
    public void OnPostDieMessage()
    {
        // Break is set on every trick before ForceClear, so each trick already carries the break
        // flag when its OnDestroy runs.
        foreach (AttackTrick trick in m_arrTrickList)
        {
            trick.Break = true;
        }

		ForceClear();
    }
	
	[System.Reflection.ObfuscationAttribute(Exclude = true)]
    public void OnPreDieMessage()
    {
       
    }
	
	/// <summary>
	/// Each step advances every trick, using the AI controller's ThinkBeilv when one is assigned
	/// and m_fThinkBeilv otherwise, then destroys and removes the tricks that report Disposed.
	/// </summary>
	public override void TFixedUpdate (float delta)
	{
        if(!base.TryFixedUpdate() )
            return;
		
		// While fighting is paused, tricks are frozen in place rather than dropped, and they
		// resume on the first step after canFight returns.
		if (!GameController.Instance.canFight)
		{
			return;
		}
		
        foreach (AttackTrick trick in m_arrTrickList)
        {
			if( myAIController!=null )
            	trick.Update( myAIController.ThinkBeilv );
			else
				trick.Update( m_fThinkBeilv );
			
            // Disposed is checked after Update, so a trick that finishes during this step is
            // destroyed in the same frame.
            if ( trick.Disposed )
            {
                // 释放攻击的内存
                trick.OnDestroy();
                m_eraseTrickList.Add(trick);
            }
        }

        if (m_eraseTrickList.Count > 0)
        {
            // 将攻击控件移除队列
            foreach (AttackTrick trick in m_eraseTrickList)
            {
                m_arrTrickList.Remove(trick);
            }

            m_eraseTrickList.Clear();
        }
	}
		

    /// <summary>
    /// 判定技能是否已经释放完成
    /// </summary>
    /// <returns></returns>
    public bool IsAttClear()
    {
        // Tricks flagged Break still count here until they are removed as disposed.
        if(m_arrTrickList.Count==0)
            return true;

        return false;
    }

    public AnimationController AnimationCtrl
    {
        get { return m_animationController; }
    }

    public void LeaveAttackState()
    {
        m_currentAttackCoroutine = null;
    }

    public void onAttackFinished()
    {
    }


	/// <summary>
    /// 释放技能
    /// </summary>
    /// <param name="jnTemp">技能数据实例</param>
    /// <param name="targetList">技能目标列表</param>
    public void ShifangJineng(SoldierSkillTemplate jnTemp, List<UnityEngine.Object> targetList)
    {
        // The soldier is fetched with GetComponent rather than from the cached
        // mySoldierController; a soldier that IsRealDie starts no skill.
        SoldierController soldierCtrl = this.gameObject.GetComponent<SoldierController>();
        if (soldierCtrl.IsRealDie)
        {
            return;
        }

        // Self-targeted skills create a Self trick and skip the buff notification; every other
        // target type creates an Enemy trick and notifies BuffMgr, which requires
        // mySoldierController to be assigned.
        if (jnTemp.TargetObject == TargetObjectType.ziJi)
        {
            m_arrTrickList.Add(AttackTrick.CreateTrick(this, TargetType.Self, null, jnTemp, targetList));
        }
        else
        {
            m_arrTrickList.Add(AttackTrick.CreateTrick(this, TargetType.Enemy, null, jnTemp, targetList));

            mySoldierController.BuffMgr.OnCastJiNeng(jnTemp);
        }
    }

    public void OnJinengShanghai()
    {
        
    }

	// 中断所有进行中的技能
	public void BreakAllTricks()
	{
		// Only flags the tricks; they stay in the list until TFixedUpdate finds them disposed,
		// unlike OnPostDieMessage, which also clears them at once.
		foreach (AttackTrick trick in m_arrTrickList)
        {
			trick.Break = true;
        }
	}
	
	/// <summary>
	/// Returns formatted info about Actor
	/// </summary>
	public string ActorIDString
	{
		get { 
			// For an actor ID of 5 this yields " Actor ID: [5]", and " Actor ID: [-1]" when no
			// soldier controller is set.
			string idString = " Actor ID: ["+ActorID+"]";
			return idString;
		}
	}

	/// <summary>
	/// Returns actor ID
	/// </summary>
	public int ActorID
	{
		get {
			if( mySoldierController != null )
			   return mySoldierController.ActorID;
			else
				return -1;
		}
	}

	/// <summary>
	/// Returns soldier ID
	/// </summary>
	public int SoldierID
	{
		get {
			if( mySoldierController != null )
			   return mySoldierController.ID;
			else
				return -1;
		}
	}
	
	public void ResetAll()
	{}
	
	public void ResetAll(params System.Object[] initobjs)
	{}
}
