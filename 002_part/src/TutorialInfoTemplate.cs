/*
 * Holds one tutorial step row; Init unboxes only the first cell into StepID, so that cell must be
 * a boxed int.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 教学步骤说明表的一行。
/// </summary>
[System.Serializable]
public class TutorialInfoTemplate
{
	public int StepID;

	public TutorialInfoTemplate(params object[] initobjs)
	{
		Init(initobjs);
	}

	public void Init(params object[] initobjs)
	{
		int num = 0;
		StepID = (int)initobjs[num++];
	}
}
