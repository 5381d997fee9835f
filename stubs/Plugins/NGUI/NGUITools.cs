// Stands in for NGUI's NGUITools: helpers over the object tree (find in parents, root, child creation, activation),
// colour tags ("[RRGGBB]" text ⇄ Color) and the camera that draws a layer.
using System;
using System.Text;
using UnityEngine;

public static class NGUITools
{
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        return go == null ? null : FindInParents<T>(go.transform);
    }

    /// <summary>The first T on the object or one of its parents.</summary>
    public static T FindInParents<T>(Transform trans) where T : Component
    {
        // The components already there first: on a placeholder, GetComponent would make a blank one on the first object.
        for (Transform t = trans; t != null; t = t.parent)
        {
            T[] comps = t.GetComponents<T>();
            if (comps.Length > 0) return comps[0];
        }
        return trans == null ? null : trans.GetComponent<T>();
    }

    /// <summary>The top object of the hierarchy the object is in.</summary>
    public static GameObject GetRoot(GameObject go)
    {
        if (go == null) return null;
        Transform t = go.transform;
        while (t.parent != null) t = t.parent;
        return t.gameObject;
    }

    /// <summary>The object's path from the root, names joined by '/'.</summary>
    public static string GetHierarchy(GameObject go)
    {
        if (go == null) return "";
        StringBuilder sb = new StringBuilder(go.name);
        for (Transform t = go.transform.parent; t != null; t = t.parent) sb.Insert(0, t.name + "/");
        return sb.ToString();
    }

    /// <summary>The camera drawing the layer: a UI camera first, then any camera, as no layer masks are kept.</summary>
    public static Camera FindCameraForLayer(int layer)
    {
        Camera[] cams = Camera.allCameras;
        if (cams == null || cams.Length == 0) return null;
        foreach (Camera cam in cams)
            if (cam.GetComponent<UICamera>() != null) return cam;
        return cams[0];
    }

    /// <summary>Makes an empty child object on the parent's layer.</summary>
    public static GameObject AddChild(GameObject parent)
    {
        GameObject go = new GameObject();
        Attach(parent, go);
        return go;
    }

    /// <summary>Makes a copy of the prefab as a child of the parent, at the parent's origin.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab);
        go.name = prefab.name;
        Attach(parent, go);
        return go;
    }

    static void Attach(GameObject parent, GameObject go)
    {
        if (parent == null) return;
        Transform t = go.transform;
        t.parent = parent.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        go.layer = parent.layer;
    }

    public static void SetActive(GameObject go, bool state)
    {
        if (go != null) go.SetActive(state);
    }

    /// <summary>The colour as six upper-case hex digits (alpha left out).</summary>
    public static string EncodeColor(Color c)
    {
        int r = Mathf.RoundToInt(Mathf.Clamp01(c.r) * 255f);
        int g = Mathf.RoundToInt(Mathf.Clamp01(c.g) * 255f);
        int b = Mathf.RoundToInt(Mathf.Clamp01(c.b) * 255f);
        return r.ToString("X2") + g.ToString("X2") + b.ToString("X2");
    }

    /// <summary>The colour written as six hex digits at offset; a character that is no hex digit counts as 0.</summary>
    public static Color ParseColor(string text, int offset)
    {
        int r = (HexDigit(text[offset]) << 4) | HexDigit(text[offset + 1]);
        int g = (HexDigit(text[offset + 2]) << 4) | HexDigit(text[offset + 3]);
        int b = (HexDigit(text[offset + 4]) << 4) | HexDigit(text[offset + 5]);
        return new Color(r / 255f, g / 255f, b / 255f, 1f);
    }

    static int HexDigit(char ch)
    {
        if (ch >= '0' && ch <= '9') return ch - '0';
        if (ch >= 'a' && ch <= 'f') return ch - 'a' + 10;
        if (ch >= 'A' && ch <= 'F') return ch - 'A' + 10;
        return 0;
    }

    /// <summary>The text without its colour tags ("[RRGGBB]" and "[-]").</summary>
    public static string StripSymbols(string text)
    {
        if (text == null) return "";
        StringBuilder sb = new StringBuilder(text.Length);
        for (int i = 0; i < text.Length; i++)
        {
            char c = text[i];
            if (c == '[')
            {
                if (i + 2 < text.Length && text[i + 1] == '-' && text[i + 2] == ']') { i += 2; continue; }
                if (i + 7 < text.Length && text[i + 7] == ']' && IsHex(text, i + 1, 6)) { i += 7; continue; }
            }
            sb.Append(c);
        }
        return sb.ToString();
    }

    static bool IsHex(string text, int offset, int count)
    {
        for (int i = offset; i < offset + count; i++)
            if (!Uri.IsHexDigit(text[i])) return false;
        return true;
    }
}
