/*
 * Groups a flat array of part configs into one doll config per character name, each holding its
 * parts keyed by part name. The TotalDollConfig constructor walks the array once, creating a
 * DollConfig the first time a character name appears and reusing it after that. A part whose name
 * already exists under the same character is logged and skipped, so the first one wins.
 */
using UnityEngine;
using System.Collections.Generic;

public class DollConfig
{
    //角色名字
    public string m_CharacterName = "CharacterDefaultName";
    //部件序列
    public Dictionary<string, DollPartConfig> m_dollParts = new Dictionary<string,DollPartConfig>();
  
    public DollConfig(string characterName)
    {
        m_CharacterName = characterName;
    }

    /// <summary>
    /// Returns null instead of throwing when the part name is absent, and the duplicate check in
    /// TotalDollConfig depends on that.
    /// </summary>
    public DollPartConfig GetDollPartConfigByName(string idx)
    {
        if (m_dollParts.ContainsKey(idx))
        {
            return m_dollParts[idx];
        }

        return null;
    }
}


/// <summary>
/// 所有玩偶的配置
/// </summary>
[System.Serializable]
public class TotalDollConfig
{
    //玩偶序列
    public Dictionary<string, DollConfig> m_dolls = new Dictionary<string, DollConfig>();

    public TotalDollConfig(DollPartConfig[] dollPartList)
    {
        for (int i = 0; i < dollPartList.Length; i++)
        {
            DollConfig dollConfig = null;

            DollPartConfig dollPart = dollPartList[i];

            if (m_dolls.ContainsKey(dollPart.m_CharacterName))
            {
                dollConfig = m_dolls[dollPart.m_CharacterName];
            } 
            else
            {
                dollConfig = new DollConfig(dollPart.m_CharacterName);
                m_dolls.Add(dollConfig.m_CharacterName, dollConfig);
            }
            // Without this check, Dictionary.Add would throw on a repeated part name and abort the
            // whole build.
            if (dollConfig.GetDollPartConfigByName(dollPart.m_partName) != null)
            {
                HLog.LogError("Already has a part: " + dollPart.m_partName + 
                    " in doll config: " + dollConfig.m_CharacterName);
                continue;
            }

            dollConfig.m_dollParts.Add(dollPart.m_partName, dollPart);
        }

    }
}
