/*
 * Finite state machine for an AIController: StateUnit objects are stored by name, and a Transition
 * table, by default GameConf's soldier table, maps the current state name plus an event ID to a
 * target state. pushEvent switches at once, while FixedUpdate pops one queued event per tick and
 * switches if a transition matches, otherwise it updates the current state. Entering a state calls
 * StateUnit.Start with the triggering event. States must be added with addStateUnit before Start,
 * since Start enters startState by looking up its name.
 */
using UnityEngine;
using System.Collections.Generic;

public class StateMachine
{
	private Dictionary<string,StateUnit> m_statesMap = new Dictionary<string,StateUnit>();
	private StateUnit m_currentState = null;
		
	private EventQueue m_eventQueue = new EventQueue();
	private Transition[] m_currentTransitions;
	public AIController m_Controller = null;
	public StateMachine()
	{
		
	}
	
	public void OnDestroy()
	{
		// Assumes a state has been entered; before Start, m_currentState is still null.
		m_currentState.OnDestroy();
		m_eventQueue.OnDestroy();
		m_eventQueue = null;
		m_statesMap.Clear();
		m_currentState = null;
	}
	
	public void Start(string startState,AIController controller)
	{
		m_Controller = controller;
		
		// Start uses the soldier table; StateTransition can replace it later.
		m_currentTransitions = GameConf.Instance.SoldierTransitions;
		
		OnChaneState(startState,null);
	}
	
	public Transition[] StateTransition
	{
		set {m_currentTransitions = value;}
	}
	
	public void addStateUnit(StateUnit state)
	{
		// A state with a name already present replaces the old one.
		if(m_statesMap.ContainsKey(state.m_strStateName))
		{
			m_statesMap[state.m_strStateName] = state;
		}
		else
		{
			m_statesMap.Add(state.m_strStateName,state);
		}
	}
	
	/// <summary>
	/// 搜索下一个状态
	/// </summary>
	public string SearchStateChangeTo(string eventName)
	{
		if(m_currentState == null || m_currentTransitions == null) return null;

		// The first matching entry in table order wins: with current state "Idle", an entry From
		// "Idle", Events {"See"}, To "Attack" turns event "See" into "Attack"; no match gives
		// null.
		foreach(Transition transition in m_currentTransitions)
		{
			if(transition.From.CompareTo(m_currentState.m_strStateName)==0)
			{
				foreach(string key in transition.Events)
				{
					if(eventName.CompareTo(key) == 0)
					{
						return transition.To;
					}
				}
			}
		}	
		return null;
	}
	
	public StateUnit getCurrentState()
	{
		if(m_currentState != null)
			return m_currentState;

		return null;
	}
	
	/// <summary>
	/// 逻辑刷新，当有事件时，切换状态
	/// </summary>
	public void FixedUpdate(double deltaTime)
	{
		// One event per tick; an event with no matching transition is dropped. After a switch, the
		// new state is not updated until the next tick.
		SEvent evt = m_eventQueue.Pop();   //从事件队列中取出一个软事件 
		if(evt != null)
		{
			string tagetstatename = SearchStateChangeTo(evt.ID);
            
			if(tagetstatename != null)
			{
				OnChaneState(tagetstatename,evt);
				return ;
			}
		}

		if(m_currentState != null)
		{
			m_currentState.Update(deltaTime);      //状态刷新，取一个状态里的动作列表的中一个动作
		}
	}

	public void FixedLateUpdate(double deltaTime)
	{
		if(m_currentState != null)
		{
			m_currentState.LateUpdate(deltaTime);
		}
	}
	
	
	/// <summary>
	/// 状态转换,传入一个状态名和一个事件
	/// </summary>
	public void OnChaneState(string tagetStateName,SEvent evt)
	{
		// The indexer throws KeyNotFoundException for a name that was never added.
		StateUnit state = m_statesMap[tagetStateName];
		if(state != null)
		{
			m_currentState = state;     //记录当前状态
			// No check against the current state, so a transition back to the same state restarts
			// it and resets its actions.
			m_currentState.Start(this,evt);     //开始该状态
		}
	}
	
	public void pushEvent(SEvent evt)
	{
		if(evt!=null)
		{
			string tagetstatename = SearchStateChangeTo(evt.ID);
			if(tagetstatename != null)
			{
				StateUnit state = m_statesMap[tagetstatename];      //取得目标状态（这里已经是下一个状态）
				
				// pushEvent bypasses the queue and switches immediately, but only when the target
				// differs from the current state, so it never restarts the running state.
				if(state != null && state != m_currentState)
				{
						tagetstatename = SearchStateChangeTo(evt.ID);     //可能有连续特殊状态，寻找下一个
						if(tagetstatename != null)
						{
							OnChaneState(tagetstatename,evt);
						}
				}
			}
		}
	}

	
	public string ActorIDString
	{
		get
		{
			string temp = " Actor ID: ["+ ActorID +"]";
			return temp;
		}
	}
	
	/// <summary>
	/// Gives -1 when there is no controller or the controller has no soldier controller.
	/// </summary>
	public int ActorID
	{
		get
		{
			if(m_Controller != null && m_Controller.mySoldierController != null)
			{
				return m_Controller.mySoldierController.ActorID;
			}
			
			return -1;
		}
	}
}
