/*
 * Unpacks a positional argument array into a soldier doll's id, name, optional camera pose,
 * animation pairs and part pairs. StringDatePair is a read-only key and value holder, set only by
 * its constructor.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class StringDatePair
{
    private string m_key;
    private string m_value;


    public StringDatePair(string key, string value)
    {
        m_key = key;
        m_value = value;
    }

    public string Key
    {
        get { return m_key; }
    }

    public string Value
    {
        get { return m_value; }
    }
}


[System.Serializable]
public class SoldierDollConfig
{
    //角色名字
    public string m_CharacterName = "CharacterDefaultName";

    /// <summary>
    /// The key and value lists are parallel: entry i of the key list pairs with entry i of the
    /// value list.
    /// </summary>
    public List<string> m_dollPartPairsKey = new List<string>();  //key 是名称， 例如武器右手
    public List<string> m_dollPartPairsValue = new List<string>();
    public List<string> m_dollAnimPairsKey = new List<string>();  
    public List<string> m_dollAnimPairsValue = new List<string>();

    public int m_id = -1;
    public Vector3 m_vecDefaultCameraPos = Vector3.zero;
    public Vector3 m_vecDefaultCameraRot = Vector3.zero;


    public SoldierDollConfig(params object [] initObjs)
    {
        int index = 0;
        m_id = (int)initObjs[index++];
        m_CharacterName = (string)initObjs[index++];

        //摄像机
        if (initObjs[index + 1] is Vector3)
        {
            m_vecDefaultCameraPos = (Vector3)initObjs[index++];
            m_vecDefaultCameraRot = (Vector3)initObjs[index++];
        }
       
        //系列动画
        for (int i = 0; i < 10; i++)
        {
            string animPath = (string)initObjs[index++];
            string animKey = (string)initObjs[index++];
            if (animPath.Length > 0 && animKey.Length > 0)
            {
                m_dollAnimPairsKey.Add(animKey);
                m_dollAnimPairsValue.Add(animPath);
            }
        }

        // Part entries are read two at a time until the end, with no check for empty strings. An
        // odd count makes the last read run past the array.
        while(index < initObjs.Length)
        {
            string key = (string)initObjs[index++];
            string value = (string)initObjs[index++];

            
            m_dollPartPairsKey.Add(key);
            m_dollPartPairsValue.Add(value);
        }
    }

}
