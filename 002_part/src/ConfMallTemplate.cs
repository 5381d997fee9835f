/*
 * Serializable holder for the mall rows and the ID transfer rows, each empty by default.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 商城商品表与渠道商品 ID 对照。
/// </summary>
[System.Serializable]
public class ConfMallTemplate
{
	public MallTemplate[] m_mallTemplates = new MallTemplate[0];
	public MallIDsTransfer[] m_mallIDsTransfer = new MallIDsTransfer[0];
}
