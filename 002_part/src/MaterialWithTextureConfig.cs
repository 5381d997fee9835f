/*
 * Holds lazily loaded texture settings for one scene object's material, given by object name and
 * material index. Both texture lists start empty rather than null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 场景物体延迟加载的贴图：物体 (按层级路径) 的第几个材质的哪些属性换成哪些贴图资源。
/// </summary>
[System.Serializable]
public class MaterialWithTextureConfig
{
	public int m_iID;
	public string m_strGameObjectName = string.Empty;
	public int m_iMaterialIdx;
	public List<string> m_TexPropertyNameList = new List<string>();
	public List<string> m_TexAssetNameList = new List<string>();
}
