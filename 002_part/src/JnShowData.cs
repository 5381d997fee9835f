/*
 * Holds the timeline data for a skill show. A JnShowConfData or a JnShowData is an id, a name and
 * a list of JnShowDataLayer entries, and each layer has a type, a start time, an end time and the
 * fields for that type. A layer can be rebuilt from a flat object array whose order depends on its
 * type and flags. GetLayerOutputString writes a constructor call whose arguments follow that same
 * order, so the two must change together. GetFinalLayerOutputTxtString writes the same fields as
 * tagged text separated by "||". Close event layers are moved to the end of a list built from an
 * object array, and new show data starts with one Close event layer.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class JnShowDataLayer{
	/// <summary>
	/// Selects which of the field groups below are read, exported and written; the other groups
	/// keep whatever values they already hold.
	/// </summary>
	public JnShowLayerType	m_layerType;
	public float	m_StartTime;
	public float	m_EndTime;
	
	// EventLayer
	public JnShowEventType	m_EventType;

	//eJSLT_Animation
	public string	m_AnimationName;
	public JnshowAnimationType m_AnimationType;

	// EffectLayer
	public bool		m_isUsingPrefab;
	public string	m_PrefabName;
	public string	m_EffectName;
	public Vector3	m_Offset;
	public Vector3	m_Rotation;
	public string	m_BindingName;
	public bool		m_isUsingSoldierScale;
	public bool		m_isFollowDir;
	public bool		m_isFlyToTarget;
	public bool		m_isBulletForView;
	public bool		m_isUsingDandao;		//是否使用弹道
	/// <summary>
	/// NeedEndShow in the controller reads a value above zero as the m_id of a follow-up show;
	/// layers built for editing start at -1.
	/// </summary>
	public int		m_EndingShow;
	public bool		m_isInitAttach;	
	public int		m_tempFlySpeed;

	// SoundLayer
	public bool		m_isUsingSoundClip;
	/// <summary>
	/// The three sound lists are parallel: entry j of names, rates and volumes describes one clip,
	/// and the output methods index all three with the same j, so they must stay the same length.
	/// </summary>
	public List<string> m_soundClipNames = new List<string>();
	public List<int>	m_soundClipRates = new List<int>();
	public List<float> m_soundClipVolumes = new List<float>();
	public bool		m_isSoundLoop;
	public bool		m_isFadeIn;	//音效淡入
	public bool		m_isFadeOut;	//音效淡出
	public float	m_fFadeInTime; //淡入时间
	public float	m_fStartFadeOutTime;	//开始淡出时间
	public bool		m_stopShowEnd; //演出关闭时关闭
	
	/// <summary>
	/// GetEventType and GetAnimationType cast an array index straight to the enum, so these names
	/// must stay in the enum's order.
	/// </summary>
	public static string[] JnShowEventNames = new string[]{"Close","OnAttack","CameraShake","OnSpecialEffect","Invisible"};
	public static string[] JnshowAnimationNames = new string[]{"Idle","Walk","Run","Attack","Death","Skill","Skill1","Skill2","OnAttack","Faint","Idle_Weak"};
	public static string[] JnShowLayerTypeNames = new string[]{"EventLayer", "EffectLayer", "AnimationLayer","SoundLayer"};

	public JnShowDataLayer()
	{
	}
	/// <summary>
	/// Reads the arguments in order with a running index. The layer type and the two times always
	/// come first, and which later arguments exist depends on earlier ones, such as a non-empty
	/// binding name or the fly-to-target, Dandao and loop flags. Each argument must already be the
	/// exact boxed type being cast, or the unboxing throws.
	/// </summary>
	public JnShowDataLayer(params object[] paramlist)
	{
		int i = 0;
		m_layerType = (JnShowLayerType)paramlist[i++];
		m_StartTime = (float)paramlist[i++];
		m_EndTime = (float)paramlist[i++];
		switch(m_layerType)
		{
		case JnShowLayerType.eJSLT_Event:
 			m_EventType = (JnShowEventType)paramlist[i++];
			break;
		case JnShowLayerType.eJSLT_Animation:
			m_AnimationType = (JnshowAnimationType)paramlist[i++];
			m_AnimationName = (string)paramlist[i++];
			break;
		case JnShowLayerType.eJSLT_Effect:
			m_isUsingPrefab = (bool)paramlist[i++];
			if(!m_isUsingPrefab)
			{
				m_EffectName = (string)paramlist[i++];
			}
			else
			{
				// A prefab path is cut to its lowercase file name without extension, so
				// "fx/Hit.prefab" becomes "hit"; a string with no '/' becomes empty.
				string res = (string)paramlist[i++];
				if(res.Contains("/"))
				{
					res = res.Substring(res.LastIndexOf('/') + 1);
					if(res.Contains("."))
					{
						res = res.Substring(0, res.LastIndexOf('.'));
					}
					res = res.ToLower();
				}
				else
				{
					res = string.Empty;
				}
				m_PrefabName = res;
			}
			m_Offset = (Vector3)paramlist[i++];
			m_Rotation = (Vector3)paramlist[i++];
			m_isUsingSoldierScale = (bool)paramlist[i++];
			m_BindingName = (string)paramlist[i++];
			// The init-attach flag is only present when a binding name is, and both output methods
			// follow the same rule.
			if(m_BindingName.Length > 0)
			{
				m_isInitAttach = (bool)paramlist[i++];
			}
			m_isFollowDir = (bool)paramlist[i++];
			m_isFlyToTarget = (bool)paramlist[i++];
			if(m_isFlyToTarget)
			{
				m_isBulletForView = (bool)paramlist[i++];
				m_isUsingDandao = (bool)paramlist[i++];
				if(m_isUsingDandao)
				{
					m_tempFlySpeed = (int)paramlist[i++];
				}
			}
			m_EndingShow = (int)paramlist[i++];
			break;
		case JnShowLayerType.eJSLT_Sound:
			m_isUsingSoundClip = (bool)paramlist[i++];
			// The count gives how many name, rate and volume triples follow.
			int nSoundClipCount = (int)paramlist[i++];
			for(int j=0; j<nSoundClipCount; j++)
			{
				m_soundClipNames.Add((string)paramlist[i++]);
				m_soundClipRates.Add((int)paramlist[i++]);
				// A volume may arrive boxed as float or int; any other type is unboxed as double.
				// Each is stored as float.
				if(paramlist[i] is float)
				{
					m_soundClipVolumes.Add((float)paramlist[i++]);
				}
				else if(paramlist[i] is int)
				{
					m_soundClipVolumes.Add((float)((int)paramlist[i++]));
				}
				else
				{
					m_soundClipVolumes.Add((float)((double)paramlist[i++]));
				}
			}
			m_isSoundLoop = (bool)paramlist[i++];
			if(m_isSoundLoop)
			{
				m_isFadeIn = (bool)paramlist[i++];
				if(m_isFadeIn)
				{
					m_fFadeInTime = (float)paramlist[i++];
				}
				m_isFadeOut = (bool)paramlist[i++];
				if(m_isFadeOut)
				{
					m_fStartFadeOutTime = (float)paramlist[i++];
				}
			}
			m_stopShowEnd = (bool)paramlist[i++];
			break;
		}
	}
	/// <summary>
	/// Builds an editing default for any type: start 0.5, end 0, binding "#" (non-empty, so the
	/// init-attach flag gets written), ending show -1 and one sound entry with an empty name, rate
	/// 0 and volume 1.
	/// </summary>
	public JnShowDataLayer(JnShowLayerType type)
	{
		m_layerType = type;
		m_StartTime = 0.5f;
		m_EndTime = 0.0f;
		m_EventType = JnShowEventType.Close;
		m_AnimationType = JnshowAnimationType.Idle;
		m_AnimationName = "Idle";
		m_isUsingPrefab = false;
		m_PrefabName = string.Empty;
		m_EffectName = string.Empty;
		m_Offset = Vector3.zero;
		m_Rotation = Vector3.zero;
		m_BindingName = "#";
		m_isUsingSoldierScale = true;
		m_isFollowDir = false;
		m_isFlyToTarget = false;
		m_isBulletForView = false;
		m_isUsingDandao = false;
		m_isInitAttach = false;
		m_EndingShow = -1;
		m_isInitAttach = false;
		m_tempFlySpeed = 0;
		m_isSoundLoop = false;
		m_stopShowEnd = false;
		
		m_isUsingSoundClip = false;
		m_soundClipNames.Add(string.Empty);
		m_soundClipRates.Add(0);
		m_soundClipVolumes.Add(1.0f);
	}
	/// <summary>
	/// Writes each value as a type prefix (e-, f-, s-, b-, v3-, i-) followed by the value and "||".
	/// The fields and conditions match the object-array constructor, and the text ends with
	/// "&lt;&lt;" and a newline. The prefab and sound-clip flags are always written as false, and
	/// prefab and clip names are reduced to lowercase file names.
	/// </summary>
	public string GetFinalLayerOutputTxtString()
	{
		string output = "DataParam:";
		output += "e-JnShowLayerType." + m_layerType + "||";
		output += "f-"+m_StartTime + "||" ;
		output += "f-"+m_EndTime + "||" ;
		
		switch(m_layerType)
		{
			case JnShowLayerType.eJSLT_Event:
				output += "e-JnShowEventType." + m_EventType + "||";
				break;
			case JnShowLayerType.eJSLT_Animation:
				output += "e-JnshowAnimationType." + m_AnimationType + "||";
				output += "s-"+m_AnimationName + "||" ;
				break;
			case JnShowLayerType.eJSLT_Effect:
				output += "b-"+false.ToString().ToLower() + "||" ;
				if(!m_isUsingPrefab)
				{
					output += "s-"+m_EffectName + "||" ;
				}
				else
				{
					//加载中有全路径.
					string eff = m_PrefabName;
					if(eff.Contains("/"))
					{
						eff = eff.Substring(eff.LastIndexOf('/') + 1);
						if(eff.Contains("."))
						{
							eff = eff.Substring(0, eff.LastIndexOf('.'));
						}
						eff = eff.ToLower();
					}
					else
					{
						eff = string.Empty;
					}
					output += "s-"+eff + "||" ;
				}
				output +=	"v3-"+m_Offset.x+","+m_Offset.y+","+m_Offset.z + "||" ;
				output +=	"v3-"+m_Rotation.x+","+m_Rotation.y+","+m_Rotation.z + "||" ;
				output +=	"b-"+(m_isUsingSoldierScale ? "true" : "false").ToLower() + "||" ;
				output += "s-"+m_BindingName + "||" ;
				if (m_BindingName.Length > 0)
				{
					output += "b-"+(m_isInitAttach ? "true" : "false").ToLower() + "||" ;
				}
				output += "b-"+(m_isFollowDir ? "true" : "false").ToLower() + "||" ;
				output += "b-"+(m_isFlyToTarget ? "true" : "false").ToLower() + "||" ;
				if (m_isFlyToTarget)
				{
					output += "b-"+(m_isBulletForView ? "true" : "false").ToLower() + "||" ;
					output += "b-"+(m_isUsingDandao ? "true" : "false").ToLower() + "||" ;
					if(m_isUsingDandao)
					{
						output +=	"i-"+m_tempFlySpeed + "||" ;
					}
				}
				output +=	"i-"+m_EndingShow + "||" ;
				break;
			case JnShowLayerType.eJSLT_Sound:
				output += "b-"+false.ToString().ToLower() + "||" ;
				// Without the clip flag, empty names are skipped and only non-empty names are
				// counted, so the count matches the triples that follow.
				if(m_isUsingSoundClip == false)
				{
					int clipCount = 0;
					foreach(string item in m_soundClipNames)
					{
						if(item.Length > 0)
							clipCount++;
					}
					output +=	"i-"+clipCount + "||" ;
					for (int j = 0; j < m_soundClipNames.Count; j++)
					{
						string snd = m_soundClipNames[j];
						int pct = m_soundClipRates[j];
						float vol = m_soundClipVolumes[j];
 
						if (snd.Length == 0) continue;

						// The volume is written with three decimals, so 1 becomes 1.000.
						output +=	"s-" + snd + "||i-" + pct + "||f-"+string.Format("{0:0.000}",vol) + "||";
					}
				}
				else
				{
					// With the clip flag, every entry is counted and written, including one whose
					// name has no '/' and so becomes empty.
					output +=	"i-"+m_soundClipNames.Count + "||" ;
					for (int j = 0; j < m_soundClipNames.Count; j++)
					{
						string snd = m_soundClipNames[j];
						int pct = m_soundClipRates[j];
						float vol = m_soundClipVolumes[j];
						
						//加载中有全路径.
						string newSnd = snd;
						{
							if (newSnd.Contains("/"))
							{
								newSnd = newSnd.Substring(newSnd.LastIndexOf('/') + 1);
								if(newSnd.Contains("."))
								{
									newSnd = newSnd.Substring(0, newSnd.LastIndexOf('.'));
								}
								newSnd = newSnd.ToLower();
							}
							else
							{
								newSnd = string.Empty;
							}
						}
	
						output +=	"s-" + newSnd + "||i-" + pct + "||f-"+string.Format("{0:0.000}",vol) + "||";
					}
				}
				output +=	"b-"+(m_isSoundLoop ? "true" : "false").ToLower() + "||" ;
				if(m_isSoundLoop)
				{
					output +=	"b-"+(m_isFadeIn ? "true" : "false").ToLower() + "||" ;
					if(m_isFadeIn)
					{
						output +=	"f-"+m_fFadeInTime.ToString() + "||" ;
					}
					output +=	"b-"+(m_isFadeOut ? "true" : "false").ToLower() + "||" ;
					if(m_isFadeOut)
					{
						output +=	"f-"+m_fStartFadeOutTime.ToString() + "||" ;
					}
				}
				output +=	"b-"+(m_stopShowEnd ? "true" : "false").ToLower() + "||" ;
				break;
		}

		output += "<<\n";
 
		return output;
	}

	/// <summary>
	/// Writes a C# expression whose arguments match the object-array constructor, such as new
	/// JnShowDataLayer(JnShowLayerType.eJSLT_Event, 0.5f, 0f,JnShowEventType.Close) for a default
	/// event layer. With isFinal true, the prefab and sound-clip flags are written as false, and
	/// prefab and clip paths are reduced to lowercase file names. Otherwise flags and paths are
	/// written as stored.
	/// </summary>
	public string GetLayerOutputString(bool isFinal)
	{
		string output = "new JnShowDataLayer(";
		output +=	"JnShowLayerType." + m_layerType + ", ";
		output += m_StartTime+"f, ";
		output += m_EndTime+"f,";
		switch(m_layerType)
		{
			case JnShowLayerType.eJSLT_Event:
				output += "JnShowEventType." + m_EventType;
				break;
			case JnShowLayerType.eJSLT_Animation:
				output += "JnshowAnimationType." + m_AnimationType + ",";
				output += "\""+m_AnimationName + "\"";
				break;
			case JnShowLayerType.eJSLT_Effect:
				if(isFinal) 
				{
					output += false.ToString().ToLower() + ",";
				}
				else
				{
					output += (m_isUsingPrefab ? "true" : "false").ToLower() +",";
				}
				if(!m_isUsingPrefab)
				{
					output += "\"" + m_EffectName + "\",";
				}
				else
				{
					string eff = m_PrefabName;
					if(isFinal)
					{
						if (eff.Contains("/"))
						{
							eff = eff.Substring(eff.LastIndexOf('/') + 1);
							if(eff.Contains("."))
							{
								eff = eff.Substring(0, eff.LastIndexOf('.'));
							}
							eff = eff.ToLower();
						}
						else
						{
							eff = string.Empty;
						}
						output += "\"" + eff + "\",";
					}
					else
					{
						output += "\"" + eff + "\",";
					}
				}
				output += "new Vector3("+m_Offset.x+"f,"+m_Offset.y+"f,"+m_Offset.z+"f),";
				output += "new Vector3("+m_Rotation.x+"f,"+m_Rotation.y+"f,"+m_Rotation.z+"f),";
				output += (m_isUsingSoldierScale ? "true" : "false").ToLower() + ",";
				output += "\""+m_BindingName + "\"," ;
				if (m_BindingName.Length > 0)
				{
					output += (m_isInitAttach ? "true" : "false").ToLower() + ",";
				}
				output += (m_isFollowDir ? "true" : "false").ToLower() + ",";
				output += (m_isFlyToTarget ? "true" : "false").ToLower() + ",";
				if (m_isFlyToTarget)
				{
					output += (m_isBulletForView ? "true" : "false").ToLower() + ",";
					output += (m_isUsingDandao ? "true" : "false").ToLower() + ",";
					if(m_isUsingDandao)
					{
						output+=m_tempFlySpeed + ",";
					}
				}
				output += m_EndingShow;
				break;
			case JnShowLayerType.eJSLT_Sound:
				if(isFinal)
				{
					output += false.ToString().ToLower() + ",";
				}
				else
				{
					output += (m_isUsingSoundClip ? "true" : "false").ToLower() + ",";
				}
				// As in the text form, only non-empty names are counted and written when the clip
				// flag is off.
				if(m_isUsingSoundClip == false)
				{
					int clipCount = 0;
					foreach(string item in m_soundClipNames)
					{
						if(item.Length > 0)
							clipCount++;
					}
					output += clipCount + ",";
					for (int j = 0; j < m_soundClipNames.Count; j++)
					{
						string snd = m_soundClipNames[j];
						int pct = m_soundClipRates[j];
						float vol = m_soundClipVolumes[j];
 
						if (snd.Length == 0) continue;
						
						output += "\"" + snd + "\"," + pct + "," + string.Format("{0:0.000}",vol)+ "f,";
					}
				}
				else
				{
					output += m_soundClipNames.Count + ",";
					for (int j = 0; j < m_soundClipNames.Count; j++)
					{
						string snd = m_soundClipNames[j];
						int pct = m_soundClipRates[j];
						float vol = m_soundClipVolumes[j];
						
						string newSnd = snd;
						
						if(isFinal)
						{
							if (newSnd.Contains("/"))
							{
								newSnd = newSnd.Substring(newSnd.LastIndexOf('/') + 1);
								if(newSnd.Contains("."))
								{
									newSnd = newSnd.Substring(0, newSnd.LastIndexOf('.'));
								}
								newSnd = newSnd.ToLower();
							}
							else
							{
								newSnd = string.Empty;
							}
						}
	
						output += "\"" + newSnd + "\"," + pct + "," + string.Format("{0:0.000}",vol)+ "f,";
					}
				}
				output += (m_isSoundLoop ? "true" : "false").ToLower() + ",";
				if(m_isSoundLoop)
				{
					output += (m_isFadeIn ? "true" : "false").ToLower() + ",";
					if(m_isFadeIn)
					{
						output += m_fFadeInTime.ToString() + "f,";
					}
					output += (m_isFadeOut ? "true" : "false").ToLower() + ",";
					if(m_isFadeOut)
					{
						output += m_fStartFadeOutTime.ToString() + "f,";
					}
				}
				output += (m_stopShowEnd ? "true" : "false").ToLower();
				break;
		}
		
		output += ")";
		
		return output;
	}

	/// <summary>
	/// The setter clamps the start to zero or above. If an end time above TMath.Epsilon now lies
	/// before the start, the end moves to start plus 0.1: a start of 2 with an end of 1.5 gives an
	/// end of 2.1. Writing m_StartTime directly skips this.
	/// </summary>
	public float StartTime
	{
		set
		{
			m_StartTime = Mathf.Max(0, value);
			if(m_EndTime > (TMath.Epsilon)
				&& m_EndTime < m_StartTime)
			{
				m_EndTime = m_StartTime+0.1f;
				HLog.Log(m_EndTime);
			}
		}
		get
		{
			return m_StartTime;
		}
	}
	/// <summary>
	/// The end is clamped the same way: a negative value becomes 0 and is kept, while an end of 1
	/// under a start of 2 becomes 2.1.
	/// </summary>
	public float EndTime
	{
		set
		{
			m_EndTime = Mathf.Max(0, value);
			if(m_EndTime > (TMath.Epsilon)
				&& m_EndTime < m_StartTime)
			{
				m_EndTime = m_StartTime+0.1f;
			}
		}
		get
		{
			return m_EndTime;
		}
	}

	public static JnShowDataLayer CreateLayer(JnShowLayerType type)
	{
		JnShowDataLayer layer = new JnShowDataLayer(type);
		
		return layer;
	}

	/// <summary>
	/// A linear search by name; an unknown name logs an error and falls back to Close.
	/// </summary>
	public static JnShowEventType GetEventType(string eventName)
	{
		for (int nE = 0;nE < JnShowEventNames.Length; nE++ )
		{
			if(eventName == JnShowEventNames[nE])
			{
				return (JnShowEventType)nE;
			}
		}			
		HLog.LogError("JnShowEventType GetEventType Error! name = [" + eventName + "]");
		return JnShowEventType.Close;
	}	
	
	/// <summary>
	/// Unlike GetEventType, an unknown name returns Idle without logging.
	/// </summary>
	public static JnshowAnimationType GetAnimationType(string AnimationName)
	{
		for (int nE = 0;nE < JnshowAnimationNames.Length; nE++ )
		{
			if(AnimationName == JnshowAnimationNames[nE])
			{
				return (JnshowAnimationType)nE;
			}
		}			
		return JnshowAnimationType.Idle;
	}
	
}

[System.Serializable]
public class JnShowConfData{
	public int						m_id=2011;
	public string					m_name="Name";
	public List<JnShowDataLayer>	m_layers = new List<JnShowDataLayer>();
	

	
	/// <summary>
	/// A new show starts with one Close event layer at the default start time of 0.5.
	/// </summary>
	public JnShowConfData()
	{
		JnShowDataLayer event0 = JnShowDataLayer.CreateLayer(JnShowLayerType.eJSLT_Event);
		event0.m_EventType = JnShowEventType.Close;
		m_layers.Add(event0);
	}
	
	public JnShowConfData(int id, string name ,params JnShowDataLayer[] param)
	{
		m_id = id;
		m_name = name;
		foreach(JnShowDataLayer item in param)
		{
			m_layers.Add(item);
		}
	}

	/// <summary>
	/// Expects the id, the name and then an object array whose elements are all JnShowDataLayer.
	/// Close event layers are moved after all the others and keep their relative order, so close,
	/// animation, close, effect becomes animation, effect, close, close.
	/// </summary>
	public JnShowConfData(params object[] param)
	{
		int i=0;
		m_id = (int)param[i++];
		m_name = (string)param[i++];

		//将close事件放到最后
		List<JnShowDataLayer> closeEvent = new List<JnShowDataLayer>();
		
		object[] cParam = (object[])param[i];
		foreach(object item in cParam)
		{
			JnShowDataLayer layer = item as JnShowDataLayer;
			if(layer.m_layerType == JnShowLayerType.eJSLT_Event 
				&& layer.m_EventType == JnShowEventType.Close)
			{
				closeEvent.Add(layer);
			}
			else
			{
				m_layers.Add(layer);
			}
		}
		foreach(JnShowDataLayer item in closeEvent)
		{
			m_layers.Add(item);
		}
	}

	public JnShowDataLayer AddLayer(JnShowLayerType type)
	{
		JnShowDataLayer dataLayer = JnShowDataLayer.CreateLayer(type);
		m_layers.Add(dataLayer);
		return dataLayer;
	}

	/// <summary>
	/// An index at or past the count is ignored.
	/// </summary>
	public void RemoveLayer(int iIndex)
	{
		if(iIndex < m_layers.Count)
		{
			m_layers.RemoveAt(iIndex);
		}
	}
}

//为ShowData改变存储类型准备
public class JnShowData : ScriptableObject{
	public int						m_id=2011;
	public string					m_name="Name";
	public List<JnShowDataLayer>	m_layers = new List<JnShowDataLayer>();

	public JnShowData()
	{
		JnShowDataLayer event0 = JnShowDataLayer.CreateLayer(JnShowLayerType.eJSLT_Event);
		event0.m_EventType = JnShowEventType.Close;
		m_layers.Add(event0);
	}
		 
	/// <summary>
	/// Takes the same list object as data rather than a copy, so a layer change made through either
	/// one shows in both.
	/// </summary>
	public JnShowData(JnShowConfData data)
	{
		m_id = data.m_id;
		m_name = data.m_name;
		m_layers = data.m_layers;
	}
	
	public JnShowData(int id, string name ,params JnShowDataLayer[] param)
	{
		m_id = id;
		m_name = name;
		foreach(JnShowDataLayer item in param)
		{
			m_layers.Add(item);
		}
	}

	public JnShowDataLayer AddLayer(JnShowLayerType type)
	{
		JnShowDataLayer dataLayer = JnShowDataLayer.CreateLayer(type);
		m_layers.Add(dataLayer);
		return dataLayer;
	}

	/// <summary>
	/// As in JnShowConfData, an index at or past the count does nothing.
	/// </summary>
	public void RemoveLayer(int iIndex)
	{
		if(iIndex < m_layers.Count)
		{
			m_layers.RemoveAt(iIndex);
		}
	}
}
