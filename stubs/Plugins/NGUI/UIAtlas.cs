// Stands in for NGUI's UIAtlas: the sprite list and material of an atlas prefab. The art is missing, so an atlas with no
// entries at all is a blank placeholder: the entry or material the code asks for is made blank on first ask (its list,
// read as a whole, holds one blank entry under the atlas's own name, as an icon's atlas holds that icon).
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
    public Material material;
    public List<UISpriteData> mSprites = new List<UISpriteData>();
    bool mBlank;

    public List<UISpriteData> spriteList { get { if (mSprites.Count == 0) GetSprite(name); return mSprites; } set { mSprites = value ?? new List<UISpriteData>(); } }

    public Material spriteMaterial
    {
        get
        {
            if (material == null && (mBlank || mSprites.Count == 0)) material = new Material(Shader.Find("Unlit/Transparent Colored"));
            return material;
        }
        set { material = value; }
    }

    /// <summary>The entry with that name; null when the atlas has none (a blank atlas makes it).</summary>
    public UISpriteData GetSprite(string name)
    {
        if (string.IsNullOrEmpty(name)) return null;
        foreach (UISpriteData s in mSprites)
            if (s.name == name) return s;
        if (mSprites.Count > 0 && !mBlank) return null;
        mBlank = true;
        UISpriteData blank = new UISpriteData();
        blank.name = name;
        mSprites.Add(blank);
        return blank;
    }
}
