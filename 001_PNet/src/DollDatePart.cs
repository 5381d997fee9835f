/*
 * Describes one piece of a doll: its name, part kind, binding mode, resource, bone, offset,
 * rotation, scale and material. It converts between a flat nine-item argument list and two text
 * forms. GetCodeString writes a C# constructor call whose arguments follow the same order the
 * params constructor reads. GetCodeStringTxt writes the tagged text form that DollDataSuit nests
 * inside its own record.
 */
using UnityEngine;
[System.Serializable]
public class DollDatePart
{
	#region Fields
	public bool m_isOpen = false;
	public string m_PartName = "NewPart";
	public DollPartType m_type = DollPartType.eDPT_Part;
	public DollPartBindingType m_bindingType = DollPartBindingType.eDPBT_Located;
	public string m_resourceName = string.Empty;
	public string m_boneName = string.Empty;
	public Vector3 m_offset = Vector3.zero;
	public Vector3 m_rotation = Vector3.zero;
	public Vector3 m_scale = new Vector3(1f, 1f, 1f);
	public string m_materialName = string.Empty;
	#endregion
	#region Constructors
	/// <summary>
	/// Only base parts get a different default name; every other field keeps its initializer,
	/// including a scale of one on each axis.
	/// </summary>
	public DollDatePart(DollPartType type)
	{
		m_type = type;
		if (m_type == DollPartType.eDPT_Base)
		{
			m_PartName = "NewBase";
		}
	}
	/// <summary>
	/// Reads exactly nine values by position. The enum values must be boxed ints and the vectors
	/// boxed Vector3, in the order GetCodeString writes them. Any entries past the ninth are
	/// ignored.
	/// </summary>
	public DollDatePart(params object[] paramList)
	{
		int paramIndex = 0;
		m_PartName = (string)paramList[paramIndex++];
		m_type = (DollPartType)(int)paramList[paramIndex++];
		m_bindingType = (DollPartBindingType)(int)paramList[paramIndex++];
		m_resourceName = (string)paramList[paramIndex++];
		m_boneName = (string)paramList[paramIndex++];
		m_offset = (Vector3)paramList[paramIndex++];
		m_rotation = (Vector3)paramList[paramIndex++];
		m_scale = (Vector3)paramList[paramIndex++];
		m_materialName = (string)paramList[paramIndex++];
	}
	#endregion
	#region Methods
	public string GetCodeString(bool isConvert)
	{
		string ret = "new DollDatePart(";
		ret += "\"" + m_PartName + "\", ";
		ret += "DollPartType." + m_type + ", ";
		ret += "DollPartBindingType." + m_bindingType + ", ";
		ret += "\"" + DollData.PathNameToResourceName(m_resourceName, isConvert) + "\", ";
		ret += "\"" + m_boneName + "\", ";
		// Floats are formatted with the invariant culture so the decimal point is always '.', and
		// the "f" suffix keeps them float literals in the generated source, so 0.5 becomes "0.5f".
		ret += "new Vector3(" + m_offset.x.ToString(System.Globalization.CultureInfo.InvariantCulture) + "f,"+m_offset.y.ToString(System.Globalization.CultureInfo.InvariantCulture)+"f,"+m_offset.z.ToString(System.Globalization.CultureInfo.InvariantCulture)+"f), ";
		ret += "new Vector3(" + m_rotation.x.ToString(System.Globalization.CultureInfo.InvariantCulture) + "f," + m_rotation.y.ToString(System.Globalization.CultureInfo.InvariantCulture) + "f," + m_rotation.z.ToString(System.Globalization.CultureInfo.InvariantCulture) + "f), ";
		ret += "new Vector3(" + m_scale.x.ToString(System.Globalization.CultureInfo.InvariantCulture) + "f," + m_scale.y.ToString(System.Globalization.CultureInfo.InvariantCulture) + "f," + m_scale.z.ToString(System.Globalization.CultureInfo.InvariantCulture) + "f), ";
		// The last argument closes the call directly, so unlike the suit and doll output no
		// trailing separator needs trimming.
		ret += "\"" + DollData.PathNameToResourceName(m_materialName, isConvert) + "\") ";

		return ret;
	}
	public string GetCodeStringTxt(int iTabCount, bool isConvert)
	{
		string tabs = string.Empty;
		for (int i = 0; i < iTabCount; i++)
		{
			tabs += "\t";
		}
		// The count of nine matches the nine DataParam fields written below.
		string ret = tabs + "ParamCount:9\n";
		ret += tabs + "DataParam:";
		ret += "s-" + m_PartName + "||";
		ret += "e-DollPartType." + m_type + "||";
		ret += "e-DollPartBindingType." + m_bindingType + "||";
		ret += "s-" + DollData.PathNameToResourceName(m_resourceName, isConvert) + "||";
		ret += "s-" + m_boneName + "||";
		// These vector components use plain float ToString rather than the invariant culture, so a
		// scale of (1,1,1) is written as "v3-1,1,1".
		ret += "v3-" + m_offset.x + "," + m_offset.y + "," + m_offset.z + "||";
		ret += "v3-" + m_rotation.x + "," + m_rotation.y + "," + m_rotation.z + "||";
		ret += "v3-" + m_scale.x + "," + m_scale.y + "," + m_scale.z + "||";
		ret += "s-" + DollData.PathNameToResourceName(m_materialName, isConvert) + "||";
		ret += "<<";
		return ret;
	}
	#endregion
}
