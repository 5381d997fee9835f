/// <summary>
/// What a level wave event sends.
/// </summary>
public enum WaveEventType
{
    unknown = 0,
    Soldier = 1,
    Boss = 2,
}
