/// <summary>
/// What an attack or a move aims at.
/// </summary>
public enum TargetType
{
    Enemy = 0,
    Headquarter = 1,
    Self = 2,
}
