/// <summary>
/// The hero that leads an AI level.
/// </summary>
public class LevelHeroTemplate
{
    public int LandID;
    public int LevelID;
    public int HeroID;
    public int HeroLevel;
}
