/*
 * Base class for one use of a skill by a soldier. It holds the attacking controller, the skill
 * template, the main target, the target list and a frame counter that the per-frame Update
 * advances until the trick is disposed. CreateTrick is the only factory here, and it always
 * returns a GeneralAttackTrack. CreateJnShow builds the skill's JnShow from its show ID, or from
 * the soldier's base AttackAnimId when the skill has none, and hands it the target game objects.
 * The Break and Disposed setters act on that show, and setting Disposed to true is how a trick
 * releases it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AttackTrick
{
	public string m_strName;
	public AttackController m_attackCtrl;
	public SoldierSkillTemplate m_Jineng;
	/// <summary>
	/// Counts Update calls; zero means the first frame has not run yet, which subclasses use to
	/// trigger one-time setup.
	/// </summary>
	protected int m_Frames;	
	protected bool m_bDisposed;
	protected bool m_bBreaked;
	protected bool m_bAttacked;
	protected float m_animTime;	
	protected GameObject m_targetObj;	
	protected TargetType m_eTargetType;
	protected JnShow m_JinengShow;
	/// <summary>
	/// True only when the skill's TypeHost is putonggongji; subclasses use it to choose between the
	/// rolled hit path and the always-hit path.
	/// </summary>
	protected bool m_isPutonggongji;
	protected List<Object> m_targetList;
	
	public AttackTrick(AttackController controller, TargetType type,GameObject obj, SoldierSkillTemplate Jineng, List<Object> targetList)
	{
		m_attackCtrl = controller;
		m_Jineng = Jineng;
		m_targetObj = obj;
		m_Frames = 0;
		m_eTargetType = type;
		if(Jineng.TypeHost == GongjiType.putonggongji)
		{
			m_isPutonggongji = true;
		}
		else
		{
			m_isPutonggongji = false;
		}
		m_targetList = targetList;
	}
	public static AttackTrick CreateTrick(AttackController ctrl, TargetType type,GameObject obj, SoldierSkillTemplate Jineng, List<Object> targetList)
	{
		return new GeneralAttackTrack(ctrl, type, obj, Jineng, targetList);
	}
	/// <summary>
	/// True only when all three match: target point ziJi, target object youShanTarget and range
	/// quYu; IsDanTiYouShan differs only in requiring danTi.
	/// </summary>
	public static bool IsQunTiYouShan(SoldierSkillTemplate Jineng)
	{
		if(Jineng.TargetPoint == ShifangdianType.ziJi
			&& Jineng.TargetObject == TargetObjectType.youShanTarget
			&& Jineng.Range == JnRangeType.quYu)
		{
			return true;
		}else
		{
			return false;
		}
	}
	public static bool IsDanTiYouShan(SoldierSkillTemplate Jineng)
	{
		if(Jineng.TargetPoint == ShifangdianType.ziJi
			&& Jineng.TargetObject == TargetObjectType.youShanTarget
			&& Jineng.Range == JnRangeType.danTi)
		{
			return true;
		}else
		{
			return false;
		}
	}
	public virtual void OnDestroy()
	{
	}
	/// <summary>
	/// Coroutine that spawns the Factory prefab at index 5 on the host and parents it so it follows
	/// the host; after 1.5 seconds it detaches and destroys it.
	/// </summary>
	public IEnumerator PlayAttackEffect(Transform host)
	{
		Vector3 pos = host.transform.position;
		GameObject particle = (GameObject)GameObject.Instantiate(Factory.Instance.prefab[5], pos, Quaternion.identity);
		particle.transform.parent = host.transform;
		yield return new WaitForSeconds(1.5f);	
		particle.transform.parent = null;
		GameObject.Destroy(particle);
		
	}

	/// <summary>
	/// Once disposed, this does nothing. A target that is null or destroyed (Unity's overloaded
	/// null check) disposes the trick; otherwise the frame count grows.
	/// </summary>
	public virtual void Update(float fThinkBeilv)
	{
		if(m_bDisposed)
		{
			return;
		}
		if(null == m_targetObj)
		{
			Disposed = true;
		}
		else
		{
			++m_Frames;
		}
	}
	protected void CreateJnShow(List<Object> targetList)
	{
		TotemTools.ProfilerBeginSample("CreateJnShow");

		// An ID of zero or less means the skill has no show of its own, so the soldier's base
		// template AttackAnimId is tried next.
		int iJnshowID = m_Jineng.iShowID;
		if(iJnshowID <= 0)
		{
			SoldierBaseAttributeTemplate sbT = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(m_attackCtrl.mySoldierController.Attribute.soldier_id);
			if(sbT != null)
			{
				iJnshowID = sbT.AttackAnimId;
			}
		}

		// With no positive ID from either source the trick disposes itself, and it ends the
		// profiler sample before returning so begin and end stay paired.
		if(iJnshowID <= 0)
		{
			Disposed = true;
			TotemTools.ProfilerEndSample();
			return;
		}

		m_JinengShow = new JnShow();
		m_JinengShow.Initialize(GameConf.Conf2Instance.GetJinengShowById(iJnshowID));
		m_JinengShow.gameobject = m_attackCtrl.mySoldierController.myBodyGameObject;
		m_JinengShow.soldierController = m_attackCtrl.mySoldierController;
		m_JinengShow.TargetPosition = m_attackCtrl.mySoldierController.myBodyTransform.position;
		m_JinengShow.AttackTrick = this;

		List<GameObject> gameobjecList = new List<GameObject>();
		// Null or destroyed entries are skipped; every other entry must be a Component, or the
		// cast throws.
		foreach(Object obj in targetList)
		{
			if(obj!=null)
			{
				gameobjecList.Add(((Component)obj).gameObject);
			}
		}
		m_JinengShow.TargetObjectList = gameobjecList;
		m_JinengShow.Start();

		TotemTools.ProfilerEndSample();
	}

	/// <summary>
	/// Single-target form of the list overload above; here the one target is wrapped without a null
	/// check, so it must be a live Component.
	/// </summary>
	protected void CreateJnShow(Object targetObj)
	{
		int iJnshowID = m_Jineng.iShowID;
		if(iJnshowID <= 0)
		{
			SoldierBaseAttributeTemplate sbT = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(m_attackCtrl.mySoldierController.Attribute.soldier_id);
			if(sbT != null)
			{
				iJnshowID = sbT.AttackAnimId;
			}

			if(iJnshowID <= 0)
			{
				Disposed = true;
				return;
			}
		}

		m_JinengShow = new JnShow();
		m_JinengShow.Initialize(GameConf.Conf2Instance.GetJinengShowById(iJnshowID));
		m_JinengShow.gameobject = m_attackCtrl.mySoldierController.myBodyGameObject;
		m_JinengShow.soldierController = m_attackCtrl.mySoldierController;
		m_JinengShow.TargetPosition = m_attackCtrl.mySoldierController.myBodyTransform.position;
		m_JinengShow.AttackTrick = this;

		List<GameObject> gameobjecList = new List<GameObject>();
		gameobjecList.Add(((Component)targetObj).gameObject);
		m_JinengShow.TargetObjectList = gameobjecList;
		m_JinengShow.Start();
	}

	/// <summary>
	/// Setting true also calls BreakAllButEffect on the show if one exists; setting false only
	/// clears the flag.
	/// </summary>
	public bool Break
	{
		get
		{ 
			return m_bBreaked;
		}
		set
		{
			m_bBreaked = value;
			if(m_bBreaked && m_JinengShow != null)
			{
				m_JinengShow.BreakAllButEffect();
			}
		}
	}
	
	/// <summary>
	/// Setting true stops and destroys the show and drops the reference, so code that touches
	/// m_JinengShow afterwards must check it for null; setting false only clears the flag.
	/// </summary>
	public bool Disposed {
		get {
			return m_bDisposed;
		}
		set {
			m_bDisposed = value;
			if(value)
			{
				if(null != m_JinengShow)
				{					
					m_JinengShow.Stop();
					m_JinengShow.Destroy();
					m_JinengShow = null;
				}
			}
		}
	}
	
	/// <summary>
	/// Every attack type other than MagicAttack counts as physical, so this and IsMofashanghai
	/// always return opposite values.
	/// </summary>
	public bool IsWulishanghai()
	{		
		if(m_Jineng.attack_type != AttackType.MagicAttack)
		{
			return true;
		}
		return false;
	}

	public bool IsMofashanghai()
	{
		if(m_Jineng.attack_type == AttackType.MagicAttack)
		{
			return true;
		}
		return false;
	}
}
