/// <summary>
/// 比较一行与要找的 ID：行小于 ID 返回 -1，大于返回 1，相等返回 0。
/// </summary>
public delegate int TemplateCompare<T>(T item, int id);
