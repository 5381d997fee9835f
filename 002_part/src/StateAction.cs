/*
 * One timed step of a StateUnit, built from "KEY=value" lines where TYPE names a method and
 * DURATION a time in milliseconds. When started, it calls that method on the state machine's
 * AIController through ExecuteMethod. A positive duration counts down in Update, zero finishes at
 * once, and a negative one never finishes.
 */
using System;

public class StateAction
{
	public StateUnit m_State;
	public string m_strName = "State Action";
	public int m_iDuration = (-1);
	
	private double m_dTimer = 0.0;
	public bool m_isStarted = false;
	
	public StateAction(string[] param)
	{
		Init(param);
	}
	
	/// <summary>
	/// The copy takes only the name and duration and binds to the given unit; timer and started
	/// flag begin fresh.
	/// </summary>
	public StateAction(StateAction action, StateUnit unit)
	{
		m_strName = action.m_strName;
		m_iDuration = action.m_iDuration;
		
		m_State = unit;       //状态
	}
	
	void Init(String[] param)
	{
		for(int i=0; i<param.Length; i++)
		{
			// Only the text before the first '=' is the key, and only the second piece is used as
			// the value.
			String[] VS = param[i].Split("=".ToCharArray());
			if(VS.Length == 0)
				continue;
			String strTitle = VS[0].Trim();
			
			if(strTitle == "TYPE")      //动作名称
			{
				m_strName = VS[1].Trim();
			}
			if(strTitle == "DURATION")       //持续时间
			{
				m_iDuration = Int32.Parse(TrimNumber(VS[1]));
			}
		}
	}
	
	/// <summary>
	/// Keeps only digits and minus signs, so "1500ms" becomes "1500"; the array is one longer than
	/// the input, and any unused slots stay '\0'.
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
	
        public void Reset(StateUnit state)
	{
		m_State = state;
		m_dTimer = 0.0;
		m_isStarted = false;
	}
	
	public void Start(StateUnit state)
	{
		if(m_isStarted) return;
		
		m_State = state;   //填充自身的状态对象
		if(m_iDuration > 0)      //持续时间，时间到了自动调用下一个动作
		{
			// Milliseconds to seconds: 1500 becomes 1.5.
			m_dTimer = m_iDuration/1000.0;
		}
		else
		{
			m_dTimer = 0.0;
		}
		
		m_isStarted = true;
	}
	
	public bool isStarted
	{
		get {return m_isStarted;}
	}
	
	public bool isFinished
	{
		get
		{
			// An action that has not started counts as finished.
			if(!isStarted)
				return true;
			
			if(m_iDuration > 0)
			{
				// Compared against Epsilon because the double countdown seldom lands on exactly
				// zero.
				return (m_dTimer <= TMath.Epsilon);
			}
			else if(m_iDuration == 0)
			{
				return true;
			}
			
			return false;
		}
	}
	
	public void Update(double deltaTime)
	{
		if((m_iDuration > 0)&&(m_dTimer > 0.0))
		{
			m_dTimer -= deltaTime;
		}
	}

	public void DoAction(SEvent evt)
	{
		// Does nothing until Reset or Start has bound a state that belongs to a machine.
		if(m_State == null || m_State.m_machine == null) return;
		ExecuteMethod.Execute(m_State.m_machine.m_Controller,m_strName,evt);
	}
}
