using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 文本表：同一 indexID 的多行按 rate 随机取一行。
/// </summary>
[System.Serializable]
public class ConfTextMainTemplate
{
	public TextMainTemplate[] m_textMainTemplates = new TextMainTemplate[0];
}
