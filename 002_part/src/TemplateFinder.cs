/*
 * Binary search over config arrays that are already sorted so that the compare delegate returns -1
 * below the key, 0 on it and 1 above it. Each search halves the range [low, high] until a row
 * matches or the range is empty, and then returns -1; a null array also gives -1.
 */
using System;

/// <summary>
/// 在按比较函数升序排列的配置表里二分查找一行。
/// </summary>
public static class TemplateFinder
{
	public static int FindItemIndexByID<T>(T[] items, TemplateCompare<T> compare, int id)
	{
		if (items == null)
		{
			return -1;
		}
		int low = 0;
		int high = items.Length - 1;
		while (low <= high)
		{
			// Example: with 5 rows and the key in row 3, mid 2 compares below, so low becomes 3;
			// the next mid, (3+4)/2 = 3, matches.
			int mid = (low + high) / 2;
			int result = compare(items[mid], id);
			if (result == 0)
			{
				return mid;
			}
			if (result < 0)
			{
				low = mid + 1;
			}
			else
			{
				high = mid - 1;
			}
		}
		return -1;
	}

	public static T FindItemByID<T>(T[] items, TemplateCompare<T> compare, int id) where T : class
	{
		int index = FindItemIndexByID(items, compare, id);
		// The class constraint lets a miss return null instead of a default row.
		return index < 0 ? null : items[index];
	}

	//返回下标，找不到返回 -1
	public static int FindItemBy2ID<T>(T[] items, TemplateTwoIdCompare<T> compare, int id1, int id2)
	{
		if (items == null)
		{
			return -1;
		}
		int low = 0;
		int high = items.Length - 1;
		while (low <= high)
		{
			int mid = (low + high) / 2;
			int result = compare(items[mid], id1, id2);
			if (result == 0)
			{
				return mid;
			}
			if (result < 0)
			{
				low = mid + 1;
			}
			else
			{
				high = mid - 1;
			}
		}
		return -1;
	}
}
