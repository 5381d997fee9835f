/*
 * Describes one doll part: its asset, the bone it attaches to, its transform and its texture ids.
 * The constructor fills the fields from a positional argument list, and the two getters classify
 * the part from m_type and m_boneName.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class DollPartConfig
{
    public string m_partName;

    public string m_CharacterName = "CharacterDefaultName";//是在表格里建立舞台角色时填写的名字。
    public string m_assetID = string.Empty;

    public string m_type = string.Empty;
    public string m_boneName = string.Empty;

    public Vector3 m_offset = Vector3.zero;
    public Vector3 m_rot = Vector3.zero;
    public Vector3 m_scale = Vector3.one;

    public List<string> m_textureIDList = new List<string>();

    /// <summary>
    /// Arguments are read in this order: character name, part name, asset id, type, bone name,
    /// offset, rotation, scale. Every further argument is a texture id, so ten arguments give two
    /// ids. Fewer than eight arguments, or a wrong type, throws.
    /// </summary>
    public DollPartConfig(params object[] initObjs)
    {
        int i = 0;
        m_CharacterName = (string)initObjs[i++];
        m_partName = (string)initObjs[i++];
        m_assetID = (string)initObjs[i++];
        m_type = (string)initObjs[i++];
        m_boneName = (string)initObjs[i++];
        m_offset = (Vector3)initObjs[i++];
        m_rot = (Vector3)initObjs[i++];
        m_scale = (Vector3)initObjs[i++];

        while (i < initObjs.Length)
        {
            m_textureIDList.Add((string)initObjs[i++]);
        }
    }

    public DollPartType GetDollPartType()
    {

        // Only the exact lowercase "base" gives Ordinary; anything else, including an empty type,
        // gives Fit.
        if (m_type == "base")
        {
            return DollPartType.Ordinary;
        }
        else
        {
            return DollPartType.Fit;
        }
    }

    public DollPartBindingType GetDollPartBindingType()
    {
        // An empty bone name or "0" gives Receptive; any other name gives Autosensor.
        if (m_boneName.Length == 0 || m_boneName == "0")
        {
            return DollPartBindingType.Receptive;
        }
        else
        {
            return DollPartBindingType.Autosensor;
        }
    }
}
