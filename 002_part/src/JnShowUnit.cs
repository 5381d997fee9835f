/*
 * Copies the given strings into m_Content in order, keeping nulls and duplicates.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class JnShowUnit
{
	public List<string> m_Content = new List<string>();
	
	public JnShowUnit(params string[] initobjs)
	{
		foreach (string sContent in initobjs)
		{
			m_Content.Add(sContent);
		}
	}
}
