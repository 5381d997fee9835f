/*
 * Keeps a set of distinct uint values in ascending order, and GetIndex's binary search tells Add
 * and Remove where to insert or delete. Serialize writes a count followed by values from the front
 * of the list. Deserialize appends the values it reads in stream order.
 */
using System;
using System.Collections.Generic;

namespace PNet {
	internal class RangeList {
		private List<uint> m_dataList;

		public RangeList() {
			m_dataList = new List<uint>();
		}

		/// <summary>
		/// Returns the new value's position, or -1 if the value is already present.
		/// </summary>
		public int Add(uint data) {
			bool hasData = false;
			int index = GetIndex(data, ref hasData);
			if (hasData) {
				return -1;
			}
			if (index >= m_dataList.Count) {
				m_dataList.Add(data);
				index = m_dataList.Count - 1;
			} else {
				m_dataList.Insert(index, data);
			}
			return index;
		}

		public void Remove(uint data) {
			bool hasData = false;
			int index = GetIndex(data, ref hasData);
			if (!hasData) {
				return;
			}
			m_dataList.RemoveAt(index);
		}

		public uint Serialize(pNetStream outStream, uint maxBytes, bool clearSerialized) {
			// One 4-byte slot goes to the count. For example, maxBytes 20 allows 4 values, and the
			// method returns 20.
			uint maxCount = (maxBytes / 4) - 1;
			uint count = (uint)m_dataList.Count;
			if (count > maxCount) {
				count = maxCount;
			}
			outStream.Write(count);
			for (uint i = 0; i < count; i++) {
				outStream.Write((int)m_dataList[(int)i]);
			}

			// Drops the values just written, so a later call continues with the rest.
			if (clearSerialized && count > 0) {
				m_dataList.RemoveRange(0, (int)count);
			}
			return count * 4 + 4;
		}

		public uint Deserialize(pNetStream inStream) {
			uint count = 0;
			uint data = 0;
			inStream.Read(ref count);
			for (uint i = 0; i < count; i++) {
				inStream.Read(ref data);
				m_dataList.Add(data);
			}
			return count * 4 + 4;
		}

		public int Count { get { return m_dataList.Count; } }
		public uint this[int index] { get { return m_dataList[index]; } }

		public void Clear() {
			m_dataList.Clear();
		}

		private int GetIndex(uint data, ref bool hasData) {
			int retIndex = -1;
			int min = 0;
			int max = 0;
			int mid = 0;

			if (m_dataList.Count == 0) {
				hasData = false;
				return 0;
			}

			// Do a binary search
			max = m_dataList.Count - 1;
			min = 0;
			retIndex = m_dataList.Count / 2;

			while (true) {
				uint index = m_dataList[retIndex];
				if (data == index) {
					hasData = true;
					return retIndex;
				}
				if (data < index) {
					max = retIndex - 1;
				} else {
					min = retIndex + 1;
				}
				mid = (max - min) / 2; // the / operator rounds automatically
				retIndex = min + mid;
				// When the value is not found, min is its insertion point. For [2,5,9] and 6, the
				// search ends with min at 2.
				if (min > max) {
					hasData = false;
					return min;
				}
			}
		}
	}
}
