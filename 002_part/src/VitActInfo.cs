/// <summary>
/// One stamina activity of the day: its id and its window [BeginTime, EndTime) in server hours.
/// </summary>
public class VitActInfo
{
    public int Id;
    public int BeginTime;
    public int EndTime;
}
