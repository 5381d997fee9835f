/// <summary>
/// Holds one item's template and recipe with a count, the number of times it has been compounded
/// and a cooldown value, and derives flags from them. An item has recipe info only when its recipe
/// lists materials, and is basic only when a recipe exists with no materials, so a missing recipe
/// makes both false.
/// </summary>
public class CompoundItem
{
    public ItemInfoTemplate m_ItemInfo = null;
    public RecipeInfoTemplate m_RecipeInfo = null;

    public int m_iItemCount = 0;

    public int m_compoundTimes = 0;

    public uint m_cdTime = 0;

    public bool HasRecipeInfo
    {
        get
        {
            bool bResult = false;

            if (m_RecipeInfo != null && m_RecipeInfo.m_materials.Count > 0)
            {
                bResult = true;
            }


            return bResult;
        }
    }

    public bool HasItemInfo
    {
        get
        {
            return m_ItemInfo != null;
        }
    }

    public bool HasCompounded
    {
        get
        {
            return m_compoundTimes > 0;
        }
    }

    public int ItemCount
    {
        get
        {
            return m_iItemCount;
        }
        set
        {
            m_iItemCount = value;
        }
    }

    /// <summary>
    /// 表示这是否是基础物品
    /// </summary>
    public bool isBasicItem
    {
        get
        {
            if (m_RecipeInfo != null && m_RecipeInfo.m_materials.Count == 0)
            {
                return true;
            }
            return false;
        }
    }
}
