/*
 * Holds the tables of the second config asset and looks entries up by linear search, returning the
 * first entry whose id or name matches, or null. The download-planning methods chain these
 * lookups. An AI id leads to its strategy execution entries, then to their strategies and their
 * skill-cast actions. Each cast gives a level-1 skill with two show ids, each show has layers, and
 * each layer names an effect entry. The effects' package names are gathered without duplicates
 * and, if asked, recorded with effect names in the caller's dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 第二份配置 (gameconfig 包的 gameconf2)：战斗 AI 与策略、技能表现与特效资源、新手引导页、敏感词、场景材质贴图。
/// </summary>
public class Conf2 : ScriptableObject
{
	public ComplexAITemplate[] m_ComplexAITemplates = new ComplexAITemplate[0];
	public CeLueExecuteTemplate[] m_CeLueExecuteTemplates = new CeLueExecuteTemplate[0];
	public CeLueTemplete[] m_CeLueTemplates = new CeLueTemplete[0];
	public OnCeLueMessageItemTemplate[] m_OnCeLueMessageItemTemplates = new OnCeLueMessageItemTemplate[0];
	public JnShowConfData[] m_JnShowConfDatas = new JnShowConfData[0];
	public FXAssetsTemplate[] m_FXAssetsTemplates = new FXAssetsTemplate[0];
	public MaterialWithTextureConfig[] m_MaterialWithTextureConfigs = new MaterialWithTextureConfig[0];
	//全局光照贴图用到的材质贴图配置 ID
	public int[] m_LightMapMaterialTextureIDs = new int[0];
	public ConfNewTutorialTemplate m_ConfNewTutorialTemplate = new ConfNewTutorialTemplate();
	public ConfMinGanCiTemplate m_ConfMinGanCiTemplateClass = new ConfMinGanCiTemplate();

	/// <summary>
	/// Duplicate ids are not rejected, so the first entry with the id wins, as in every lookup
	/// below.
	/// </summary>
	public ComplexAITemplate getComplexAITemplateByID(int id)
	{
		foreach (ComplexAITemplate temp in m_ComplexAITemplates)
		{
			if (temp.m_iID == id)
			{
				return temp;
			}
		}
		return null;
	}

	public CeLueExecuteTemplate GetCeLueExecuteTemplateByID(int id)
	{
		foreach (CeLueExecuteTemplate temp in m_CeLueExecuteTemplates)
		{
			if (temp.m_iID == id)
			{
				return temp;
			}
		}
		return null;
	}

	public CeLueTemplete GetCeLueTemplateByID(int id)
	{
		foreach (CeLueTemplete temp in m_CeLueTemplates)
		{
			if (temp.m_iID == id)
			{
				return temp;
			}
		}
		return null;
	}

	public OnCeLueMessageItemTemplate GetOnCeLueMessageItemTemplateByID(int id)
	{
		foreach (OnCeLueMessageItemTemplate temp in m_OnCeLueMessageItemTemplates)
		{
			if (temp.m_iID == id)
			{
				return temp;
			}
		}
		return null;
	}

	public JnShowConfData GetJinengShowById(int id)
	{
		foreach (JnShowConfData temp in m_JnShowConfDatas)
		{
			if (temp.m_id == id)
			{
				return temp;
			}
		}
		return null;
	}

	public FXAssetsTemplate GetFXAssetsTemplateByName(string name)
	{
		foreach (FXAssetsTemplate temp in m_FXAssetsTemplates)
		{
			if (temp.Name == name)
			{
				return temp;
			}
		}
		return null;
	}

	public MaterialWithTextureConfig GetMaterialWithTextureConfigByID(int id)
	{
		foreach (MaterialWithTextureConfig temp in m_MaterialWithTextureConfigs)
		{
			if (temp.m_iID == id)
			{
				return temp;
			}
		}
		return null;
	}

	/// <summary>
	/// Ids with no matching config are skipped, so the list may be shorter than
	/// m_LightMapMaterialTextureIDs; its order follows that array.
	/// </summary>
	public List<MaterialWithTextureConfig> GetLightMapMaterialWithTextureConfig()
	{
		List<MaterialWithTextureConfig> result = new List<MaterialWithTextureConfig>();
		foreach (int id in m_LightMapMaterialTextureIDs)
		{
			MaterialWithTextureConfig conf = GetMaterialWithTextureConfigByID(id);
			if (conf != null)
			{
				result.Add(conf);
			}
		}
		return result;
	}

	/// <summary>
	/// 一个技能表现用到的特效资源包：表现各层的特效预制按特效表找到所在包，
	/// 包名 -> 该包里要用的特效记入 fxDict，返回用到的包名 (不重复)。
	/// </summary>
	public List<string> GetFXPackageMingcheng(int jnShowID, Dictionary<string, List<string>> fxDict)
	{
		List<string> result = new List<string>();
		JnShowConfData show = GetJinengShowById(jnShowID);
		if (show == null)
		{
			return result;
		}
		foreach (JnShowDataLayer layer in show.m_layers)
		{
			// A prefab layer names its effect by m_PrefabName, any other layer by m_EffectName; an
			// empty name means the layer adds nothing.
			string fxName = layer.m_isUsingPrefab ? layer.m_PrefabName : layer.m_EffectName;
			if (string.IsNullOrEmpty(fxName))
			{
				continue;
			}
			FXAssetsTemplate fx = GetFXAssetsTemplateByName(fxName);
			// Effects missing from the effect table, or with no package, add nothing to either
			// result.
			if (fx == null || string.IsNullOrEmpty(fx.PackageName))
			{
				continue;
			}
			if (!result.Contains(fx.PackageName))
			{
				result.Add(fx.PackageName);
			}
			// fxDict may be null when only package names are wanted. It is filled in place and
			// extended without repeats, so one dictionary can collect across many calls.
			if (fxDict != null)
			{
				List<string> names = null;
				if (!fxDict.TryGetValue(fx.PackageName, out names))
				{
					names = new List<string>();
					fxDict.Add(fx.PackageName, names);
				}
				if (!names.Contains(fx.Name))
				{
					names.Add(fx.Name);
				}
			}
		}
		return result;
	}

	/// <summary>
	/// 一个 AI 要下载的特效包：AI 的各策略里释放的技能 (按 1 级) 的表现与受击表现。
	/// </summary>
	public List<string> GetResListFormComplexAIID(int aiID, Dictionary<string, List<string>> fxDict, int soldierID)
	{
		List<string> result = new List<string>();
		ComplexAITemplate ai = getComplexAITemplateByID(aiID);
		if (ai == null)
		{
			return result;
		}
		foreach (int executeID in ai.m_CeLueExecuteID)
		{
			// Id 0 marks an empty slot and is not looked up; an unknown execute id or strategy id
			// also skips the slot.
			CeLueExecuteTemplate execute = executeID > 0 ? GetCeLueExecuteTemplateByID(executeID) : null;
			CeLueTemplete celue = execute != null ? GetCeLueTemplateByID(execute.m_iCeLueID) : null;
			if (celue == null)
			{
				continue;
			}
			foreach (CeLueActionItem action in celue.m_CeLueActionItems)
			{
				if (action.m_ActionType != CeLueActionType.atCastJiNeng)
				{
					continue;
				}
				// Param 0 of a cast action is the skill type id, and the skill template is always
				// read at level 1.
				SoldierSkillTemplate skill = GameConf.Instance.GetSoldierSkillTemplateBySkillTypeIdAndLevel(action.m_iActionParams[0], 1);
				if (skill == null)
				{
					continue;
				}
				// Both the cast show and the target show are scanned; a show id with no entry
				// yields an empty list.
				foreach (int showID in new int[]{skill.iShowID, skill.iTargetShowID})
				{
					foreach (string package in GetFXPackageMingcheng(showID, fxDict))
					{
						if (!result.Contains(package))
						{
							result.Add(package);
						}
					}
				}
			}
		}
		return result;
	}
}
