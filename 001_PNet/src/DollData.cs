/*
 * Holds a character's editable doll setup as a ScriptableObject: a base part, suits, default
 * camera settings and a set of animation entries. The lists m_FixedAnimNames, m_aniResList and
 * UsingThisAnimation run in parallel, so index i of each describes one animation, and AnimCount
 * resizes all three together. GetCodeString writes the whole setup as C# constructor source and
 * nests the text that each suit and part produces for itself. PathNameToResourceName shortens
 * asset paths to lower-case names for that output.
 */
using UnityEngine;
using System.Collections.Generic;

public class DollData : ScriptableObject
{
	#region Fields
	public bool m_isUsingDefaultCamera = false;
	public int index;
	public string m_CharacterName = "NameCharacter";
	public DollDatePart m_BasePart = new DollDatePart(DollPartType.eDPT_Base);
	public List<DollDataSuit> m_SuitsList = new List<DollDataSuit>();
	public List<string> m_aniResList = new List<string>();
	public List<eFixedAnimName> m_FixedAnimNames = new List<eFixedAnimName>();
	public List<bool> UsingThisAnimation = new List<bool>();
	public Vector3 m_defaultCameraPos = Vector3.zero;
	public Vector3 m_defaultCameraRot = Vector3.zero;
	public Vector2 m_position = Vector2.zero;
	#endregion
	#region Constructors
	/// <summary>
	/// Copies by index up to core.AnimCount, so each of core's three animation lists must be at
	/// least that long. The base part and suits are assigned as references to core's objects.
	/// </summary>
	public DollData(DollDataCore core)
	{
		m_CharacterName = core.m_CharacterName;
		m_BasePart = core.m_BasePart;
		m_isUsingDefaultCamera = core.m_isUsingDefaultCamera;
		m_defaultCameraPos = core.m_defaultCameraPos;
		m_defaultCameraRot = core.m_defaultCameraRot;
		for (int i = 0; i < core.AnimCount; i++)
		{
			m_FixedAnimNames.Add(core.m_FixedAnimNames[i]);
			m_aniResList.Add(core.m_aniResList[i]);
			UsingThisAnimation.Add(core.UsingThisAnimation[i]);
		}
		for (int i = 0; i < core.m_SuitsList.Count; i++)
		{
			m_SuitsList.Add(core.m_SuitsList[i]);
		}
	}
	public DollData()
	{
	}
	/// <summary>
	/// initObjs holds aniCount pairs, each an int-valued animation name followed by a resource
	/// string, and then the suits. For example, with aniCount 2, indices 0 to 3 are animations and
	/// index 4 onward are DollDataSuit objects. Every animation from this constructor is marked as
	/// used.
	/// </summary>
	public DollData(string characterName, DollDatePart basePart, bool isUsingDefaultCamera, Vector3 defaultCameraPos, Vector3 defaultCameraRot, int aniCount, int suitCount, params object[] initObjs)
	{
		m_CharacterName = characterName;
		m_BasePart = basePart;
		m_isUsingDefaultCamera = isUsingDefaultCamera;
		m_defaultCameraPos = defaultCameraPos;
		m_defaultCameraRot = defaultCameraRot;
		for (int i = 0; i < aniCount; i++)
		{
			m_FixedAnimNames.Add((eFixedAnimName)(int)initObjs[i * 2]);
			m_aniResList.Add((string)initObjs[i * 2 + 1]);
			UsingThisAnimation.Add(true);
		}
		int startSuitIndex = aniCount * 2;
		for (int i = startSuitIndex; i < initObjs.Length; i++)
		{
			m_SuitsList.Add((DollDataSuit)initObjs[i]);
		}
	}
	#endregion
	#region Static Vars, Properties
	public static readonly string[] FixedAnimNameStrings = { "Idle", "Attack", "Walk", "Run", "Death", "Skill", "Skill1", "Faint", "Skill2", "Idle_1", "Idle_2", "Idle_Weak", "OnAttack" };
	public int AnimCount
	{
		get { return m_aniResList.Count; }
		set
		{
			// Requests above 10 are clamped to 10. Growing appends empty, unknown and unused
			// entries, shrinking trims from the end, and a negative value leaves the lists
			// unchanged. For example, going from 3 to 5 appends two entries.
			if (value > 10)
			{
				value = 10;
			}
			int animCount = value;
			if (animCount > AnimCount)
			{
				// The difference is computed once in the loop initializer, so exactly that many
				// entries are added even though AnimCount grows during the loop.
				for (int i = animCount - AnimCount; i > 0; i--)
				{
					m_aniResList.Add(string.Empty);
					m_FixedAnimNames.Add(eFixedAnimName.eFAN_Unknown);
					UsingThisAnimation.Add(false);
				}
			}
			else if(animCount >= 0 && animCount < AnimCount)
			{
				int iRemainCount = AnimCount - animCount;
				m_aniResList.RemoveRange(animCount, iRemainCount);
				m_FixedAnimNames.RemoveRange(animCount, iRemainCount);
				UsingThisAnimation.RemoveRange(animCount, iRemainCount);
			}
		}
	}
	/// <summary>
	/// Counts only the animations whose UsingThisAnimation flag is true.
	/// </summary>
	public int UsingAnimCount
	{
		get
		{
			int ret = 0;
			foreach (bool b in UsingThisAnimation)
			{
				if (b)
				{
					ret++;
				}
			}
			return ret;
		}
	}
	#endregion
	#region Methods
	public string GetCodeString(bool isConvert)
	{
		// Writes the DollDataCore argument layout: name, base part, camera settings, the two
		// counts, then name and resource pairs followed by the suits.
		string ret = "new DollDataCore(";
		ret += "\"" + m_CharacterName + "\", ";
		ret += m_BasePart.GetCodeString(isConvert) + ", ";
		ret += m_isUsingDefaultCamera.ToString().ToLower() + ", ";
		ret += "new Vector3("+ m_defaultCameraPos.x.ToString(System.Globalization.CultureInfo.InvariantCulture) + "f," + m_defaultCameraPos.y.ToString(System.Globalization.CultureInfo.InvariantCulture) + "f," + m_defaultCameraPos.z.ToString(System.Globalization.CultureInfo.InvariantCulture) + "f), ";
		ret += "new Vector3(" + m_defaultCameraRot.x.ToString(System.Globalization.CultureInfo.InvariantCulture) + "f," + m_defaultCameraRot.y.ToString(System.Globalization.CultureInfo.InvariantCulture) + "f," + m_defaultCameraRot.z.ToString(System.Globalization.CultureInfo.InvariantCulture) + "f), ";
		ret += m_FixedAnimNames.Count + ", ";
		ret += m_SuitsList.Count + ", ";
		for (int i=0;i < m_FixedAnimNames.Count;i++)
		{
			ret += "eFixedAnimName." + m_FixedAnimNames[i] + ", ";
			ret += "\"" + PathNameToResourceName(m_aniResList[i], isConvert) + "\", ";
		}
		for (int i = 0; i < m_SuitsList.Count; i++)
		{
			ret += m_SuitsList[i].GetCodeString(isConvert) + ", ";
		}
		// Every argument was written with a trailing ", ", so the last two characters are cut
		// before the call is closed.
		ret = ret.Substring(0, ret.Length - 2);
		ret += ") ";
		return ret;
	}
	/// <summary>
	/// The new suit starts at DollDataSuit's default id and is bumped until it differs from every
	/// existing id, for example existing 10000 and 10001 give 10002. The ids are collected before
	/// the suit is added, so it is never compared with itself.
	/// </summary>
	public DollDataSuit AddSuit()
	{
		DollDataSuit newSuit = new DollDataSuit();
		List<int> sID = new List<int>();
		for (int i = 0; i < m_SuitsList.Count; i++)
		{
			sID.Add(m_SuitsList[i].m_ID);
		}
		m_SuitsList.Add(newSuit);
		while (sID.Contains(newSuit.m_ID))
		{
			newSuit.m_ID++;
		}
		return newSuit;
	}
	public void RemoveSuit(int iIndex)
	{
		// Indices at or past the end are ignored.
		if (iIndex < m_SuitsList.Count)
		{
			m_SuitsList.RemoveAt(iIndex);
		}
	}
	/// <summary>
	/// When isConvert is true the path is returned unchanged. Otherwise only the part after the
	/// last slash is kept, its extension is dropped and it is lower-cased, so
	/// "Assets/Models/Hero.FBX" becomes "hero". A value without a slash becomes empty.
	/// </summary>
	public static string PathNameToResourceName(string pathName, bool isConvert)
	{
		string ret = pathName;
		if (isConvert == true)
		{
		}
		else if (ret.Contains("/"))
		{
			ret = ret.Substring(ret.LastIndexOf('/') + 1);
			if (ret.Contains("."))
			{
				ret = ret.Substring(0, ret.LastIndexOf('.'));
			}
			ret = ret.ToLower();
		}
		else
		{
			ret = string.Empty;
		}
		return ret;
	}
	#endregion
}
