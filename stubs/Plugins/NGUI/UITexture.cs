// Stands in for NGUI's UITexture: a widget showing a whole texture with its own material.
using UnityEngine;

public class UITexture : UIWidget
{
    Material mMat;
    Texture mTexture;

    public Material material { get { return mMat; } set { mMat = value; } }
    public Texture mainTexture
    {
        get { return mTexture != null ? mTexture : (mMat != null ? mMat.mainTexture : null); }
        set { mTexture = value; }
    }
}
