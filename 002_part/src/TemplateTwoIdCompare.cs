/// <summary>
/// 按两个 ID (先 id1 后 id2) 比较一行：行小于返回 -1，大于返回 1，相等返回 0。
/// </summary>
public delegate int TemplateTwoIdCompare<T>(T item, int id1, int id2);
