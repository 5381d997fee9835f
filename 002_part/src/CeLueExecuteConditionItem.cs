using System;

/// <summary>
/// One condition of a strategy (also of a hero action): the condition type and up to three
/// parameters. The row is four cells: type, param 0, param 1, param 2.
/// </summary>
[System.Serializable]
public class CeLueExecuteConditionItem
{
    public CeLueExecuteConditionType m_ExecuteConditionType = CeLueExecuteConditionType.ctUnknown;
    public int[] m_iParams = new int[3];

    public CeLueExecuteConditionItem()
    {
    }

    public CeLueExecuteConditionItem(params object[] initobjs)
    {
        int num = 0;
        object type = initobjs[num++];
        if (type is string)
        {
            string strType = ((string)type).Trim();
            int iType;
            if (int.TryParse(strType, out iType))
                m_ExecuteConditionType = (CeLueExecuteConditionType)iType;
            else if (strType.Length > 0 && Enum.IsDefined(typeof(CeLueExecuteConditionType), strType))
                m_ExecuteConditionType = (CeLueExecuteConditionType)Enum.Parse(typeof(CeLueExecuteConditionType), strType);
        }
        else
        {
            m_ExecuteConditionType = (CeLueExecuteConditionType)(int)type;
        }
        for (int i = 0; i < m_iParams.Length && num < initobjs.Length; i++)
        {
            m_iParams[i] = (int)initobjs[num++];
        }
    }
}
