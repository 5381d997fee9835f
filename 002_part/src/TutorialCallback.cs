/// <summary>
/// Delegate for a callback taking any number of arguments; the tutorial manager invokes it with an
/// empty array.
/// </summary>
public delegate void TutorialCallback(params object[] objs);
