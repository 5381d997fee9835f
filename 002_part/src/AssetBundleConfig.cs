using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The "reference" object of a resource package: the list of assets it holds.
/// </summary>
public class AssetBundleConfig : ScriptableObject
{
    // The engine type of each asset kind of AssetItemConfig.m_itemType.
    public static Type[] ToEnginType = new Type[]
    {
        typeof(GameObject),
        typeof(Texture2D),
        typeof(Material),
        typeof(AudioClip),
        typeof(Mesh),
        typeof(AnimationClip),
        typeof(Shader),
    };

    public List<AssetItemConfig> m_configList = new List<AssetItemConfig>();
}
