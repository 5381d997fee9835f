using System.Collections.Generic;

/// <summary>
/// Orders loader items by priority, highest first; equal priorities keep the order they were added in.
/// </summary>
public class LoadingItemComparer : IComparer<LoadingItem>
{
    public int Compare(LoadingItem a, LoadingItem b)
    {
        if (a.m_iPriority != b.m_iPriority)
        {
            return b.m_iPriority.CompareTo(a.m_iPriority);
        }
        return a.m_additionIndex.CompareTo(b.m_additionIndex);
    }
}
