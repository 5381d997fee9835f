/*
 * One state of StateMachine, parsed from "KEY=value" entries: NAME, DURATION in milliseconds, and
 * an ACTION block listing StateActions. The copy constructor clones the actions for each machine.
 * Start records the triggering event and resets the actions. Each Update counts down the timer and
 * then works through the action list: start and fire the current action, tick it until it
 * finishes, then move on, wrapping to the first action after all are reset. A positive duration
 * ends the state when the timer runs out, zero ends it after the last action finishes, and a
 * negative one never ends it.
 */
using System;
using System.Collections;
using System.IO;
using System.Collections.Generic;

[Serializable]
public class StateUnit
{
	public string m_strStateName = "State Unit";
	public int m_iDuration = (-1);
	
	public StateMachine m_machine = null;
	private ArrayList m_arrActionList = new ArrayList();       //状态动作数组
	private int m_iCurrentActionIdx = 0;        //当前动作下标
	private double m_dTimer = 0.0;
	/// <summary>
	/// Holds the event that entered this state; it is passed to every action's DoAction and is null
	/// for the start state, which StateMachine.Start enters with no event.
	/// </summary>
	private SEvent m_ForceEvent = null;    //强制事件（从配置文件读出来后传递给状态机的下一个状态变化将触发的事件）
	
	public bool isStarted =false;
	
	public StateUnit(String[] param)
	{
		Init(param);
	}
	

	
	public StateUnit(StateUnit unit, StateMachine machine)
	{
		m_strStateName = unit.m_strStateName;
		m_iDuration = unit.m_iDuration;
		
		m_machine = machine;

		// Each copied action is bound to this unit, so clones share no timers with the template.
		foreach(StateAction action in unit.m_arrActionList) 
		{
			m_arrActionList.Add(new StateAction(action, this));
		}
	}


	public void OnDestroy()
	{
		m_arrActionList.Clear();
	}

	public SEvent GetForceEvent()
	{
		return m_ForceEvent;
	}

	void Init(String[] param)
	{		
		for(int i=0; i<param.Length; i++)
		{
			String[] VS = param[i].Split(new char[]{'='});
            
			if(VS.Length == 0)
				continue;
			
			String strTitle = VS[0].Trim();  //去掉空格
			
			if(strTitle == "NAME")     //状态名
			{
				// Tabs and commas are trimmed as well as spaces, since entries can end with a
				// separator.
				m_strStateName = VS[1].Trim(new char[]{' ','\t',','});
			}
			
			if(strTitle == "DURATION")     //动作持续时间
			{
				string strValue;
				
				strValue = TrimNumber(VS[1]);   //去除时间单位字符串“m”(微秒)，转为int类型
				m_iDuration = Int32.Parse(strValue);
			}
			
			if(strTitle == "ACTION")
			{	//如果动作是空字符串或没有额外的配置信息，将不会有STATEACTION[]
				// The whole ACTION entry, including "ACTION=", is joined into one line and split
				// on tabs, commas and braces. A three-character marker such as "[1]" starts an
				// action, and the tokens after it, up to the next marker or a token shorter than
				// three characters, become its lines.
				// "ACTION={[1],TYPE=Attack,DURATION=500ms},{[2],TYPE=Idle,DURATION=0}" gives two
				// actions.
				StringReader sr = new StringReader(param[i]);
				string stri = string.Empty;
				string strj = sr.ReadLine();
				stri = strj;
				while(strj != null)                   //将动作字符串全部读出来，存在数组stri中，注意每一行已经大括号
				{
					strj = sr.ReadLine();
					if(strj != null)
					{
						stri += strj;
					}
				}
				sr.Close();
				
				String[] prog = stri.Split(new char[]{'\t',',','{','}'},StringSplitOptions.RemoveEmptyEntries);
                
				for(int j = 0; j< prog.Length; j++)          //一个动作的语句数
				{
					String strv = prog[j].Trim(); 		//去掉空格符		
                    
					if( strv.Length >= 3 && strv[0]=='['&&strv[2]==']')      
					{
						
						List<String> line = new List<String>();
						j++;
						strv = prog[j].Trim();
						while(strv.Length >= 3 && strv[0]!='['&&strv[2]!=']')
						{
							line.Add(strv);    //语句一个一个的添加
							
							if((++j) >= prog.Length)
								break;
							strv = prog[j].Trim();
						}
					

						//每读入一个动作，执行一次构造函数，来初始化storke对象
						m_arrActionList.Add(new StateAction(line.ToArray()));
						// Steps back so the outer loop's increment lands on the token that ended
						// the inner loop, which may be the next marker.
						j--;
					}
				}
			}
		}
	}

	/// <summary>
	/// Same digit filter as StateAction.TrimNumber: "500ms" keeps "500", with '\0' in the unused
	/// slots.
	/// </summary>
	string TrimNumber(string num)
	{
		char[] temp = new char[num.Length+1];
		int index = 0;
		int j = 0;
		
		for(; index < num.Length; index++)
		{
			if( ((num[index] >= '0') && (num[index] <= '9')) ||
				(num[index] == '-') )
			{
				temp[j++] = num[index];
				temp[j] = '\0';
			}
		}
		return new string(temp);
	}
	
	/// <summary>
	/// 强制事件
	/// </summary>
	public void Start(StateMachine machine,SEvent forceEvent)
	{
		m_machine = machine;
		m_ForceEvent = forceEvent;
		if(m_iDuration > 0)
		{
			m_dTimer = m_iDuration/1000.0;  //持续时长
		}
		else
		{
			m_dTimer = 0.0;
		}
		
		OnEnterState();
	}
	
	void OnEnterState()
	{
		foreach(StateAction action in m_arrActionList)
		{
			action.Reset(this);    //重置动作列表
		}
		// -1 means no action is selected yet; the first Update moves to index 0.
		m_iCurrentActionIdx = -1;
	}
	
	public void AddStateAction(StateAction action)
	{
		// Duplicates are found by reference, so an equal but separate action is still added.
		foreach(StateAction a in m_arrActionList)
		{
			if(a == action) return;
		}

		action.Reset(this);
		m_arrActionList.Add(action);
	}
	
	public bool isFinished
	{
		get
		{
			// With a positive duration, the timer alone decides, whatever the actions are doing.
			if(m_iDuration > 0)
			{
				return (m_dTimer <= 0);
			}
			else if(m_iDuration == 0) //0代表一次性
			{
				// With duration 0 and three actions, the state finishes once action index 2 has
				// started and finished; an empty list finishes at once.
				return (m_arrActionList.Count == 0) ||
					(m_iCurrentActionIdx == m_arrActionList.Count - 1 && ((StateAction)m_arrActionList[m_iCurrentActionIdx]).isStarted &&
					((StateAction)m_arrActionList[m_iCurrentActionIdx]).isFinished);
			}
			return false;
		}
	}
	
	public void Update(double deltaTime)
	{
		
		// The timer counts down before the finish check, so the tick that reaches zero runs no
		// action.
		if((m_iDuration > 0)&&(m_dTimer > 0.0))
		{
			m_dTimer -= deltaTime;
		}
		
		if(!isFinished)
		{
			if(m_iCurrentActionIdx < m_arrActionList.Count)
			{
				if(m_iCurrentActionIdx == -1)
				{
					m_iCurrentActionIdx = 0;
				}
				
				StateAction action = (StateAction)m_arrActionList[m_iCurrentActionIdx];
				
				// An action is started and fired in one tick and only ticks from the next, so even
				// zero-length actions advance at most one per Update.
				if(!action.isStarted)
				{
					action.Start(this);
					action.DoAction(m_ForceEvent);
					
				}
				else
				{
					if(action.isFinished)
					{
						if(!isFinished)//二次判断
						{
							m_iCurrentActionIdx++;   //取下一个动作
							
							// Every action is reset before wrapping, so each one runs again on
							// the next pass.
							if(m_iCurrentActionIdx >= m_arrActionList.Count)
							{
								foreach(StateAction a in m_arrActionList)
								{
									a.Reset(this);
								}
								m_iCurrentActionIdx = 0;   //如果此时没有finish，循环动作列表
							}
						}
					}
					else
					{
						action.Update(deltaTime);
					}
				}
			}
		}
	}
	/// <summary>
	/// Called by StateMachine.FixedLateUpdate.
	/// </summary>
	public void LateUpdate(double deltaTime)
	{
		
	}
	
}
