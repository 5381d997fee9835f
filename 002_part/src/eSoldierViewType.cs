/// <summary>
/// Which of two soldiers sees the other.
/// </summary>
public enum eSoldierViewType
{
    eSVT_None = 0,
    eSVT_0See1 = 1,
    eSVT_1See0 = 2,
    eSVT_Both = 3,
}
