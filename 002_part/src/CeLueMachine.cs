/*
 * Runs a per-soldier strategy AI. Init turns a ComplexAITemplate into sorted, mutable execute
 * entries and message handlers, and derives attack and stop distances from the skills and
 * conditions involved. Start enables the machine, and FixedUpdate ticks cooldowns and calls
 * OnThinking on a fixed period. Each think filters entries by current state, active flag, own and
 * shared cooldown, conditions and castability, collecting skill target lists in a FIFO queue that
 * ExecuteCeLue then consumes in the same order. Execution starts cooldowns and, for strategies
 * with a lasting time, fills a single lasting slot that blocks thinking until FixedUpdate expires
 * it. Messages from combat events or strategy results change state, toggle entries or force
 * execution, either at once or through a queue drained during a think.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
#region ComplexAI策略机,
// 挂上SoldierController的成员
public class CeLueMachine
{
	/// <summary>
	/// Set to true only by an atMeetEnemySotpMoving action in ExecuteCeLue, and cleared on every
	/// call to OnCeLueChangeState, including one that keeps the same state.
	/// </summary>
	public bool NeedStopMove { get; set; }	// 停止移动，各种特殊技能时，需要原地放技能时，请在策略中调用停止移动
    /// <summary>
    /// When true, CanCastJiNeng2 rejects any skill whose TypeHost is not putonggongji, so only
    /// normal attacks can produce targets.
    /// </summary>
    public bool IsOnlyCastNormalJn { get; set; } //只释放普通技能

	/// <summary>
	/// Gate for FixedUpdate. It is set by Start only when the template has a positive ID, and
	/// cleared by Stop.
	/// </summary>
	private bool m_isCanWork;
	
	private AIController m_aiController;
	private ComplexAITemplate m_ComplexAITemplate;
	/// <summary>
	/// Seconds left until the next OnThinking. Start and Stop reset it to 0, so the first
	/// FixedUpdate after Start thinks at once.
	/// </summary>
	private float m_fThinkingTimer;
	/// <summary>
	/// Current strategy state. Execute entries run only when their m_StateType matches it or is
	/// stAnyState, and it changes only through message transitions.
	/// </summary>
	private CeLueStateType m_state = CeLueStateType.stXunluo;

	/// <summary>
	/// CeLueExecuteTemplate instances built per soldier in Init and kept in CeLuePriorityComparer
	/// order. Their runtime cooldown, lasting timer and active flag are changed in place by this
	/// class.
	/// </summary>
	private ArrayList m_CeLueExecuteMap = new ArrayList();
	/// <summary>
	/// Message handlers with IDs above 100, loaded in Init. Event methods scan them by message
	/// type, and PushCeLueMessage scans them by ID.
	/// </summary>
	private ArrayList m_CeLueMessageMap = new ArrayList();
	/// <summary>
	/// Handlers waiting to be processed. OnThinking drains it, and Start and Stop clear it.
	/// </summary>
	private Queue<OnCeLueMessageItemTemplate> m_CeLueMessageQueue = new Queue<OnCeLueMessageItemTemplate>();
	
	private int m_iCanExecuteCeLueNum = 0;
	/// <summary>
	/// One timer per shared cooldown group. An entry's m_publicCDID of 1 to 3 indexes slot 0 to 2,
	/// and 0 means no shared cooldown.
	/// </summary>
	private float[] m_fShareCDTimer = new float[3];

	/// <summary>
	/// Execute entry ID to skill maxDistance, filled once in Init for enemy-targeted cast actions.
	/// OnThinking reads it to rebuild m_iMaxAttackDistance from the current candidates.
	/// </summary>
	private Dictionary<int, int> m_dicCelueToAttackDistance = new Dictionary<int, int>();
	/// <summary>
	/// Rebuilt at each think from the candidates' entries in m_dicCelueToAttackDistance, and then
	/// raised to m_iDefaultAttackDistance if that is larger.
	/// </summary>
	private int m_iMaxAttackDistance;
	/// <summary>
	/// maxDistance of the last enemy-targeted normal-attack skill found in Init. It serves as the
	/// floor for m_iMaxAttackDistance.
	/// </summary>
	private int m_iDefaultAttackDistance;

	private int m_iMeetEnemyStopDistance;//遇到敌人停止移动的距离,一般策略达不到
	private int m_iMeetEnemyPartyStopDistance;//遇到敌人群停止移动的距离   0 代表无效
	/// <summary>
	/// The larger of the two configured stop distances wins when either is positive. For example,
	/// stop 0 and party 500 give 500. With both at 0 it falls back to the attack distance from the
	/// last think.
	/// </summary>
	public int MeetEnemyStopDistance{
		get
		{
			if (m_iMeetEnemyStopDistance > 0 || m_iMeetEnemyPartyStopDistance > 0)
				return Mathf.Max(m_iMeetEnemyStopDistance,m_iMeetEnemyPartyStopDistance);
			return m_iMaxAttackDistance;
		}
	}
	public bool IsMeetEnemyPartyStop{
		get
		{
			return m_iMeetEnemyPartyStopDistance > 0;
		}
	}
	
	/// <summary>
	/// Lasting slot: the strategy, its execute entry and its success flag, filled in ExecuteCeLue
	/// and released by OnExecuteCeLueEnd. Only one can be held at a time.
	/// </summary>
	private CeLueTemplete m_currentLastingCelue;
	private CeLueExecuteTemplate m_currentLastingCelueExe;
	private bool m_isCurrentLastingCelueSuccess;
	
	public bool HasCelueExecuting
	{
		get { if(m_currentLastingCelueExe != null) return true; return false; } 
	}

	public void OnDestroy()
	{
		m_CeLueExecuteMap.Clear();
		m_CeLueMessageMap.Clear();
		m_CeLueMessageQueue.Clear();
	}
	
	/// <summary>
	/// Returns 1 only when the machine is in the queried state and a strategy has requested a stop.
	/// Otherwise it returns 0.
	/// </summary>
	public int GetInStateCanExecuteCeLueNum(CeLueStateType state)
	{
		if(m_state != state) return 0;
		if(NeedStopMove) return 1; //在某些状态，需要停止移动
		
		return 0;
	}
	
	/// <summary>
	/// Builds a copy of template and places every positive strategy and message ID from template_A,
	/// then template_B, into zero slots of the copy, keeping their order. For example, base IDs
	/// [7,0,0] with A [3,4] become [7,3,4]. It returns null when the base is null or the IDs do not
	/// fit.
	/// </summary>
	public static ComplexAITemplate ComplexAITemplateFctory(ComplexAITemplate template, ComplexAITemplate template_A, ComplexAITemplate template_B)
	{
		if(template == null) return null;
		
		ComplexAITemplate ret = new ComplexAITemplate(template);
		List<ComplexAITemplate> templateList = new List<ComplexAITemplate>();
		if(template_A != null) templateList.Add(template_A);
		if(template_B != null) templateList.Add(template_B);
		
		foreach(ComplexAITemplate caitemp in templateList)
		{
			// Next slot to search from, so each added ID lands after the previous one. The start
			// at -1 makes the first search begin at slot 0.
			int iCeLueIndex = -1;
			for(int i = 0; i < caitemp.m_CeLueExecuteID.Length; ++i)
			{
				if(caitemp.m_CeLueExecuteID[i] > 0)
				{
					int iFreeCeLue = -1;
					for(int j = iCeLueIndex; j < ret.m_CeLueExecuteID.Length; ++j)
					{
						if(j == -1) j = 0;
						if(ret.m_CeLueExecuteID[j] == 0) { iFreeCeLue = j; break; }
					}
					// When no zero slot is found from that point on, the merge gives up instead
					// of writing out of range.
					if(iFreeCeLue < 0) return null;
					iCeLueIndex = iFreeCeLue;
					ret.m_CeLueExecuteID[iCeLueIndex++] = caitemp.m_CeLueExecuteID[i];
				}
			}
			
			// Same slot-filling merge for message IDs, logging before it gives up when no zero
			// slot remains.
			int iMessageIndex = -1;
			for(int i = 0; i < caitemp.m_OnMessageID.Length; ++i)
			{
				if(caitemp.m_OnMessageID[i] > 0)
				{
					int iFreeMessage = -1;
					for(int j = iMessageIndex; j < ret.m_OnMessageID.Length; ++j)
					{
						if(j == -1) j = 0;
						if(ret.m_OnMessageID[j] == 0) { iFreeMessage = j; break; }
					}
					if(iFreeMessage < 0) { HLog.LogError("Error! ComplexAITemplateFctory! iMessageIndex < 0"); return null; }
					iMessageIndex = iFreeMessage;
					ret.m_OnMessageID[iMessageIndex++] = caitemp.m_OnMessageID[i];
				}	
			}
		}
		return ret;
	}
	
	public void Init(ComplexAITemplate template, AIController aiController)
	{
		// A falsy controller keeps the controller already set. Later code reads m_aiController
		// without checks, so the first Init needs a real one.
		if(aiController) m_aiController = aiController;
		// The template is stored as a new instance. Start reads its ID, the think timer reads its
		// m_iThinkTime, and OnExecuteOK reads its public cooldown lengths.
		m_ComplexAITemplate = new ComplexAITemplate(template);
		
		//初始化关卡执行临时表
		m_CeLueExecuteMap.Clear();
        // Zero or negative IDs mark empty slots and are skipped.
        for (int i = 0; i < template.m_CeLueExecuteID.Length; ++i)
        {
            if (template.m_CeLueExecuteID[i] > 0)
            {
                CeLueExecuteTemplate template2 = new CeLueExecuteTemplate(GameConf.Conf2Instance.GetCeLueExecuteTemplateByID(template.m_CeLueExecuteID[i]));
				if(template2 != null)
				{
                	m_CeLueExecuteMap.Add(template2);
				}
            }
        }
		
		// The sort sets the candidate order used by OnThinking, and with it which strategy runs
		// first.
		m_CeLueExecuteMap.Sort(new CeLuePriorityComparer());
		
        //初始化CeLueMessage临时表
		m_CeLueMessageMap.Clear();
        for (int i = 0; i < template.m_OnMessageID.Length; ++i)
        {
            // Only IDs above 100 are stored as handlers. IDs below 100 are macros, which
            // PushCeLueMessage processes directly and never stores.
            if (template.m_OnMessageID[i] > 100)//ID <100时为宏
            {
                m_CeLueMessageMap.Add(new OnCeLueMessageItemTemplate(GameConf.Conf2Instance.GetOnCeLueMessageItemTemplateByID(template.m_OnMessageID[i])));
            }
        }
        
        //初始化状态机
        m_state = CeLueStateType.stXunluo;
        
        m_iCanExecuteCeLueNum = 0;
        for (int i = 0; i < m_CeLueExecuteMap.Count; ++i)
        {
            CeLueExecuteTemplate celueExecuteTemp = (CeLueExecuteTemplate)m_CeLueExecuteMap[i];
                        
            // Entries whose strategy is missing from config stay in the map, but they add no
            // distances here.
            CeLueTemplete celueTemplate = GameConf.Conf2Instance.GetCeLueTemplateByID(celueExecuteTemp.m_iCeLueID);
            if (celueTemplate == null)
            {
                HLog.LogError("Cannot find Celue ID:" + celueExecuteTemp.m_iCeLueID + ", Form CeLueExecuteTemplate:" + celueExecuteTemp.m_iID);
                continue;
            }

			// Scans the actions once to derive distances, and for clones to drop entries that use
			// special skills.
			for (int j = 0; j < celueTemplate.m_CeLueActionItems.Length; ++j)
            {
				CeLueActionItem CeLueActionItem = celueTemplate.m_CeLueActionItems[j];
				switch(CeLueActionItem.m_ActionType)
				{
				case CeLueActionType.atCastJiNeng:
					int iJiNengID = CeLueActionItem.m_iActionParams[0];
					// Skill lookup order, repeated wherever a skill is cast: the soldier's first
					// skill, then its second, then the level-1 template from config, matched by
					// skill ID.
					SoldierSkillTemplate jinengTemplate = m_aiController.mySoldierController.Attribute.skill_template_1;
					if(jinengTemplate == null || jinengTemplate.skill_id != iJiNengID)
					{
						jinengTemplate = m_aiController.mySoldierController.Attribute.skill_template_2;
						if(jinengTemplate == null || jinengTemplate.skill_id != iJiNengID)
						{
							jinengTemplate = GameConf.Instance.GetSoldierSkillTemplateBySkillTypeIdAndLevel(iJiNengID, 1);
						}
					}
					if(jinengTemplate != null)
					{
						if(jinengTemplate.TargetObject == TargetObjectType.diDuiTarget
							|| jinengTemplate.TargetObject == TargetObjectType.diDuiAndZiJi)
						{
							// Only skills aimed at enemies count toward attack range.
							// Friendly-target skills leave the distances unchanged.
							m_iMaxAttackDistance = Mathf.Max(jinengTemplate.maxDistance, m_iMaxAttackDistance);
							// Dictionary.Add throws on a duplicate key. One entry ID registered
							// twice, for example by two enemy-targeted cast actions in one
							// strategy, stops Init here.
							m_dicCelueToAttackDistance.Add(celueExecuteTemp.m_iID,jinengTemplate.maxDistance);
							
							// The last normal attack found wins, because later matches overwrite
							// earlier ones.
							if (jinengTemplate.TypeHost == GongjiType.putonggongji)
								m_iDefaultAttackDistance = jinengTemplate.maxDistance;
						}
					}
					else
					{
						HLog.LogWarning("CeLueMachine Init, not find JinengTemplate for id " + iJiNengID);
					}

					if (m_aiController.mySoldierController.IsFenShen &&  jinengTemplate != null)
					{
						// For a clone, an entry with a non-normal skill is removed. The index is
						// decremented so the outer loop revisits position i, and j is pushed to
						// the end so no more actions of the removed entry are scanned.
						if(jinengTemplate.TypeHost != GongjiType.putonggongji && m_CeLueExecuteMap.Count > i && i >= 0)
						{
							//分身不执行非普通攻击攻击的技能
							m_CeLueExecuteMap.RemoveAt(i);
							i--;
							j = celueTemplate.m_CeLueActionItems.Length;
							continue;
						}
					}
					
					break;
				// Stop-moving strategies supply the stop distances. The largest parameter of each
				// range condition type is kept.
				case CeLueActionType.atMeetEnemySotpMoving:
					for(int k = 0 ; k < celueTemplate.m_CeLueExecuteConditionItems.Length ; ++k)
					{
						CeLueExecuteConditionItem conditionItem = celueTemplate.m_CeLueExecuteConditionItems[k];
						if (conditionItem.m_ExecuteConditionType == CeLueExecuteConditionType.ctInRangeEnemyMoreThan)
						{
							m_iMeetEnemyStopDistance= Mathf.Max(conditionItem.m_iParams[0] ,m_iMeetEnemyStopDistance);
						}
						else if(conditionItem.m_ExecuteConditionType == CeLueExecuteConditionType.ctInRangeEnemyPartyMoreThan)
						{
							m_iMeetEnemyPartyStopDistance = Mathf.Max(conditionItem.m_iParams[0] ,m_iMeetEnemyPartyStopDistance);
						}
					}
					
					break;
				}
			}
        }
        
		
    }

    public void Start()
    {
        // A template with ID 0 or less leaves the machine idle, so Start has no effect until Init
        // supplies a real template.
        if (m_ComplexAITemplate != null && m_ComplexAITemplate.m_iID > 0)
        {
            m_CeLueMessageQueue.Clear();
            m_isCanWork = true;
            m_fThinkingTimer = 0.0f;
        }
    }

    public void Stop()
    {
		// Pending messages are dropped, so nothing queued before Stop is processed after a later
		// Start.
		m_CeLueMessageQueue.Clear();
        m_isCanWork = false;
        m_fThinkingTimer = 0.0f;
    }

    public void PushCeLueMessage(CeLueMessage msg)
    {
        // Macro IDs are looked up in config and handled at once, bypassing the queue and
        // m_CeLueMessageMap.
        if (msg.m_iCeLueMessageID < 100) //ID <100时为宏
        {
            OnCeLueMessageItemTemplate template = GameConf.Conf2Instance.GetOnCeLueMessageItemTemplateByID(msg.m_iCeLueMessageID);
            ProcessCeLueMsg(template);
        }
        else
        {
            // Every stored handler with a matching ID is queued, so handlers sharing an ID are all
            // processed. An ID with no match is ignored.
            foreach (OnCeLueMessageItemTemplate onCeLueMsgTemp in m_CeLueMessageMap)
            {
                if (onCeLueMsgTemp.m_iID == msg.m_iCeLueMessageID) m_CeLueMessageQueue.Enqueue(onCeLueMsgTemp);
            }
        }
    }

	/// <summary>
	/// Processes the handler at once when asked and returns ProcessCeLueMsg's result. Otherwise it
	/// queues the handler and returns false, and a null handler is dropped.
	/// </summary>
	bool PushCeLueMessage(OnCeLueMessageItemTemplate inTemp, bool processRightNow)
	{
		if(inTemp != null && processRightNow)
		{
			return ProcessCeLueMsg(inTemp);
		}
		else
		{
			PushCeLueMessage(inTemp);
		}
		return false;
	}

	void PushCeLueMessage(OnCeLueMessageItemTemplate inTemp)
	{
		if(inTemp != null){
			m_CeLueMessageQueue.Enqueue(inTemp);
		}
	}
	
    /// <summary>
    /// One fixed step: count down the lasting strategy, entry cooldowns and shared cooldowns, then
    /// think when the think timer runs out, and while in stBeiJi add fight time to the soldier's
    /// statistics.
    /// </summary>
    public void FixedUpdate(float deltaTime)
    {
		if(!m_isCanWork) return;
		if(HasCelueExecuting)
		{
			// The lasting timer ends the strategy on the first tick that finds it at or below
			// Epsilon. A 0.5 s lasting time with 0.02 s steps takes 25 ticks to count down and
			// ends on the tick after that.
			if(m_currentLastingCelueExe.m_fRunTimeStartLastTimer > TMath.Epsilon)
			{
				m_currentLastingCelueExe.m_fRunTimeStartLastTimer -= deltaTime;
			}
			else{
				m_currentLastingCelueExe.m_fRunTimeStartLastTimer = 0.0f;
				OnExecuteCeLueEnd(m_currentLastingCelue, m_currentLastingCelueExe, m_isCurrentLastingCelueSuccess);					
			}
		}
		
		// 模板和策略的时间计数，冷却
		foreach (CeLueExecuteTemplate ceLueExecuteTemplate in m_CeLueExecuteMap)
        {
			// Cooldowns are clamped to 0 once spent, so OnThinking's check below Epsilon passes.
			if(ceLueExecuteTemplate.m_fRunTimeCDTimer > TMath.Epsilon)
			{
				ceLueExecuteTemplate.m_fRunTimeCDTimer -= deltaTime;
			}
			else
			{
				ceLueExecuteTemplate.m_fRunTimeCDTimer = 0.0f;
			}
		}

		// Spent shared cooldowns are left alone. One that ends slightly negative still reads as
		// ready, because the checks compare against Epsilon.
		for(int i = 0; i < 3; ++i)
		{
			if(m_fShareCDTimer[i] < TMath.Epsilon)
				continue;
			m_fShareCDTimer[i] -= deltaTime;
		}
		
		// 决策计时器
        m_fThinkingTimer -= deltaTime;
        if (m_fThinkingTimer < TMath.Epsilon)
        {
            // m_iThinkTime is in milliseconds, so 200 gives a think every 0.2 s. The timer
            // restarts before OnThinking runs.
            m_fThinkingTimer = m_ComplexAITemplate.m_iThinkTime / 1000.0f;
            OnThinking();
        }

        if (m_state == CeLueStateType.stBeiJi)
        {
            SoldierStatisticItem statisticItem = GameController.Instance.GetSoldierStatistics(SoldierID);
            if (statisticItem != null)
            {
                // Adds the global fixed step rather than deltaTime.
                statisticItem.m_fFightTime += GlobalDef.UerFixedDeltaTime;
            }

        }
    }
    
    public void FixedLateUpdate(float deltaTime)
    {
    }

    /// <summary>
    /// All conditions must pass, and an empty condition list passes. A null strategy fails.
    /// </summary>
    public bool IsCelueExecuteConditionOK(CeLueTemplete celueTemplate)
    {
		if(celueTemplate == null) return false;

		for(int i = 0; i < celueTemplate.m_CeLueExecuteConditionItems.Length; ++i)
		{
			CeLueExecuteConditionItem conditionItem = celueTemplate.m_CeLueExecuteConditionItems[i];
			if (IsExecuteConditionOK(conditionItem) == false)
            {
                return false;
            }
		}
		
        return true;
    }


    private int lastThinkTime = -1;
    public void OnThinking()
    {
        bool bExecute = false;

        lastThinkTime = NetEventManager.Instance.curTime;

		// While a lasting strategy holds the slot, no candidates are chosen and queued messages
		// are not drained.
		if(HasCelueExecuting)
		{
			return;
		}
		
		// Reset so the attack distance reflects only the strategies that are ready in this think.
		m_iMaxAttackDistance = 0;
		
        ArrayList CeLuesCanBeExecute = new ArrayList();
		foreach (CeLueExecuteTemplate ceLueExecuteTemplate in m_CeLueExecuteMap)
        {
			// Candidates must match the current state or be stAnyState, be active, have their own
			// cooldown spent, and have a spent shared cooldown if they belong to a group.
			if(m_state == ceLueExecuteTemplate.m_StateType || ceLueExecuteTemplate.m_StateType == CeLueStateType.stAnyState)
			{
				if(ceLueExecuteTemplate.m_iActive > 0 && ceLueExecuteTemplate.m_fRunTimeCDTimer < TMath.Epsilon)
				{
					//冷却好了且激活,可执行
					if(ceLueExecuteTemplate.m_publicCDID > 0 && m_fShareCDTimer[ceLueExecuteTemplate.m_publicCDID - 1] > TMath.Epsilon)
					{
						//处在公共冷却中,不可执行
                		continue;
					}

					CeLuesCanBeExecute.Add(ceLueExecuteTemplate);
					
                    int iTempMaxDistance = 0;
                    // Strategies without an enemy-targeted skill have no entry and leave the
                    // distance unchanged.
                    if (m_dicCelueToAttackDistance.TryGetValue(ceLueExecuteTemplate.m_iID, out iTempMaxDistance))
                    {
                        m_iMaxAttackDistance = Mathf.Max(iTempMaxDistance, m_iMaxAttackDistance);
                    }
				}
			}
		}

		// For example, candidates reaching 200 with a normal attack of 300 give 300.
		if (m_iDefaultAttackDistance > 0 && m_iDefaultAttackDistance > m_iMaxAttackDistance)
		{
			m_iMaxAttackDistance = m_iDefaultAttackDistance;
		}
		
		// One target list is enqueued for each cast action that finds targets, in the order
		// checked, and ExecuteCeLue dequeues one list per cast action in the same order.
		Queue<List<UnityEngine.Object>> targetsQueue = new Queue<List<UnityEngine.Object>>(); //队列比链表好使,已兼容(队列一组,链表一组),仅替换类型即可

        if (CeLuesCanBeExecute.Count > 0)
        {
            {
                // Priority of the last candidate kept. Any later candidate with a lower
                // m_iPriority is dropped, so after keeping priority 5, a 3 is removed and another
                // 5 is still evaluated.
                int preCeLuePriority = -1;
                for (int i = 0; i < CeLuesCanBeExecute.Count; )
                {
                    CeLueExecuteTemplate ceLueExecuteTemplate = (CeLueExecuteTemplate)CeLuesCanBeExecute[i];
                    if(preCeLuePriority > ceLueExecuteTemplate.m_iPriority)
                    {
                        //只执行最高优先级的策略
                        CeLuesCanBeExecute.RemoveAt(i); 
						continue;
                    }
                    // The list is edited in place. On removal i stays put, because the next
                    // candidate slides into position i.
                    CeLueTemplete celueTemplate = GameConf.Conf2Instance.GetCeLueTemplateByID(ceLueExecuteTemplate.m_iCeLueID);
                    if (IsCelueExecuteConditionOK(celueTemplate) == false)
                    {
                        CeLuesCanBeExecute.RemoveAt(i); 
						continue;
                    }
                    else
                    {
                        bool canExecuteCeLue = false;
						// A candidate is kept if any cast action finds targets or any other known
						// action is present. An action of type atUnkown never keeps it.
						for (int j = 0; j < celueTemplate.m_CeLueActionItems.Length; ++j)
            			{
		                    CeLueActionItem ceLueActionItem = celueTemplate.m_CeLueActionItems[j];
							if(ceLueActionItem.m_ActionType != CeLueActionType.atUnkown)
							{
								if(ceLueActionItem.m_ActionType == CeLueActionType.atCastJiNeng)
								{
									int iJiNengID = ceLueActionItem.m_iActionParams[0];
									SoldierSkillTemplate jinengTemplate = m_aiController.mySoldierController.Attribute.skill_template_1;
									if(jinengTemplate == null || jinengTemplate.skill_id != iJiNengID)
									{
										jinengTemplate = m_aiController.mySoldierController.Attribute.skill_template_2;
										if(jinengTemplate == null || jinengTemplate.skill_id != iJiNengID)
										{
											jinengTemplate = GameConf.Instance.GetSoldierSkillTemplateBySkillTypeIdAndLevel(iJiNengID, 1);
										}
									}
									
									// A successful check also enqueues that action's target list
									// for ExecuteCeLue.
									if(CanCastJiNeng2(ceLueActionItem, jinengTemplate, ref targetsQueue))//不再支持等待CD
									{
										canExecuteCeLue = true;
									}
									else{
										canExecuteCeLue |= bExecute;
									}
								}
								else
								{
									canExecuteCeLue = true;
								}
							}
						}

                        if (canExecuteCeLue == false)
                        {
                            CeLuesCanBeExecute.RemoveAt(i); 
							continue;
                        }
						
                        // Only kept candidates set the priority floor for the candidates after
                        // them.
                        preCeLuePriority = ceLueExecuteTemplate.m_iPriority;
                        i++;
                    }
                }

				if(CeLuesCanBeExecute.Count > 0)
				{
			            // 遍历后,检查是否执行成功
		            foreach (CeLueExecuteTemplate ceLueExecuteTemplate in CeLuesCanBeExecute)
		            {
	                    CeLueTemplete celueTemplate = GameConf.Conf2Instance.GetCeLueTemplateByID(ceLueExecuteTemplate.m_iCeLueID);
                        // ExecuteCeLue returns false only when blocked by a shared cooldown or a
                        // lasting strategy, so normally the first surviving candidate runs and the
                        // loop stops.
                        if (ExecuteCeLue(celueTemplate, ceLueExecuteTemplate, ref targetsQueue, false))
                        {
                            break;
                        }
		            }
				}
            }


			// The queue is drained inside the candidate branch, so a think with no ready
			// candidates leaves messages queued. Handlers queued while draining, such as result
			// messages, are processed in the same loop.
			while(m_CeLueMessageQueue.Count > 0)
			{
				OnCeLueMessageItemTemplate message = m_CeLueMessageQueue.Dequeue();
				ProcessCeLueMsg(message);
			}
		}
    }
    
    /// <summary>
    /// Returns true only when the condition holds. Every threshold is strictly greater or strictly
    /// less, and types not listed here return false.
    /// </summary>
    public bool IsExecuteConditionOK(CeLueExecuteConditionItem conditionItem)
    {
        switch (conditionItem.m_ExecuteConditionType)
        {
            case CeLueExecuteConditionType.ctBloodLessThan:
                {
                    // m_iParams[0] is a percentage. With 30, an HP of 250 out of 1000 gives 0.25,
                    // which is below 0.3 and passes, while exactly 0.3 fails.
                    float percent = conditionItem.m_iParams[0] / 100.0f;
                    SoldierController _mySC = m_aiController.mySoldierController;
                    if (_mySC.HP / (float)_mySC.MaxHP < percent)
                    {
                        return true;
                    }
                }
                break;
            case CeLueExecuteConditionType.ctInRangeEnemyMoreThan:
                {
                    GirdManager gridMgr = GirdManager.Mgr;
                    // The range is stored in hundredths. For example, 350 becomes 3.5 and 2 in
                    // m_iParams[1] requires at least 3 enemies.
                    float range = conditionItem.m_iParams[0] / 100.0f;
                    int iMinCount = conditionItem.m_iParams[1];
                    EyeController eyeController = m_aiController.myEyeController;

                    int iReturnCount = eyeController.GetInRangeEnemyCount(range);
                    if (iReturnCount > iMinCount)
                    {
                        return true;
                    }
                }
                break;
			case CeLueExecuteConditionType.ctInRangeEnemyPartyMoreThan:
			{
					GirdManager gridMgr = GirdManager.Mgr;
	                float range = conditionItem.m_iParams[0] / 100.0f;
					int iMinCount = conditionItem.m_iParams[1];
					EyeController eyeController = m_aiController.myEyeController;

					int iReturnCount = eyeController.GetInRangeEnemyPartyCount(range);
					if(iReturnCount > iMinCount){
						return true;
					}
				}
				break;
            case CeLueExecuteConditionType.ctInRangeFriendIDMoreThan:
            {
                GirdManager gridMgr = GirdManager.Mgr;
                int iMinCount = conditionItem.m_iParams[2];
                EyeController eyeController = m_aiController.myEyeController;
                // m_iParams holds the range, the ID filter and the minimum count, and the count
                // must be strictly exceeded.
                List <UnityEngine.Object> friendList = eyeController.GetOurObjectListByID(false, conditionItem.m_iParams[1], 100, JnAttackModelType.yuanXing, new int[]{conditionItem.m_iParams[0]});

				if(friendList.Count > iMinCount){
						return true;
					}
                break;
            }

            case CeLueExecuteConditionType.ctInRangeFriendMoreThan:
            {
				// This range is passed as stored, without dividing by 100 as the enemy checks do.
				int range = conditionItem.m_iParams[0];
				int iMinCount = conditionItem.m_iParams[1];
				EyeController eyeController = m_aiController.myEyeController;
				List <UnityEngine.Object> friendList = eyeController.GetOurObjectList(false, JnAttackModelType.yuanXing, new int[]{range});

				if(friendList.Count > iMinCount){
					return true;
				}
                break;
            }

	        case CeLueExecuteConditionType.ctInRangeAttackTypeEnemyPartyMoreThan:
	        {
				float range = conditionItem.m_iParams[0] / 100.0f;
				int iMinCount = conditionItem.m_iParams[1];
				// m_iParams[2] is cast straight to AttackType.
				AttackType attackType = (AttackType)conditionItem.m_iParams[2];
				EyeController eyeController = m_aiController.myEyeController;
				int iReturnCount = eyeController.GetInRangeEnemyAttackTypeCount(range, attackType);

				if (iReturnCount > iMinCount){
					return true;
				}
				break;
	        }
		
	        // A condition of type ctUnknown always passes.
	        case CeLueExecuteConditionType.ctUnknown:
	        {
	            return true;
	        }
        }
        return false;
    }


    // whatever, 1.update Target Object 2.update Target Points.
    public bool CanCastJiNeng2(CeLueActionItem actionItem, SoldierSkillTemplate jinengTemp, ref Queue<List<UnityEngine.Object>> targetsQueue)
	{
        // Decides whether the skill in actionItem has targets now. It enqueues the target list and
        // returns true only when the list is non-empty.
        if (jinengTemp == null)
        {
            HLog.LogWarning("CeLueMachine CanCastJiNeng2, jinengTempalte is null ");
            return false;
        }

        //只释放普通技能
        if (IsOnlyCastNormalJn && jinengTemp.TypeHost != GongjiType.putonggongji)
            return false;

		// Collects targets for the selection type below. It stays empty when the skill's target
		// kind does not fit that type.
		List<UnityEngine.Object> tarObjList = new List<UnityEngine.Object>();

        // Rolls the skill's random cast chance, and a failed roll blocks the cast.
        if (jinengTemp.CanCastInRandom(ActorIDString) == false)
        {
            return false;
        }
        GirdManager gridMgr = GirdManager.Mgr;
        int iDistance = jinengTemp.maxDistance;
        // Skill distances are in hundredths of a cell. For example, maxDistance 300 with a cell
        // width of 1 gives a maxDis of 3.
        float maxDis = iDistance * gridMgr.cellWidth / 100.0f;
		int iMinDistance = jinengTemp.minDistance;
        float minDis =  gridMgr.cellWidth * iMinDistance / 100.0f;

		float tmpDis = 0f;
		
		EyeController eyeController = m_aiController.myEyeController;
		SeekPathController seekPathController = m_aiController.mySeekPathController;

        GameObject enemyGameObj;
        UnityEngine.Object _o = null;
		// Each case checks the skill's target kind where it applies, then picks targets by the
		// selection type and the skill's range, single or area.
		switch(actionItem.m_ActionTargetSlectType)
		{
		case CeLueActionTargetSelectType.atstSelf:
			
			// Self is always a target, as long as the checks above passed.
			_o = m_aiController.mySoldierController;
            tarObjList.Add(_o);
			break;

		case CeLueActionTargetSelectType.atstSelfConditionEnemy:
			
			// Targets self, but only when the locked enemy is a soldier inside the skill's
			// distance band. A minDis of 0 means there is no minimum.
			bool valid = false;
			enemyGameObj = m_aiController.getCurrentLockedEnemy();
			if(enemyGameObj == null)
			{
			}
			else if(!enemyGameObj.tag.Contains("HeaderQuarter"))
			{
				SoldierController sc = enemyGameObj.GetComponent<SoldierController>();
				
				// Eye distance in cells is scaled by cell width. For example, 2 cells gives 2,
				// which is within a maxDis of 3.
				tmpDis = eyeController.Distance(sc) * gridMgr.cellWidth;
				if(tmpDis < maxDis)
                {
					if (minDis < TMath.Epsilon || tmpDis > minDis)
                        valid = true;
                }
			}
			
			if(valid)
			{
				_o = m_aiController.mySoldierController;
                tarObjList.Clear();
                tarObjList.Add(_o);
			}
			break;


		case CeLueActionTargetSelectType.atstEnemyHQ:
			// Only enemy-targeted skills may target the headquarters, and only when the locked
			// enemy is the headquarters.
			if(jinengTemp.TargetObject != TargetObjectType.diDuiTarget && jinengTemp.TargetObject != TargetObjectType.diDuiAndZiJi)
				break;
			enemyGameObj = m_aiController.getCurrentLockedEnemy();
			
			if(enemyGameObj == null)
			{
				break;
			}
			else if(enemyGameObj.tag.Contains("HeaderQuarter"))
			{
				HeadquarterController hqc = (HeadquarterController)enemyGameObj.GetComponent(typeof(HeadquarterController));
				_o = hqc;
				tmpDis = eyeController.Distance(hqc.CurrentCrossLineX, hqc.CurrentCrossLineZ, hqc.width / 2) * gridMgr.cellWidth;
				if(tmpDis < maxDis)
                {
                    if (minDis < TMath.Epsilon || tmpDis > minDis)
                        tarObjList.Add(_o);
                }
			}
			
			// Area skills add the objects around the headquarters, but only after the headquarters
			// itself qualified.
			if(tarObjList.Count > 0 && jinengTemp.Range == JnRangeType.quYu)
			{
                tarObjList.AddRange( eyeController.GetTargetObjectList(false, JnAttackModelType.yuanXing, new int[] { jinengTemp.AMParams }));
			}

			break;

		// The locked enemy may be the headquarters, which is handled as in the case above, or a
		// soldier, which is targeted alone or with the enemies around it depending on the skill's
		// range.
		case CeLueActionTargetSelectType.atstInRangeEnemy:
			if(jinengTemp.TargetObject != TargetObjectType.diDuiTarget && jinengTemp.TargetObject != TargetObjectType.diDuiAndZiJi)
				break;
			enemyGameObj = m_aiController.getCurrentLockedEnemy();
			if(enemyGameObj == null){
			}
			else if(enemyGameObj.tag.Contains("HeaderQuarter"))
			{
				HeadquarterController hqc = (HeadquarterController)enemyGameObj.GetComponent(typeof(HeadquarterController));
				_o = hqc;
				tmpDis = eyeController.Distance(hqc.CurrentCrossLineX, hqc.CurrentCrossLineZ, hqc.width / 2) * gridMgr.cellWidth;
				if (tmpDis < maxDis)
                {
                    if (minDis < TMath.Epsilon || tmpDis > minDis)
                        tarObjList.Add(_o);
                }
                if (tarObjList.Count > 0 && jinengTemp.Range == JnRangeType.quYu)
				{
                    tarObjList.AddRange(eyeController.GetTargetObjectList(false, JnAttackModelType.yuanXing, new int[] { jinengTemp.AMParams }));						
				}
			}
			else
			{
				bool validForNonHQ = false;
				SoldierController sc = enemyGameObj.GetComponent<SoldierController>();
				_o = sc;
				tmpDis = eyeController.Distance(sc) * gridMgr.cellWidth;
				if(tmpDis < maxDis)
                {
					if (minDis < TMath.Epsilon || tmpDis > minDis)
                        validForNonHQ = true;
                }
			
				if(jinengTemp.Range == JnRangeType.quYu && validForNonHQ)
				{
                    tarObjList.AddRange( eyeController.GetTargetObjectList(true, JnAttackModelType.yuanXing, new int[] { jinengTemp.AMParams }));
				}
				else if(jinengTemp.Range == JnRangeType.danTi && validForNonHQ)
				{
                    tarObjList.Add(_o);
				}	
			}
			break;
		// Friendly skills choose all allies in the area for area range, or the nearest ally for
		// single range.
		case CeLueActionTargetSelectType.atstInRangeFriend:
			if(jinengTemp.TargetObject != TargetObjectType.youShanTarget)
				break;

			if(jinengTemp.Range == JnRangeType.quYu)
			{
                tarObjList.AddRange(eyeController.GetOurObjectList(false, JnAttackModelType.yuanXing, new int[] { jinengTemp.AMParams }));
			}
			else if(jinengTemp.Range == JnRangeType.danTi)
			{
				_o = eyeController.GetNearsetOurObject();
				if(_o != null)
                    tarObjList.Add(_o);
			}
			break;

		// Selects allies with blood below m_iActionTargetSlectParams[1], either all in the area or
		// the nearest within the skill's max distance.
		case CeLueActionTargetSelectType.atstInRangeFriendBloodLessThan:
			if(jinengTemp.Range == JnRangeType.quYu)
			{
                tarObjList.AddRange(eyeController.GetOurObjectBloodLessThanList(false, actionItem.m_iActionTargetSlectParams[1],
                JnAttackModelType.yuanXing, new int[]{jinengTemp.AMParams}));
			}
			else if(jinengTemp.Range == JnRangeType.danTi)
			{
				_o = eyeController.GetNearsetOurObjectInDis(jinengTemp.maxDistance, 0, actionItem.m_iActionTargetSlectParams[1]);
				if(_o != null)
                    tarObjList.Add(_o);
			}

			break;
		case CeLueActionTargetSelectType.atstInRangeFriendBloodLessThanHasID:
			if(jinengTemp.Range == JnRangeType.quYu)
			{
                tarObjList.AddRange( eyeController.GetOurObjectListByID(false, actionItem.m_iActionTargetSlectParams[2],
                    actionItem.m_iActionTargetSlectParams[1], JnAttackModelType.yuanXing, new int[] { jinengTemp.AMParams }));
			}
			else if(jinengTemp.Range == JnRangeType.danTi)
			{
				_o = eyeController.GetNearsetOurObjectInDis(jinengTemp.maxDistance, actionItem.m_iActionTargetSlectParams[2], actionItem.m_iActionTargetSlectParams[1]);
				if(_o != null)
                    tarObjList.Add(_o);
			}
				
			break;
		// Targets the ranged enemy only when it is alive and GetValidPosition gives a point with
		// both coordinates positive.
		case CeLueActionTargetSelectType.atstyuanchengEnemy:
		SoldierController YuanChengEnemySC = m_aiController.mySoldierController.YuanChengEnemySC;
			if(YuanChengEnemySC != null && !YuanChengEnemySC.IsDie)
			{
				Point point = YuanChengEnemySC.GetValidPosition(m_aiController.mySoldierController.Attribute.width_body / 2,
				0);						
				if(point.x > 0 && point.y > 0)
				{
					tarObjList.Add(YuanChengEnemySC);
				}
			}
			break;
		}
		
        if (tarObjList.Count > 0)
        {
            targetsQueue.Enqueue(tarObjList);
            return true;
        }
		
        return false;
    }

	/// <summary>
	/// Runs every action of the strategy, then, unless forced, starts cooldowns and either holds
	/// the lasting slot or ends the strategy at once. It returns false only when the shared
	/// cooldown or a running lasting strategy blocks an unforced call.
	/// </summary>
	public bool ExecuteCeLue(CeLueTemplete celueTemplate,CeLueExecuteTemplate exeTemp, ref Queue<List<UnityEngine.Object>> targetsQueue, bool isForce)
	{
		// Success flag. Only a failed search clears it, and it controls the shared cooldown and
		// the result messages.
		bool panDuan  = true;

		//检查公共冷却
		if(isForce == false && exeTemp.m_publicCDID > 0)
		{
			// Forced runs skip both this shared cooldown check and the lasting-slot check below.
			if(m_fShareCDTimer[exeTemp.m_publicCDID - 1] > TMath.Epsilon)
				return false;
		}		
		
		//执行ceLueTemplate
		if(isForce == false && HasCelueExecuting)
		{
			//正在执行策略,且非强制
			return false;
		}
		
		for (int i = 0; i < celueTemplate.m_CeLueActionItems.Length; ++i)
        {
            CeLueActionItem ceLueActionItem = celueTemplate.m_CeLueActionItems[i];
            switch (ceLueActionItem.m_ActionType)
            {

                case CeLueActionType.atSeaching:
                    {
                        switch (ceLueActionItem.m_ActionTargetSlectType)
                        {
                            // A failed lock marks the strategy as not successful, but the
                            // remaining actions still run.
                            case CeLueActionTargetSelectType.atstNearestEnemy:
                                EyeController eyeController = m_aiController.GetEyeController();
                                GameObject enemyLocked = eyeController.TryLockEnemy();
                                if (enemyLocked != null)
                                {
                                    m_aiController.LockEnemySuccess();
                                }
                                else
                                {
                                    panDuan = false;
                                }
                                break;

                            case CeLueActionTargetSelectType.atstEnemyHQ:
                                EyeController eyeController2 = m_aiController.GetEyeController();
                                GameObject enemyHQLocked = eyeController2.TryLockEnemyHQ();
                                if (enemyHQLocked != null)
                                {
                                    m_aiController.LockEnemyHQSuccess();
                                }
                                else
                                {
                                    panDuan = false;
                                }
                                break;
                        }
                    }
                    break;
                case CeLueActionType.atCastJiNeng:
                    {
                        // Same skill lookup as in Init and OnThinking, so the skill cast matches
                        // the one whose targets were queued.
                        int iJiNengID = ceLueActionItem.m_iActionParams[0];
                        SoldierSkillTemplate jinengTemplate = m_aiController.mySoldierController.Attribute.skill_template_1;
                        if (jinengTemplate == null || jinengTemplate.skill_id != iJiNengID)
                        {
                            jinengTemplate = m_aiController.mySoldierController.Attribute.skill_template_2;
                            if (jinengTemplate == null || jinengTemplate.skill_id != iJiNengID)
                            {
                                jinengTemplate = GameConf.Instance.GetSoldierSkillTemplateBySkillTypeIdAndLevel(iJiNengID, 1);
                            }
                        }

                        SoldierController _mySC = m_aiController.mySoldierController;
                        EyeController eyeController = m_aiController.myEyeController;
                        SeekPathController seekPathController = m_aiController.mySeekPathController;

                        List<UnityEngine.Object> tarObjList = null;
                        if (targetsQueue.Count > 0)
                        {
                            tarObjList = targetsQueue.Dequeue();
                        }
                        // A cast action without a queued target list is skipped through the
                        // continue, which moves on to the next action.
                        if (tarObjList == null || tarObjList.Count == 0)
                        {
                            continue;
                        }

                        AttackController attackController = m_aiController.myAttackController;
                        if (attackController)
                        {
                            // The usage statistic counts only casts made while an AttackController
                            // is present.
                            attackController.ShifangJineng(jinengTemplate, tarObjList);
                            SoldierSkillStatisticItem statisticItem = GameController.Instance.GetSoldierSkillStatistics(_mySC.ID, iJiNengID);
                            statisticItem.m_iUsingTimes++;
                        }
                        // The move path is cleared after a cast, even when no AttackController
                        // exists.
                        seekPathController.ClearMovePath();
                    }

                    break;
                // Raises NeedStopMove, which stays set until the next state change.
                case CeLueActionType.atMeetEnemySotpMoving:
                    {
                        NeedStopMove = true;
                    }

                    break;
            }
        }

		// Forced executions start no cooldowns and take no lasting slot, and OnExecuteCeLueEnd is
		// not called for them, so they send no result messages.
		if(isForce == false) //强制执行不走下面流程
		{
			// The entry's own cooldown always starts, even when a search failed.
			OnExecuteOK(celueTemplate, exeTemp, panDuan);
			// m_CelueStartLastTime is in milliseconds. While the slot is held, OnThinking does
			// nothing, and FixedUpdate ends the strategy when the timer runs out.
			if(celueTemplate.m_CelueStartLastTime > 0)
			{
				//需要执行较长的时间的,存入临时数据
				if(HasCelueExecuting)
				{
					HLog.LogError("Attention! Two celueTemplate executing at the same time!");
				}
				else
				{
					m_currentLastingCelue = celueTemplate;
					m_currentLastingCelueExe = exeTemp;
					m_isCurrentLastingCelueSuccess = panDuan;
					// For example, 1500 ms gives a 1.5 s lasting timer.
					m_currentLastingCelueExe.m_fRunTimeStartLastTimer = celueTemplate.m_CelueStartLastTime / 1000.0f;
				}
			}
			else
			{
				OnExecuteCeLueEnd(celueTemplate, exeTemp, panDuan);
			}
        }
        return true;
    }

    public void OnExecuteOK(CeLueTemplete ceLueTemplate, CeLueExecuteTemplate exeTemp, bool isSuccess)
    {
		//开始冷却
        exeTemp.m_fRunTimeCDTimer = exeTemp.m_iCD / 1000.0f;
		// The own cooldown is in milliseconds, so 3000 gives 3 s. The shared group timer starts
		// only on success, with its length taken from the template's m_iPublicCDs for that group.
		if(isSuccess && exeTemp.m_publicCDID > 0)
		{
			//设置CDPublic
			m_fShareCDTimer[exeTemp.m_publicCDID - 1] = m_ComplexAITemplate.m_iPublicCDs[exeTemp.m_publicCDID-1] / 1000.0f;
		}
		
    }

    /// <summary>
    /// The lasting slot is always freed. On success, every execute-result message tied to this
    /// strategy's ID is queued for the next think.
    /// </summary>
    public void OnExecuteCeLueEnd(CeLueTemplete ceLueTemplate, CeLueExecuteTemplate exeTemp, bool isSuccess)
    {
		// The lasting timer is zeroed whether the strategy ended by timeout or at once.
		exeTemp.m_fRunTimeStartLastTimer = 0.0f;
		if(ceLueTemplate.m_CelueStartLastTime > 0)
		{
			m_currentLastingCelue = null;
			m_currentLastingCelueExe = null;
			m_isCurrentLastingCelueSuccess = false;
		}
		if (isSuccess)
		{
			foreach (OnCeLueMessageItemTemplate onCeLueMsgTemp in m_CeLueMessageMap)
            {
                if (onCeLueMsgTemp.m_MessageType == CeLueMessageType.mtExecuteCeLue)
                {
                    if (onCeLueMsgTemp.m_iMeaaageParam == ceLueTemplate.m_iID) //策略执行的结果 消息选策略执行
                    	PushCeLueMessage(onCeLueMsgTemp);
				}
            }
		}
    }

	/// <summary>
	/// Enters state to. NeedStopMove is always cleared, but active flags return to their defaults
	/// only on a real change, so a transition into the current state keeps flags set by messages.
	/// </summary>
	void OnCeLueChangeState(CeLueStateType from, CeLueStateType to)
	{
		m_state = to;
		m_iCanExecuteCeLueNum = 0;
        NeedStopMove = false;
		if(from != to) //状态转换时,重置临时数据
		{
			foreach (CeLueExecuteTemplate cxecuteTemp in m_CeLueExecuteMap)
        	{
				cxecuteTemp.m_iActive = cxecuteTemp.m_iDefaultActive;
			}
		}
	}
	
    /// <summary>
    /// Returns false only when an mctInState condition does not match the current state, and
    /// nothing is changed in that case. Otherwise it applies the transition and the control items,
    /// then returns true.
    /// </summary>
    public bool ProcessCeLueMsg(OnCeLueMessageItemTemplate msgTemplate)
    {
		//1.消息接受条件检查
		foreach (CeLueMessageResponseCondition condition in msgTemplate.m_ResponseConditions)
        {
			switch(condition.m_ConditionType)
			{
			// Condition types not listed here are ignored and do not block the message.
			case CeLueMessageConditionType.mctInState:
				if(m_state != (CeLueStateType)condition.m_Params[0])
				{
					return false;
				}
				break;
			}
		}
		
		//2.状态转换
		if(msgTemplate.m_transitionStateType != CeLueStateType.stUnkown)
		{
			// The transition happens before the control items. A forced execution below therefore
			// sees the new state and the default active flags.
			OnCeLueChangeState(m_state,msgTemplate.m_transitionStateType);
		}
		
		//3.控制策略或策略模板
        foreach (MessageControlItem messageCtrl in msgTemplate.m_MessageControlItems)
        {
			// Each positive target ID is resolved to the first execute entry using that strategy.
			// IDs that map to no entry are skipped.
			if(messageCtrl.m_MessageControlType != CeLueMessageContolType.mctUnkown)
			{
				foreach(int celueTemplateID in messageCtrl.m_iTargetCeLueIDs)
				{
					if(celueTemplateID > 0)
					{
						CeLueExecuteTemplate celueExecuteTemplate = GetCeLueExecuteByCeLueID(celueTemplateID);
						if(celueExecuteTemplate == null) continue;
						if(messageCtrl.m_MessageControlType == CeLueMessageContolType.mctDeactiveCeLue)
						{
							celueExecuteTemplate.m_iActive = 0;
						}
						else if(messageCtrl.m_MessageControlType == CeLueMessageContolType.mctActiveCeLue)
						{
							celueExecuteTemplate.m_iActive = 1;
							HLog.Log("****************ActiveCeLue: " + celueExecuteTemplate.m_strDescription);
						}
						else if(messageCtrl.m_MessageControlType == CeLueMessageContolType.mctExecuteCelue)//立即执行策略
						{
							// Immediate execution checks conditions and targets the same way as
							// OnThinking, but ignores state, the active flag and cooldowns.
							CeLueTemplete tmpCeLueTemplate = GameConf.Conf2Instance.GetCeLueTemplateByID(celueExecuteTemplate.m_iCeLueID);
					
							if(IsCelueExecuteConditionOK(tmpCeLueTemplate))
							{
								bool canExecuteCeLue = false;
								// A fresh queue per strategy, so the target lists found here are
								// the ones ExecuteCeLue consumes.
								Queue<List<UnityEngine.Object>> targetsQueue = new Queue<List<UnityEngine.Object>>();
								for (int j = 0; j < tmpCeLueTemplate.m_CeLueActionItems.Length; ++j)
					            {
					                CeLueActionItem ceLueActionItem = tmpCeLueTemplate.m_CeLueActionItems[j];
									if(ceLueActionItem.m_ActionType != CeLueActionType.atUnkown)
									{
										if(ceLueActionItem.m_ActionType == CeLueActionType.atCastJiNeng)
										{
											int iJiNengID = ceLueActionItem.m_iActionParams[0];
											SoldierSkillTemplate jinengTemplate = m_aiController.mySoldierController.Attribute.skill_template_1;
											if(jinengTemplate == null || jinengTemplate.skill_id != iJiNengID)
											{
												jinengTemplate = m_aiController.mySoldierController.Attribute.skill_template_2;
												if(jinengTemplate == null || jinengTemplate.skill_id != iJiNengID)
												{
													jinengTemplate = GameConf.Instance.GetSoldierSkillTemplateBySkillTypeIdAndLevel(iJiNengID, 1);
												}
											}
											if(CanCastJiNeng2(ceLueActionItem, jinengTemplate, ref targetsQueue))//不再支持等待CD
											{
												canExecuteCeLue = true;
											}
											else{
												canExecuteCeLue |= false;
											}
										}
										else
										{
											canExecuteCeLue = true;
										}
									}
								}
								if(canExecuteCeLue)
								{
                            		// The forced run starts no cooldown and takes no lasting slot,
                            		// even while another strategy holds the slot.
                            		ExecuteCeLue(tmpCeLueTemplate, celueExecuteTemplate, ref targetsQueue, true); //遇敌消息立即执行
								}
							}
						}
					}
				}
            }
        }

        return true;
    }

	/// <summary>
	/// Linear search by strategy ID. When several entries share a strategy, the first one in
	/// priority order is returned.
	/// </summary>
	CeLueExecuteTemplate GetCeLueExecuteByCeLueID(int iCeLueID)
	{
		foreach (CeLueExecuteTemplate celueExecuteTemp in m_CeLueExecuteMap)
		{
			if(celueExecuteTemp.m_iCeLueID == iCeLueID)
				return celueExecuteTemp;
		}
		return null;
	}
	
	#region ComplexAI 消息系统 OnBeiJi, OnDie
	
    /// <summary>
    /// Every mtBeiJi handler is processed at once, in map order. The controller switches to
    /// attacking the attacker only for a handler that targets stBeiJi and whose conditions passed.
    /// </summary>
    public void OnAttack(SoldierController attacker)
    {
		foreach (OnCeLueMessageItemTemplate ceLueMessage in m_CeLueMessageMap)
		{
			if (ceLueMessage.m_MessageType == CeLueMessageType.mtBeiJi)
			{
				bool result = PushCeLueMessage(ceLueMessage,true);

				if(ceLueMessage.m_transitionStateType == CeLueStateType.stBeiJi && result)
				{
					m_aiController.OnAttackChangeToAttackState(attacker);
				}
			}
        }
    }

    /// <summary>
    /// Every mtOnDie handler is processed at once, so its actions take effect before the soldier is
    /// removed.
    /// </summary>
    public void OnPreDie()
    {
        foreach (OnCeLueMessageItemTemplate ceLueMessage in m_CeLueMessageMap)
        {
            if (ceLueMessage.m_MessageType == CeLueMessageType.mtOnDie)
            {
                bool result = PushCeLueMessage(ceLueMessage, true);
            }
        }
    }
	#endregion

	#region HleperProperty

	/// <summary>
	/// Passed to CanCastInRandom in CanCastJiNeng2.
	/// </summary>
	public string ActorIDString
	{
		get
		{
			string ret = " Actor ID: [" + ActorID + "]";
			return ret;
		}
	}

	/// <summary>
	/// Returns -1 when there is no controller or no soldier.
	/// </summary>
	public int ActorID
	{
		get
		{
			if( m_aiController!=null && m_aiController.mySoldierController!=null)
			{
				return m_aiController.mySoldierController.ActorID ;
			}
			return -1;
		}
	}

	/// <summary>
	/// Returns -1 without a soldier. FixedUpdate uses it to look up fight statistics.
	/// </summary>
	public int SoldierID
	{
		get
		{
			if (m_aiController != null && m_aiController.mySoldierController != null)
			{
				return m_aiController.mySoldierController.ID;
			}
			return -1;
		}
	}
	#endregion
}

#endregion
