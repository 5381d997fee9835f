/*
 * Serializable holder for the error code rows, empty by default.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 错误码表。
/// </summary>
[System.Serializable]
public class ConfErrorCodeTemplate
{
	public ErrorCodeAttTemplate[] m_ErrorCodeAttTemplate = new ErrorCodeAttTemplate[0];
}
