/*
 * Holds one effect template record whose ID and two strings the constructor fills through Init
 * from a positional object array.
 */
using System;

/// <summary>
/// 特效模版
/// </summary>
[Serializable]
public class FXAssetsTemplate
{
    public int ID = -1;
    public string Name = string.Empty;
    public string PackageName = string.Empty;
    /// <summary>
    /// 构造函数
    /// </summary>
    public FXAssetsTemplate(params object[] initobjs)
    {
        Init(initobjs);
    }
    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="initobjs"></param>
    public void Init(params object[] initobjs)
    {
        int idx = 0;
        // Expects ID, Name, PackageName in that order; wrong types or fewer than three items
        // throw.
        ID = (int)initobjs[idx++];
        Name = (string)initobjs[idx++];
        PackageName = (string)initobjs[idx++];
    }
}
