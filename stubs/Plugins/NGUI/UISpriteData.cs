// Stands in for NGUI's UISpriteData: one sprite entry of an atlas (name, rectangle, border, padding).
[System.Serializable]
public class UISpriteData
{
    public string name = "Sprite";
    public int x, y, width, height;
    public int borderLeft, borderRight, borderTop, borderBottom;
    public int paddingLeft, paddingRight, paddingTop, paddingBottom;
}
