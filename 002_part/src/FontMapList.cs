/*
 * Groups fonts and atlases into six numbered slots, one per supported language. GetSelectFontList
 * and GetSelectAtlasList map a language to its slot in a fixed order (CHN 0, EN 1, TH 2, RU 3, AR
 * 4, JAP 5), and any other value falls back to slot 0. GetCurrentFontList and GetCurrentAtlasList
 * work the other way: they find which slot holds a given font or atlas and return that whole list,
 * or null. The lists are public fields filled from outside, and this component only reads them.
 */
using System.Collections.Generic;
using UnityEngine;

public class FontMapList : MonoBehaviour
{
    /// <summary>
    /// The slot index matches the language order used by GetSelectFontList, so FontList_1 is what
    /// EN gets.
    /// </summary>
    public List<UIFont> FontList_0;
    public List<UIFont> FontList_1;
    public List<UIFont> FontList_2;
    public List<UIFont> FontList_3;
    public List<UIFont> FontList_4;
    public List<UIFont> FontList_5;

    /// <summary>
    /// Atlas slots follow the same index-to-language order as the font slots.
    /// </summary>
    public List<UIAtlas> AtlasList_0;
    public List<UIAtlas> AtlasList_1;
    public List<UIAtlas> AtlasList_2;
    public List<UIAtlas> AtlasList_3;
    public List<UIAtlas> AtlasList_4;
    public List<UIAtlas> AtlasList_5;

    public List<UIFont> GetCurrentFontList(UIFont font)
    {
        if (font == null)
        {
            HLog.Log("font is null");
            return null;
        }

        // Slots are tried from 0 to 5 and the first match wins, so a font placed in both
        // FontList_1 and FontList_3 yields FontList_1.
        if (FindCurrentFontList(font, FontList_0))
            return FontList_0;
        if (FindCurrentFontList(font, FontList_1))
            return FontList_1;
        if (FindCurrentFontList(font, FontList_2))
            return FontList_2;
        if (FindCurrentFontList(font, FontList_3))
            return FontList_3;
        if (FindCurrentFontList(font, FontList_4))
            return FontList_4;
        if (FindCurrentFontList(font, FontList_5))
            return FontList_5;

        return null;
    }

    private bool FindCurrentFontList(UIFont font, List<UIFont> fontList)
    {
        // An empty slot is rejected before searching.
        if (fontList.Count <= 0)
            return false;
        // IndexOf gives -1 when the font is absent, so any index of zero or more means this slot
        // holds it.
        if (fontList.IndexOf(font) >= 0)
        {
            HLog.Log("=====Succeed get Current-FontList:" + fontList);
            return true;
        }
        return false;
    }

    public List<UIFont> GetSelectFontList(ELanguageType type)
    {
        HLog.Log("========" + type + "====Get Select_font====");

        switch (type)
        {
            case ELanguageType.CHN:
                return FontList_0;
            case ELanguageType.EN:
                return FontList_1;
            case ELanguageType.TH:
                return FontList_2;
            case ELanguageType.RU:
                return FontList_3;
            case ELanguageType.AR:
                return FontList_4;
            case ELanguageType.JAP:
                return FontList_5;

            default:
                // Any language value not listed above falls back to slot 0, the same slot CHN
                // uses.
                return FontList_0;
        }
    }

    public List<UIAtlas> GetCurrentAtlasList(UIAtlas atlas)
    {
        if (atlas == null)
        {
            HLog.Log("atlas, Itself is null");
            return null;
        }
        // Atlases use the same first-match order as fonts, with slot 0 checked first.
        if (FindCurrentAtlasList(atlas, AtlasList_0))
            return AtlasList_0;
        if (FindCurrentAtlasList(atlas, AtlasList_1))
            return AtlasList_1;
        if (FindCurrentAtlasList(atlas, AtlasList_2))
            return AtlasList_2;
        if (FindCurrentAtlasList(atlas, AtlasList_3))
            return AtlasList_3;
        if (FindCurrentAtlasList(atlas, AtlasList_4))
            return AtlasList_4;
        if (FindCurrentAtlasList(atlas, AtlasList_5))
            return AtlasList_5;

        return null;
    }

    private bool FindCurrentAtlasList(UIAtlas atlas, List<UIAtlas> atlasList)
    {
        if (atlasList.Count <= 0)
            return false;
        if (atlasList.IndexOf(atlas) >= 0)
        {
            HLog.Log("======Succeed get Current-AtlasList:" + atlasList);
            return true;
        }
        return false;
    }

    public List<UIAtlas> GetSelectAtlasList(ELanguageType type)
    {
        HLog.Log("=======" + type + "====Get Select_AtlasList=========");

        switch (type)
        {
            case ELanguageType.CHN:
                return AtlasList_0;
            case ELanguageType.EN:
                return AtlasList_1;
            case ELanguageType.TH:
                return AtlasList_2;
            case ELanguageType.RU:
                return AtlasList_3;
            case ELanguageType.AR:
                return AtlasList_4;
            case ELanguageType.JAP:
                return AtlasList_5;

            default:
                return AtlasList_0;
        }
    }
}
