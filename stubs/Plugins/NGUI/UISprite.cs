// Stands in for NGUI's UISprite: a widget showing one sprite of an atlas, by name.
using UnityEngine;

public class UISprite : UIBasicSprite
{
    UIAtlas mAtlas;
    string mSpriteName;

    public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
    public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }

    /// <summary>The atlas entry of the current sprite, or null.</summary>
    public UISpriteData GetAtlasSprite()
    {
        return (mAtlas != null && !string.IsNullOrEmpty(mSpriteName)) ? mAtlas.GetSprite(mSpriteName) : null;
    }

    /// <summary>Simple and filled sprites take the size of their atlas entry.</summary>
    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        Type t = type;
        UISpriteData sp = GetAtlasSprite();
        if (sp != null && sp.width > 0 && (t == Type.Simple || t == Type.Filled))
        {
            width = sp.width + sp.paddingLeft + sp.paddingRight;
            height = sp.height + sp.paddingTop + sp.paddingBottom;
        }
    }
}
