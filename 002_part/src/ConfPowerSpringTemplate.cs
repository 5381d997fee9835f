/*
 * Serializable holder for the power spring rows, empty by default.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 体力泉表。
/// </summary>
[System.Serializable]
public class ConfPowerSpringTemplate
{
	public PowerSpringTemplate[] m_power_spring_templates = new PowerSpringTemplate[0];
}
