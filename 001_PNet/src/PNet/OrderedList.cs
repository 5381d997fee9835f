using System.Collections.Generic;

namespace PNet
{
    /// <summary>
    /// A list kept sorted by key with the comparison given at construction: the split channels
    /// by split packet id, the parts of a channel by split index. Insert returns the index the
    /// item went to; GetIndexFromKey returns -1 for a key not in the list.
    /// </summary>
    public class OrderedList<TKey, TValue>
    {
        public delegate int SplitPacketChannelComp(TKey key1, TKey key2);

        public static int channel_comp(TKey key1, TKey key2)
        {
            return Comparer<TKey>.Default.Compare(key1, key2);
        }

        List<TKey> m_keys = new List<TKey>();
        List<TValue> m_values = new List<TValue>();
        SplitPacketChannelComp m_comp;

        public OrderedList(SplitPacketChannelComp comp)
        {
            m_comp = comp;
        }

        public int Count
        {
            get { return m_values.Count; }
        }

        public TValue this[int index]
        {
            get { return m_values[index]; }
        }

        int LowerBound(TKey key)
        {
            int lo = 0, hi = m_keys.Count;
            while (lo < hi)
            {
                int mid = (lo + hi) / 2;
                if (m_comp(m_keys[mid], key) < 0) lo = mid + 1; else hi = mid;
            }
            return lo;
        }

        public int GetIndexFromKey(TKey key)
        {
            int index = LowerBound(key);
            return (index < m_keys.Count && m_comp(m_keys[index], key) == 0) ? index : -1;
        }

        public int Insert(TKey key, TValue value)
        {
            int index = LowerBound(key);
            m_keys.Insert(index, key);
            m_values.Insert(index, value);
            return index;
        }

        public void RemoveAt(int index)
        {
            m_keys.RemoveAt(index);
            m_values.RemoveAt(index);
        }

        public void Clear()
        {
            m_keys.Clear();
            m_values.Clear();
        }
    }
}
